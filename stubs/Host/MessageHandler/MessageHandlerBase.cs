// Stand-in for the host program's .NET message handler: builds message trees with the texts of
// the module's message file and shows them in a message box.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using System.Xml;

namespace torneTec.Common.MessageHandler.DotNetAdapter
{
    /// <summary>
    /// Message handler of one module. Texts come from messageservice.xml in the application's base
    /// directory (&lt;MessageService&gt;&lt;Module Name MainModule SubModule&gt;&lt;Message Code&gt;text).
    /// </summary>
    public class MessageHandlerBase : IMessageHandler, IMessageGUIHandler
    {
        /// <summary>
        /// When set, DisplayMessages calls it instead of showing a message box, with the caption, the
        /// texts of the tree (root first, depth first), the severity and the dialog format, and
        /// returns its answer.
        /// </summary>
        public static Func<string, IList<string>, Severity, DialogFormat, DialogResultCode> DisplayHook;

        private readonly Dictionary<int, string> texts = new Dictionary<int, string>();

        private string moduleName = string.Empty;

        public void InitializeMessageHandler(int mainModule, int subModule, string moduleName)
        {
            this.moduleName = moduleName;
            this.texts.Clear();

            string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "messageservice.xml");
            if (!File.Exists(file))
            {
                return;
            }

            XmlDocument document = new XmlDocument();
            document.Load(file);
            foreach (XmlElement module in document.DocumentElement.GetElementsByTagName("Module"))
            {
                if (module.GetAttribute("Name") == moduleName
                    || (module.GetAttribute("MainModule") == mainModule.ToString(CultureInfo.InvariantCulture)
                        && module.GetAttribute("SubModule") == subModule.ToString(CultureInfo.InvariantCulture)))
                {
                    foreach (XmlElement message in module.GetElementsByTagName("Message"))
                    {
                        this.texts[int.Parse(message.GetAttribute("Code"), CultureInfo.InvariantCulture)] = message.InnerText;
                    }
                }
            }
        }

        public IMessage SubmitChildMessage(int messageCode, Severity severity, DialogFormat dialogFormat, IList<IParameterListItem> parameters, IMessage parent)
        {
            Message message = new Message(this.FormatText(messageCode, parameters), severity, dialogFormat);
            if (parent != null)
            {
                parent.AddChildMessage(message);
            }
            return message;
        }

        public DialogResultCode DisplayMessages(IMessage message, IMessage root, string caption)
        {
            List<string> shownTexts = CollectTexts(root ?? message);
            Message shown = message as Message;
            Severity severity = shown != null ? shown.Severity : Severity.Info;
            DialogFormat format = shown != null ? shown.DialogFormat : DialogFormat.Ok;
            string title = string.IsNullOrEmpty(caption) ? this.moduleName : caption;
            Func<string, IList<string>, Severity, DialogFormat, DialogResultCode> hook = DisplayHook;
            if (hook != null)
            {
                return hook(title, shownTexts, severity, format);
            }

            MessageBoxButtons buttons = format == DialogFormat.OkCancel ? MessageBoxButtons.OKCancel
                : format == DialogFormat.YesNo ? MessageBoxButtons.YesNo : MessageBoxButtons.OK;
            MessageBoxIcon icon = severity == Severity.Error ? MessageBoxIcon.Error
                : severity == Severity.Warning ? MessageBoxIcon.Warning : MessageBoxIcon.Information;
            switch (MessageBox.Show(string.Join(Environment.NewLine, shownTexts), title, buttons, icon))
            {
                case DialogResult.OK:
                    return DialogResultCode.OK;
                case DialogResult.Cancel:
                    return DialogResultCode.Cancel;
                case DialogResult.Yes:
                    return DialogResultCode.Yes;
                case DialogResult.No:
                    return DialogResultCode.No;
                default:
                    return DialogResultCode.None;
            }
        }

        /// <summary>
        /// Returns the texts of the message and its descendants, depth first; virtual messages have none.
        /// </summary>
        internal static List<string> CollectTexts(IMessage message)
        {
            List<string> result = new List<string>();
            if (!message.IsVirtual)
            {
                result.Add(message.ToString());
            }
            foreach (IMessage child in message.Children)
            {
                result.AddRange(CollectTexts(child));
            }
            return result;
        }

        /// <summary>
        /// The module's text for the code with %1, %2, ... replaced by the parameters.
        /// </summary>
        private string FormatText(int messageCode, IList<IParameterListItem> parameters)
        {
            string text;
            if (!this.texts.TryGetValue(messageCode, out text))
            {
                text = string.Format(CultureInfo.InvariantCulture, "{0} message {1}", this.moduleName, messageCode);
            }
            if (parameters != null)
            {
                // From the last parameter down, so that %1 does not replace the start of %10.
                for (int i = parameters.Count; i > 0; i--)
                {
                    object value = parameters[i - 1] != null ? parameters[i - 1].Value : null;
                    text = text.Replace("%" + i.ToString(CultureInfo.InvariantCulture), Convert.ToString(value, CultureInfo.CurrentCulture));
                }
            }
            return text;
        }

        /// <summary>
        /// A message of a tree; ToString gives its text.
        /// </summary>
        private sealed class Message : IMessage
        {
            private readonly List<IMessage> children = new List<IMessage>();

            private readonly string text;

            public Message(string text, Severity severity, DialogFormat dialogFormat)
            {
                this.text = text;
                this.Severity = severity;
                this.DialogFormat = dialogFormat;
            }

            public Severity Severity { get; private set; }

            public DialogFormat DialogFormat { get; private set; }

            public IMessage Parent { get; private set; }

            public bool IsVirtual
            {
                get
                {
                    return false;
                }
            }

            public IReadOnlyCollection<IMessage> Children
            {
                get
                {
                    return this.children.AsReadOnly();
                }
            }

            public void AddChildMessage(IMessage child)
            {
                this.children.Add(child);
                Message message = child as Message;
                if (message != null)
                {
                    message.Parent = this;
                }
            }

            public override string ToString()
            {
                return this.text;
            }
        }
    }
}
