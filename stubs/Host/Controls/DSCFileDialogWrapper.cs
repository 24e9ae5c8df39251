// Stand-in for the host program's file dialog wrapper (torneTec.Common.CmnDSBasicDialogsWrapper) over
// the WinForms open/save file dialogs.
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace torneTec.Common.CmnDSBasicDialogsWrapper
{
    /// <summary>
    /// File dialog: CreateFileDialog sets it up, ShowDialog shows it, SelectedFiles gives the choice.
    /// </summary>
    public class DSCFileDialogWrapper
    {
        /// <summary>
        /// When set, ShowDialog calls this instead of showing the dialog: the files it returns are
        /// the selection (OK), null means the user cancelled.
        /// </summary>
        public static Func<string[]> SelectFilesHook;

        private FileDialog dialog;
        private IntPtr parentWindow;
        private string[] selectedFiles = new string[0];

        public DSCFileDialogWrapper()
        {
        }

        /// <summary>
        /// Sets up an open (or save) dialog with its filter, multi-selection and title.
        /// </summary>
        public void CreateFileDialog(bool openDialog, string filter, bool multiSelect, string title)
        {
            this.CreateFileDialog(openDialog, filter, multiSelect, title, IntPtr.Zero);
        }

        /// <summary>
        /// Sets up the dialog, owned by the given window.
        /// </summary>
        public void CreateFileDialog(bool openDialog, string filter, bool multiSelect, string title, IntPtr parentWindow)
        {
            if (openDialog)
            {
                OpenFileDialog openFileDialog = new OpenFileDialog();
                openFileDialog.Multiselect = multiSelect;
                this.dialog = openFileDialog;
            }
            else
            {
                this.dialog = new SaveFileDialog();
            }
            this.dialog.Filter = filter;
            this.dialog.Title = title;
            this.parentWindow = parentWindow;
        }

        /// <summary>
        /// Shows the dialog (or asks SelectFilesHook) and keeps the chosen files on OK.
        /// </summary>
        public DialogResult ShowDialog()
        {
            if (SelectFilesHook != null)
            {
                string[] files = SelectFilesHook();
                this.selectedFiles = files ?? new string[0];
                return files != null ? DialogResult.OK : DialogResult.Cancel;
            }
            DialogResult result = this.parentWindow != IntPtr.Zero
                ? this.dialog.ShowDialog(new WindowHandle(this.parentWindow))
                : this.dialog.ShowDialog();
            if (result == DialogResult.OK)
            {
                this.selectedFiles = this.dialog.FileNames;
            }
            return result;
        }

        /// <summary>
        /// Gets the files chosen with OK.
        /// </summary>
        public IEnumerable<string> SelectedFiles
        {
            get { return this.selectedFiles; }
        }

        /// <summary>
        /// A window known by its handle, as owner of the dialog.
        /// </summary>
        private class WindowHandle : IWin32Window
        {
            public WindowHandle(IntPtr handle)
            {
                this.Handle = handle;
            }

            public IntPtr Handle { get; private set; }
        }
    }
}
