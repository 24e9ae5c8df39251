// Stand-in for the host program's COM adapter of the message handler: the form in which a
// device hands out the messages of its error stacks.
using torneTec.Common.MessageHandler;

namespace torneTec.Common.MessageHandler.ComAdapter
{
    /// <summary>
    /// A message as a device hands it out.
    /// </summary>
    public interface IComMessage
    {
        IMessage RawMessage { get; }
    }

    /// <summary>
    /// Wraps a message for handing it out.
    /// </summary>
    public class ComMessage : IComMessage
    {
        public ComMessage(IMessage message)
        {
            this.RawMessage = message;
        }

        public IMessage RawMessage { get; private set; }
    }
}
