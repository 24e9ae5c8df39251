// Stand-in for the host wizard's pane interfaces and attributes (torneTec.Common.Wizard): what the
// host's WizardDialog calls on the panes it shows.
using System;

namespace torneTec.Common.Wizard
{
    /// <summary>
    /// A pane of the wizard: notified when it is shown and left and when the wizard ends.
    /// </summary>
    public interface IWizardPane
    {
        void PaneEntered();

        void PaneLeft();

        void WizardCanceled();

        void WizardFinished();
    }

    /// <summary>
    /// A pane that enables Next and Finish only while its configuration is complete.
    /// </summary>
    public interface IWizardPaneFlowControl
    {
        event EventHandler PaneConfigurationChanged;

        bool PaneConfigurationComplete { get; }
    }

    /// <summary>
    /// A pane asked before the wizard goes to the next page or finishes.
    /// </summary>
    public interface IWizardInhibitNextPage
    {
        bool IsSwitchToNextPageAllowed { get; }
    }

    /// <summary>
    /// A pane that gives the wizard's title while it is shown.
    /// </summary>
    public interface IWizardCaptionStringProvider
    {
        string CaptionString { get; }
    }

    /// <summary>
    /// Wizards for which a platform offers pages.
    /// </summary>
    [Flags]
    public enum SupportedPages
    {
        None = 0,
        PlatformSetupWizardPages = 1
    }

    /// <summary>
    /// Why the host runs a wizard.
    /// </summary>
    public enum WizardPurpose
    {
        PlatformSetup
    }

    /// <summary>
    /// Declares the wizards a platform class offers pages for.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class WizardPagesAttribute : Attribute
    {
        public WizardPagesAttribute(SupportedPages pages)
        {
            this.Pages = pages;
        }

        public SupportedPages Pages { get; private set; }
    }
}
