// Stand-in for the common part of the sibling CAN and K-Line platforms' interface selection dialogs:
// a list of the channels to choose from, with OK and Cancel.
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace torneTec.PlatformObjects
{
    /// <summary>
    /// Modal dialog that lets the user choose one of the offered channels.
    /// </summary>
    /// <typeparam name="T">channel identity shown in the list</typeparam>
    public abstract class ChannelSelectionDialog<T> : Form where T : struct
    {
        /// <summary>
        /// When set, ShowDialog shows nothing and takes the choice from here instead: it gets the offered
        /// channels and returns the chosen one, or null for Cancel (for tests).
        /// </summary>
        public static Func<T[], T?> ChooseChannel;

        private ListBox channelListBox;

        protected ChannelSelectionDialog(string caption)
        {
            Button okButton = new Button();
            Button cancelButton = new Button();
            this.channelListBox = new ListBox();

            this.channelListBox.SetBounds(12, 12, 336, 186);
            this.channelListBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.channelListBox.IntegralHeight = false;

            okButton.Text = "OK";
            okButton.SetBounds(192, 208, 75, 23);
            okButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            okButton.DialogResult = DialogResult.OK;
            okButton.Click += delegate { this.Accept((T)this.channelListBox.SelectedItem); };
            cancelButton.Text = "Cancel";
            cancelButton.SetBounds(273, 208, 75, 23);
            cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            cancelButton.DialogResult = DialogResult.Cancel;

            this.Text = caption;
            this.ClientSize = new Size(360, 243);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterParent;
            this.MinimizeBox = false;
            this.MaximizeBox = false;
            this.ShowInTaskbar = false;
            this.AcceptButton = okButton;
            this.CancelButton = cancelButton;
            this.Controls.AddRange(new Control[] { this.channelListBox, okButton, cancelButton });
        }

        /// <summary>
        /// Shows the dialog, or asks <see cref="ChooseChannel"/> when it is set.
        /// </summary>
        public new DialogResult ShowDialog()
        {
            if (ChooseChannel == null)
            {
                return base.ShowDialog();
            }
            T? choice = ChooseChannel(this.channelListBox.Items.Cast<T>().ToArray());
            if (!choice.HasValue)
            {
                return DialogResult.Cancel;
            }
            this.Accept(choice.Value);
            return DialogResult.OK;
        }

        /// <summary>
        /// Offers a channel; the first one is selected unless a later one is given as selected.
        /// </summary>
        protected void AddChannel(T channel, bool selected)
        {
            this.channelListBox.Items.Add(channel);
            if (selected || this.channelListBox.Items.Count == 1)
            {
                this.channelListBox.SelectedIndex = this.channelListBox.Items.Count - 1;
            }
        }

        /// <summary>
        /// Takes the channel the user confirmed with OK.
        /// </summary>
        protected abstract void Accept(T channel);
    }
}
