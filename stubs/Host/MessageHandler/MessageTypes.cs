// Stand-in for the host program's message handler library: the message, handler and display
// interfaces and their enumerations.
using System.Collections.Generic;

namespace torneTec.Common.MessageHandler
{
    /// <summary>
    /// Severity of a message.
    /// </summary>
    public enum Severity
    {
        Info,
        Warning,
        Error
    }

    /// <summary>
    /// How a message is displayed: OkCancel and YesNo ask the user, the other formats, NoDialog
    /// too, show the message with an OK button.
    /// </summary>
    public enum DialogFormat
    {
        Default,
        ApplicationModal,
        UserDefinedDialog,
        Ok,
        NoDialog,
        OkCancel,
        YesNo,
        ComplexMsgBox
    }

    /// <summary>
    /// The user's answer to a displayed message; None when nothing was displayed.
    /// </summary>
    public enum DialogResultCode
    {
        None,
        OK,
        Cancel,
        Yes,
        No
    }

    /// <summary>
    /// A parameter filled into a message text (%1, %2, ...).
    /// </summary>
    public interface IParameterListItem
    {
        object Value { get; }
    }

    /// <summary>
    /// A message of a message tree.
    /// </summary>
    public interface IMessage
    {
        IMessage Parent { get; }

        /// <summary>
        /// Gets whether the message only groups its children and has no text of its own.
        /// </summary>
        bool IsVirtual { get; }

        IReadOnlyCollection<IMessage> Children { get; }

        void AddChildMessage(IMessage child);
    }

    /// <summary>
    /// Creates messages of one module.
    /// </summary>
    public interface IMessageHandler
    {
        void InitializeMessageHandler(int mainModule, int subModule, string moduleName);

        /// <summary>
        /// Creates a message with the module's text for the code; parent null creates a root message.
        /// </summary>
        IMessage SubmitChildMessage(int messageCode, Severity severity, DialogFormat dialogFormat, IList<IParameterListItem> parameters, IMessage parent);
    }

    /// <summary>
    /// Displays messages.
    /// </summary>
    public interface IMessageGUIHandler
    {
        /// <summary>
        /// Displays the tree of root (or of message if root is null) and returns the user's answer.
        /// </summary>
        DialogResultCode DisplayMessages(IMessage message, IMessage root, string caption);
    }
}
