// Stand-in for the host program's wizard dialog (torneTec.Common.Types.Wizard): shows its panes one
// after another with Back, Next, Finish and Cancel and calls the torneTec.Common.Wizard interfaces.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using torneTec.Common.Wizard;
using torneTec.Visualization.PropertyGrid;

namespace torneTec.Common.Types.Wizard
{
    /// <summary>
    /// Wizard dialog. A pane that is a Control is a page; a pane that is no Control but gives a
    /// caption (IWizardCaptionStringProvider) is a page showing the object in a property grid;
    /// other panes (the platform itself) get only WizardFinished/WizardCanceled. The end of the
    /// wizard calls WizardFinished or WizardCanceled on every pane in the order they were added,
    /// then PaneLeft on the page shown.
    /// </summary>
    public class WizardDialog : Form
    {
        /// <summary>
        /// When set, ShowWizard starts the wizard and calls this instead of the modal loop; the
        /// hook drives the dialog with Next, Back, Finish and Cancel. A wizard still running
        /// when the hook returns is cancelled.
        /// </summary>
        public static Action<WizardDialog> ShowWizardHook;

        private readonly List<object> panes = new List<object>();
        private readonly List<object> pagePanes = new List<object>();
        private readonly List<Control> pages = new List<Control>();
        private readonly Panel pagePanel = new Panel();
        private readonly Button backButton = new Button();
        private readonly Button nextButton = new Button();
        private readonly Button finishButton = new Button();
        private readonly Button cancelButton = new Button();
        private int current = -1;
        private bool running;

        public WizardDialog()
        {
            FlowLayoutPanel buttonPanel = new FlowLayoutPanel();
            buttonPanel.Dock = DockStyle.Bottom;
            buttonPanel.FlowDirection = FlowDirection.RightToLeft;
            buttonPanel.Height = 36;
            this.cancelButton.Text = "Cancel";
            this.finishButton.Text = "Finish";
            this.nextButton.Text = "Next >";
            this.backButton.Text = "< Back";
            buttonPanel.Controls.AddRange(new Control[] { this.cancelButton, this.finishButton, this.nextButton, this.backButton });
            this.cancelButton.Click += delegate { this.Cancel(); };
            this.finishButton.Click += delegate { this.Finish(); };
            this.nextButton.Click += delegate { this.Next(); };
            this.backButton.Click += delegate { this.Back(); };
            this.pagePanel.Dock = DockStyle.Fill;
            this.Controls.Add(this.pagePanel);
            this.Controls.Add(buttonPanel);
            this.ClientSize = new Size(800, 400);
        }

        /// <summary>
        /// Gets the result: OK after Finish, Cancel after Cancel, None while running.
        /// </summary>
        public DialogResult Result { get; private set; }

        /// <summary>
        /// Gets the pane of the page shown, null when none is shown.
        /// </summary>
        public object CurrentPane
        {
            get { return this.current >= 0 ? this.pagePanes[this.current] : null; }
        }

        /// <summary>
        /// Gets the control of the page shown (the pane or the grid showing it).
        /// </summary>
        public Control CurrentPage
        {
            get { return this.current >= 0 ? this.pages[this.current] : null; }
        }

        public bool BackEnabled
        {
            get { return this.backButton.Enabled; }
        }

        public bool NextEnabled
        {
            get { return this.nextButton.Enabled; }
        }

        public bool FinishEnabled
        {
            get { return this.finishButton.Enabled; }
        }

        /// <summary>
        /// Adds a pane (see the class remarks for which panes are pages).
        /// </summary>
        public void AddWizardPane(object pane)
        {
            this.panes.Add(pane);
            Control page = pane as Control;
            if (page == null && pane is IWizardCaptionStringProvider)
            {
                page = new HostPropertyGrid();
            }
            if (page != null)
            {
                page.Dock = DockStyle.Fill;
                this.pagePanes.Add(pane);
                this.pages.Add(page);
            }
        }

        /// <summary>
        /// Runs the wizard and returns OK when it was finished, Cancel when it was cancelled.
        /// </summary>
        public DialogResult ShowWizard()
        {
            if (ShowWizardHook == null)
            {
                this.Load += delegate { this.Start(); };
                this.ShowDialog();
            }
            else
            {
                this.Start();
                ShowWizardHook(this);
                if (this.running)
                {
                    this.Cancel();
                }
                this.Hide();
            }
            return this.Result;
        }

        /// <summary>
        /// Shows the first page.
        /// </summary>
        public void Start()
        {
            this.running = true;
            this.Result = DialogResult.None;
            foreach (object pane in this.panes)
            {
                IWizardPaneFlowControl flowControl = pane as IWizardPaneFlowControl;
                if (flowControl != null)
                {
                    flowControl.PaneConfigurationChanged += this.OnPaneConfigurationChanged;
                }
            }
            if (this.pages.Count > 0)
            {
                this.ShowPage(0);
            }
            this.UpdateButtons();
        }

        /// <summary>
        /// Goes to the next page if Next is enabled and the page allows it.
        /// </summary>
        public bool Next()
        {
            if (!this.nextButton.Enabled || !this.IsSwitchAllowed())
            {
                return false;
            }
            this.LeavePage();
            this.ShowPage(this.current + 1);
            return true;
        }

        /// <summary>
        /// Goes to the previous page if Back is enabled.
        /// </summary>
        public bool Back()
        {
            if (!this.backButton.Enabled)
            {
                return false;
            }
            this.LeavePage();
            this.ShowPage(this.current - 1);
            return true;
        }

        /// <summary>
        /// Finishes the wizard if Finish is enabled and the page allows it: WizardFinished on
        /// every pane, then PaneLeft on the page shown.
        /// </summary>
        public bool Finish()
        {
            if (!this.finishButton.Enabled || !this.IsSwitchAllowed())
            {
                return false;
            }
            this.End(DialogResult.OK);
            return true;
        }

        /// <summary>
        /// Cancels the wizard: WizardCanceled on every pane, then PaneLeft on the page shown.
        /// </summary>
        public bool Cancel()
        {
            if (!this.running)
            {
                return false;
            }
            this.End(DialogResult.Cancel);
            return true;
        }

        /// <summary>
        /// Closing the dialog with its close box cancels the wizard.
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            this.Cancel();
            base.OnFormClosing(e);
        }

        private void End(DialogResult result)
        {
            this.running = false;
            foreach (object pane in this.panes)
            {
                IWizardPane wizardPane = pane as IWizardPane;
                if (wizardPane != null)
                {
                    if (result == DialogResult.OK)
                    {
                        wizardPane.WizardFinished();
                    }
                    else
                    {
                        wizardPane.WizardCanceled();
                    }
                }
            }
            if (this.current >= 0)
            {
                this.LeavePage();
                this.pagePanel.Controls.Clear();
                this.current = -1;
            }
            foreach (object pane in this.panes)
            {
                IWizardPaneFlowControl flowControl = pane as IWizardPaneFlowControl;
                if (flowControl != null)
                {
                    flowControl.PaneConfigurationChanged -= this.OnPaneConfigurationChanged;
                }
            }
            this.Result = result;
            this.UpdateButtons();
            this.DialogResult = result;
        }

        private bool IsSwitchAllowed()
        {
            IWizardInhibitNextPage inhibit = this.CurrentPane as IWizardInhibitNextPage;
            return inhibit == null || inhibit.IsSwitchToNextPageAllowed;
        }

        /// <summary>
        /// Parents the page, then tells the pane it is entered.
        /// </summary>
        private void ShowPage(int index)
        {
            this.current = index;
            Control page = this.pages[index];
            HostPropertyGrid grid = page as HostPropertyGrid;
            if (grid != null)
            {
                grid.SelectedObject = this.pagePanes[index];
            }
            this.pagePanel.Controls.Clear();
            this.pagePanel.Controls.Add(page);
            IWizardPane wizardPane = this.pagePanes[index] as IWizardPane;
            if (wizardPane != null)
            {
                wizardPane.PaneEntered();
            }
            IWizardCaptionStringProvider caption = this.pagePanes[index] as IWizardCaptionStringProvider;
            if (caption != null)
            {
                this.Text = caption.CaptionString;
            }
            this.UpdateButtons();
        }

        private void LeavePage()
        {
            IWizardPane wizardPane = this.CurrentPane as IWizardPane;
            if (wizardPane != null)
            {
                wizardPane.PaneLeft();
            }
        }

        private void OnPaneConfigurationChanged(object sender, EventArgs e)
        {
            this.UpdateButtons();
        }

        /// <summary>
        /// Back from the second page on; Next and Finish while the page's configuration is complete.
        /// </summary>
        private void UpdateButtons()
        {
            IWizardPaneFlowControl flowControl = this.CurrentPane as IWizardPaneFlowControl;
            bool complete = this.running && (flowControl == null || flowControl.PaneConfigurationComplete);
            this.backButton.Enabled = this.running && this.current > 0;
            this.nextButton.Enabled = complete && this.current < this.pages.Count - 1;
            this.finishButton.Enabled = complete;
            this.cancelButton.Enabled = this.running;
        }
    }
}
