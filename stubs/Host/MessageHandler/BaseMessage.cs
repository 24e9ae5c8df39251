// Stand-in for the host program's message base class, from which the generated message classes
// derive.
using System.Collections.Generic;

namespace torneTec.Common.MessageHandler
{
    /// <summary>
    /// A message of a module, identified by its code, with its parameters.
    /// </summary>
    public class BaseMessage
    {
        private readonly List<IParameterListItem> parameters = new List<IParameterListItem>();

        protected BaseMessage(Severity severity)
        {
            this.Severity = severity;
        }

        public string ModuleName { get; protected set; }

        public int MainModuleNumber { get; protected set; }

        public int SubModuleNumber { get; protected set; }

        public int MessageCode { get; protected set; }

        public DialogFormat DialogFormat { get; protected set; }

        public Severity Severity { get; private set; }

        /// <summary>
        /// Gets the parameters in the order of %1, %2, ...
        /// </summary>
        public IList<IParameterListItem> Parameters
        {
            get
            {
                return this.parameters;
            }
        }

        protected void AddParameter(object value)
        {
            this.parameters.Add(new ParameterListItem(value));
        }
    }

    /// <summary>
    /// A message parameter.
    /// </summary>
    internal sealed class ParameterListItem : IParameterListItem
    {
        public ParameterListItem(object value)
        {
            this.Value = value;
        }

        public object Value { get; private set; }
    }
}
