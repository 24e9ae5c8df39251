/*
 * Asks whether a file already in the ODX database should be overwritten, offering Yes, Yes to all,
 * No, No to all and Cancel. The caller puts the file name in with setDialogText, shows the form
 * modally, then reads getResult. Each button stores its answer in m_result and closes the form.
 * The database-files helper reuses one instance for every duplicate file in a selection: Yes-all
 * and No-all stop it from asking again, and Cancel ends the loop. ControlBox is off, so the title
 * bar has no close button and the buttons are the normal way out.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace torneTec.PlatformObjects.PropertyPages
{
    /// <summary>
    /// implements the file replace dialog
    /// </summary>
    public class FileReplaceDialog : Form
    {
        /// <summary>
        /// types of file replacement dialog results
        /// </summary>
        public enum eFileReplaceDialogResult
        {
            /// <summary>
            /// yes
            /// </summary>
            eFileReplaceYes,
            /// <summary>
            /// no
            /// </summary>
            eFileReplaceNo,
            /// <summary>
            /// yesAll
            /// </summary>
            eFileReplaceYesAll,
            /// <summary>
            /// noAll
            /// </summary>
            eFileReplaceNoAll,
            /// <summary>
            /// cancel
            /// </summary>
            eFileReplaceCancel
        }

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button btnYes;
        private System.Windows.Forms.Button btnYesAll;
        private System.Windows.Forms.Button btnNo;
        private System.Windows.Forms.Button btnNoAll;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Label lblInformationText;
        private System.Windows.Forms.Label lblText;
        private System.Windows.Forms.Label lblQuestion;

        /// <summary>
        /// Cancel until a button is clicked; Load sets it back for each showing of the reused
        /// instance, so closing it without a button answers Cancel.
        /// </summary>
        private eFileReplaceDialogResult m_result = eFileReplaceDialogResult.eFileReplaceCancel;

        /// <summary>
        /// constructor
        /// </summary>
        public FileReplaceDialog()
        {
            // InitializeComponent has to run first because it creates the buttons and labels;
            // setting their Text before it would hit null fields. The resource strings then
            // replace the placeholder texts set there, and the window title and lblQuestion both
            // get the overwrite question.
            InitializeComponent();
            btnCancel.Text = DiagDeviceExtensionResources.DIAGDIALOG_CANCEL_BUTTON;
            btnNoAll.Text = DiagDeviceExtensionResources.DIAGDIALOG_NOALL_BUTTON;
            btnYes.Text = DiagDeviceExtensionResources.DIAGDIALOG_YES_BUTTON;
            btnYesAll.Text = DiagDeviceExtensionResources.DIAGDIALOG_YESALL_BUTTON;
            btnNo.Text = DiagDeviceExtensionResources.DIAGDIALOG_NO_BUTTON;
            Text = DiagDeviceExtensionResources.DIAGDIALOG_OVERWRITE_QUESTION;
            lblQuestion.Text = DiagDeviceExtensionResources.DIAGDIALOG_OVERWRITE_QUESTION;
            lblInformationText.Text = DiagDeviceExtensionResources.DIAGDIALOG_FILE_EXISTS;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// creates and lays out the controls of the dialog
        /// </summary>
        private void InitializeComponent()
        {
            this.btnYes = new System.Windows.Forms.Button();
            this.btnYesAll = new System.Windows.Forms.Button();
            this.btnNo = new System.Windows.Forms.Button();
            this.btnNoAll = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.lblInformationText = new System.Windows.Forms.Label();
            this.lblText = new System.Windows.Forms.Label();
            this.lblQuestion = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // btnYes
            // 
            this.btnYes.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.btnYes.Location = new System.Drawing.Point(12, 84);
            this.btnYes.Name = "btnYes";
            this.btnYes.Size = new System.Drawing.Size(75, 23);
            this.btnYes.TabIndex = 0;
            this.btnYes.Text = "yes";
            this.btnYes.UseVisualStyleBackColor = true;
            this.btnYes.Click += new System.EventHandler(this.btnYes_Click);
            // 
            // btnYesAll
            // 
            this.btnYesAll.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.btnYesAll.Location = new System.Drawing.Point(94, 84);
            this.btnYesAll.Name = "btnYesAll";
            this.btnYesAll.Size = new System.Drawing.Size(75, 23);
            this.btnYesAll.TabIndex = 1;
            this.btnYesAll.Text = "yes(all)";
            this.btnYesAll.UseVisualStyleBackColor = true;
            this.btnYesAll.Click += new System.EventHandler(this.btnYesAll_Click);
            // 
            // btnNo
            // 
            this.btnNo.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.btnNo.Location = new System.Drawing.Point(176, 84);
            this.btnNo.Name = "btnNo";
            this.btnNo.Size = new System.Drawing.Size(75, 23);
            this.btnNo.TabIndex = 2;
            this.btnNo.Text = "no";
            this.btnNo.UseVisualStyleBackColor = true;
            this.btnNo.Click += new System.EventHandler(this.no_Click);
            // 
            // btnNoAll
            // 
            this.btnNoAll.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.btnNoAll.Location = new System.Drawing.Point(258, 84);
            this.btnNoAll.Name = "btnNoAll";
            this.btnNoAll.Size = new System.Drawing.Size(75, 23);
            this.btnNoAll.TabIndex = 3;
            this.btnNoAll.Text = "no(all)";
            this.btnNoAll.UseVisualStyleBackColor = true;
            this.btnNoAll.Click += new System.EventHandler(this.btnNoAll_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.Location = new System.Drawing.Point(340, 84);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 4;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // lblInformationText
            // 
            this.lblInformationText.AutoSize = true;
            this.lblInformationText.Location = new System.Drawing.Point(13, 13);
            this.lblInformationText.Name = "lblInformationText";
            this.lblInformationText.Size = new System.Drawing.Size(257, 13);
            this.lblInformationText.TabIndex = 5;
            this.lblInformationText.Text = "The following file already exists in the ODX database:";
            // 
            // lblText
            // 
            this.lblText.AutoSize = true;
            this.lblText.Location = new System.Drawing.Point(13, 34);
            this.lblText.Name = "lblText";
            this.lblText.Size = new System.Drawing.Size(46, 13);
            this.lblText.TabIndex = 6;
            this.lblText.Text = "filename";
            // 
            // lblQuestion
            // 
            this.lblQuestion.AutoSize = true;
            this.lblQuestion.Location = new System.Drawing.Point(13, 60);
            this.lblQuestion.Name = "lblQuestion";
            this.lblQuestion.Size = new System.Drawing.Size(171, 13);
            this.lblQuestion.TabIndex = 7;
            this.lblQuestion.Text = "Do you want to overwrite the file ? ";
            // 
            // FileReplaceDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(431, 116);
            this.ControlBox = false;
            this.Controls.Add(this.lblQuestion);
            this.Controls.Add(this.lblText);
            this.Controls.Add(this.lblInformationText);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnNoAll);
            this.Controls.Add(this.btnNo);
            this.Controls.Add(this.btnYesAll);
            this.Controls.Add(this.btnYes);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FileReplaceDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "FileReplaceDialog";
            this.Load += new System.EventHandler(this.FileReplaceDialog_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// returns the replacement dialog result
        /// </summary>
        /// <returns>eFileReplaceDialogResult, the result</returns>
        public eFileReplaceDialogResult getResult()
        {
            // Only meaningful once ShowDialog has returned. In the helper, eFileReplaceCancel ends
            // the whole add loop, and so does any value not handled by its switch.
            return m_result;
        }

        /// <summary>
        /// sets the text of the result control
        /// </summary>
        /// <param name="text">String, the text</param>
        public void setDialogText(String text)
        {
            // The helper passes only the name part of the path. The label is AutoSize, so it
            // widens to fit the name.
            lblText.Text = text;

        }

        /// <summary>
        /// form loaded event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FileReplaceDialog_Load(object sender, EventArgs e)
        {
            m_result = eFileReplaceDialogResult.eFileReplaceCancel;
        }

        /// <summary>
        /// yes button clicked event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnYes_Click(object sender, EventArgs e)
        {
            m_result = eFileReplaceDialogResult.eFileReplaceYes;
            // A form shown with ShowDialog is hidden, not disposed, on Close. That is why the same
            // instance can be shown again for the next duplicate file.
            Close();
        }

        /// <summary>
        /// yes all button clicked event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnYesAll_Click(object sender, EventArgs e)
        {
            m_result = eFileReplaceDialogResult.eFileReplaceYesAll;
            // In the helper this sets replaceAll, so later duplicates in the same selection are
            // added without showing the dialog.
            Close();
        }

        /// <summary>
        /// no button clicked event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void no_Click(object sender, EventArgs e)
        {
            m_result = eFileReplaceDialogResult.eFileReplaceNo;
            // In the helper this skips only the current file; the next duplicate shows the dialog
            // again.
            Close();
        }

        /// <summary>
        /// no all button clicked event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnNoAll_Click(object sender, EventArgs e)
        {
            m_result = eFileReplaceDialogResult.eFileReplaceNoAll;
            // In the helper this sets noAll, so every later duplicate in the selection is skipped
            // without asking.
            Close();
        }

        /// <summary>
        /// cancel button clicked event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            m_result = eFileReplaceDialogResult.eFileReplaceCancel;
            // Gives the same result as the reset in Load. Cancel stops the helper's loop, so files
            // after this one are not added, but files already added stay in the list.
            Close();
        }
    }
}
