/*
 * Shows the diagnostic and general platform settings as a wizard pane and a property-grid page,
 * and undoes edits when the wizard is cancelled. Each browsable property reads and writes straight
 * through to one of two settings objects, so an edit takes effect at once rather than on finish.
 * PrepareForWizardStart copies eight values into backup fields, and WizardCanceled writes them
 * back. The wizard must call PrepareForWizardStart first; otherwise cancelling writes the fields'
 * type defaults over the real settings. WizardFinished does nothing, so the edits that were
 * already applied simply stay.
 */
namespace torneTec.PlatformObjects.PropertyPages {
    using System.ComponentModel;
    using torneTec.PlatformObjects;
    using torneTec.Visualization;
    using torneTec.Visualization.PropertyGrid;
    using torneTec.Common.Wizard;
    using torneTec.PlatformManagement.Automation;

    class SettingsPropertyPage : GeneralSettingsBase, IWizardCaptionStringProvider, IWizardPane, torneTec.Common.HelpAccess.IHelpIDSupporter {
        /// <summary>
        /// The two settings objects given to the constructor; every property and the backup/restore
        /// pair below read from and write to these, and no state of their own is kept apart from
        /// the backups.
        /// </summary>
        private PmDiagnosticsPlatformGeneralSettings generalSettings;
        private PmECUDiagnosticsDiagnosticsSettings diagnosticSettings;
        // backup members
        private AutomaticReconnectBehavior automaticReconnectBehaviorBackup;
        /// <summary>
        /// Filled only by PrepareForWizardStart and read only by WizardCanceled, so these fields
        /// have no meaning before the first PrepareForWizardStart call.
        /// </summary>
        private OnlineCalibrationBehavior onlineCalibrationBehaviorBackup;
        private OnlineCalibrationBehavior resumeOnlineCalibrationBehaviorBackup;
        private bool cyclicConnectionStateCheckBackup;
        private bool parameterLimitsCheckBackup;
        private bool displayStatusInformationBackup;
        /// <summary>
        /// Despite the OnlineTransition in their names, these two fields hold the
        /// ExecuteStartCommDuringConnectionCheck and ExecuteTesterPresentDuringConnectionCheck
        /// settings.
        /// </summary>
        private bool executeStartCommDuringOnlineTransitionBackup;
        private bool executeTesterPresentDuringOnlineTransitionBackup;

        public SettingsPropertyPage(PmECUDiagnosticsDiagnosticsSettings diagSettings, PmDiagnosticsPlatformGeneralSettings generalSettings, DeviceExtensionBase device)
            : base(device) {
            this.generalSettings = generalSettings;
            this.diagnosticSettings = diagSettings;
        }

        /// <summary>
        /// The four overrides from here on forward to generalSettings, while the four attributed
        /// properties further down forward to diagnosticSettings; the backup and restore methods
        /// must follow the same split.
        /// </summary>
        [Browsable(true)]
        public override AutomaticReconnectBehavior AutomaticReconnectBehavior {
            get { return generalSettings.AutomaticReconnectBehavior; }
            set { generalSettings.AutomaticReconnectBehavior = value; }
        }

        [Browsable(true)]
        public override OnlineCalibrationBehavior StartOnlineCalibrationBehavior {
            get { return generalSettings.StartOnlineCalibrationBehavior; }
            set { generalSettings.StartOnlineCalibrationBehavior = value; }
        }

        [Browsable(true)]
        public override OnlineCalibrationBehavior ResumeOnlineCalibrationBehavior {
            get { return generalSettings.ResumeOnlineCalibrationBehavior; }
            set { generalSettings.ResumeOnlineCalibrationBehavior = value; }
        }

        [Browsable(true)]
        public override bool DisplayStatusInformation {
            get { return generalSettings.DisplayStatusInformation; }
            set { generalSettings.DisplayStatusInformation = value; }
        }

        /// <summary>
        /// Each diagnostic property carries its own HelpID and SortOrder. The SortOrder values are
        /// 80, 100, 60 and 40 in declaration order, so they do not follow the order in the source.
        /// </summary>
        [Browsable(true)]
        [LocalizableCategoryAttribute("PROPERTY_DIAGNOSTICS_SETTINGS_CATEGORY", "torneTec.PlatformObjects.DiagDeviceExtensionResources", "torneTec.Platform.DiagDeviceExtension", 10)]
        [LocalizableDisplayNameAttribute("PROPERTY_DIAGNOSTICS_SETTINGS_CYCLIC_CONNECTION_CHECK_DISPLAY_NAME", "torneTec.PlatformObjects.DiagDeviceExtensionResources", "torneTec.Platform.DiagDeviceExtension")]
        [LocalizableDescription("PROPERTY_DIAGNOSTICS_SETTINGS_CYCLIC_CONNECTION_CHECK_DESCRIPTION", "torneTec.PlatformObjects.DiagDeviceExtensionResources", "torneTec.Platform.DiagDeviceExtension")]
        [HelpID(50409472)]
        [SortOrder(80)]
        public bool CyclicConnectionStateCheck {
            get { return diagnosticSettings.CyclicConnectionStateCheck; }
            set { diagnosticSettings.CyclicConnectionStateCheck = value; }
        }

        [Browsable(true)]
        [LocalizableCategoryAttribute("PROPERTY_DIAGNOSTICS_SETTINGS_CATEGORY", "torneTec.PlatformObjects.DiagDeviceExtensionResources", "torneTec.Platform.DiagDeviceExtension", 10)]
        [LocalizableDisplayNameAttribute("PROPERTY_DIAGNOSTICS_SETTINGS_DIAG_COM_PARAMETER_LIMITS_CHECK_DISPLAY_NAME", "torneTec.PlatformObjects.DiagDeviceExtensionResources", "torneTec.Platform.DiagDeviceExtension")]
        [LocalizableDescription("PROPERTY_DIAGNOSTICS_SETTINGS_DIAG_COM_PARAMETER_LIMITS_CHECK_DESCRIPTION", "torneTec.PlatformObjects.DiagDeviceExtensionResources", "torneTec.Platform.DiagDeviceExtension")]
        [HelpID(50409473)]
        [SortOrder(100)]
        public bool DiagComParameterLimitsCheck {
            get { return diagnosticSettings.DiagComParameterLimitsCheck; }
            set { diagnosticSettings.DiagComParameterLimitsCheck = value; }
        }

        [Browsable(true)]
        [LocalizableCategoryAttribute("PROPERTY_DIAGNOSTICS_SETTINGS_CATEGORY", "torneTec.PlatformObjects.DiagDeviceExtensionResources", "torneTec.Platform.DiagDeviceExtension", 10)]
        [LocalizableDisplayNameAttribute("PROPERTY_DIAGNOSTICS_SETTINGS_EXECUTE_TESTERPRESENT_DURING_CONNECTION_CHECK_DISPLAY_NAME", "torneTec.PlatformObjects.DiagDeviceExtensionResources", "torneTec.Platform.DiagDeviceExtension")]
        [LocalizableDescription("PROPERTY_DIAGNOSTICS_SETTINGS_EXECUTE_TESTERPRESENT_DURING_CONNECTION_CHECK_DESCRIPTION", "torneTec.PlatformObjects.DiagDeviceExtensionResources", "torneTec.Platform.DiagDeviceExtension")]
        [HelpID(50409506)]
        [SortOrder(60)]
        public bool ExecuteTesterPresentDuringConnectionCheck {
            get { return diagnosticSettings.ExecuteTesterPresentDuringConnectionCheck; }
            set { diagnosticSettings.ExecuteTesterPresentDuringConnectionCheck = value; }
        }

        [Browsable(true)]
        [LocalizableCategoryAttribute("PROPERTY_DIAGNOSTICS_SETTINGS_CATEGORY", "torneTec.PlatformObjects.DiagDeviceExtensionResources", "torneTec.Platform.DiagDeviceExtension", 10)]
        [LocalizableDisplayNameAttribute("PROPERTY_DIAGNOSTICS_SETTINGS_EXECUTE_STARTCOMM_DURING_CONNECTION_CHECK_DISPLAY_NAME", "torneTec.PlatformObjects.DiagDeviceExtensionResources", "torneTec.Platform.DiagDeviceExtension")]
        [LocalizableDescription("PROPERTY_DIAGNOSTICS_SETTINGS_EXECUTE_STARTCOMM_DURING_CONNECTION_CHECK_DESCRIPTION", "torneTec.PlatformObjects.DiagDeviceExtensionResources", "torneTec.Platform.DiagDeviceExtension")]
        [HelpID(50409509)]
        [SortOrder(40)]
        public bool ExecuteStartCommDuringConnectionCheck {
            get { return diagnosticSettings.ExecuteStartCommDuringConnectionCheck; }
            set { diagnosticSettings.ExecuteStartCommDuringConnectionCheck = value; }
        }

        /// <summary>
        /// <see cref="IWizardPane.PrepareForWizardStart"/>
        /// </summary>
        public void PrepareForWizardStart() {
            // remember the current values, so we could restore them when the wizard gets cancelled
            automaticReconnectBehaviorBackup = generalSettings.AutomaticReconnectBehavior;
            // The start and resume behaviors share the OnlineCalibrationBehavior type but come
            // from different settings, so each needs its own backup field.
            onlineCalibrationBehaviorBackup = generalSettings.StartOnlineCalibrationBehavior;
            resumeOnlineCalibrationBehaviorBackup = generalSettings.ResumeOnlineCalibrationBehavior;
            cyclicConnectionStateCheckBackup = diagnosticSettings.CyclicConnectionStateCheck;
            parameterLimitsCheckBackup = diagnosticSettings.DiagComParameterLimitsCheck;
            displayStatusInformationBackup = generalSettings.DisplayStatusInformation;
            executeStartCommDuringOnlineTransitionBackup = diagnosticSettings.ExecuteStartCommDuringConnectionCheck;
            // This must run before the user edits anything, because the setters write through
            // immediately and no other record of the old values exists.
            executeTesterPresentDuringOnlineTransitionBackup = diagnosticSettings.ExecuteTesterPresentDuringConnectionCheck;
        }
        /// <summary>
        /// <see cref="IWizardCaptionStringProvider.CaptionString"/>
        /// </summary>
        [Browsable(false)]
        public string CaptionString {
            // The caption comes from the localized resource class rather than from a literal, so
            // it follows the UI language.
            get { return DiagDeviceExtensionResources.ADVANCED_SETTINGS_PROPERTY_PAGE_TITLE; }
        }

        /// <summary>
        /// <see cref="IWizardPane.PaneEntered"/>
        /// </summary>
        public void PaneEntered() {
        }

        /// <summary>
        /// <see cref="IWizardPane.PaneLeft"/>
        /// </summary>
        public void PaneLeft() {
        }

        /// <summary>
        /// <see cref="IWizardPane.WizardCanceled"/>
        /// </summary>
        public void WizardCanceled() {
            // restore the values prior the wizard was executed
            generalSettings.AutomaticReconnectBehavior = automaticReconnectBehaviorBackup;
            // The restore goes through the same setters that the grid uses, so any side effect
            // those setters have also runs on cancel. A setting added to the page needs a matching
            // line here and in PrepareForWizardStart.
            generalSettings.StartOnlineCalibrationBehavior = onlineCalibrationBehaviorBackup;
            generalSettings.ResumeOnlineCalibrationBehavior = resumeOnlineCalibrationBehaviorBackup;
            diagnosticSettings.CyclicConnectionStateCheck = cyclicConnectionStateCheckBackup;
            diagnosticSettings.DiagComParameterLimitsCheck = parameterLimitsCheckBackup;
            generalSettings.DisplayStatusInformation = displayStatusInformationBackup;
            diagnosticSettings.ExecuteStartCommDuringConnectionCheck = executeStartCommDuringOnlineTransitionBackup;
            // Every one of the eight values captured in PrepareForWizardStart is written back
            // here, each to the same settings object it was read from.
            diagnosticSettings.ExecuteTesterPresentDuringConnectionCheck = executeTesterPresentDuringOnlineTransitionBackup;
        }

        /// <summary>
        /// <see cref="IWizardPane.WizardFinished"/>
        /// </summary>
        public void WizardFinished() {
        }

        /// <summary>
        /// <see cref="IHelpIDSupporter.HelpID"/>
        /// </summary>
        [Browsable(false)]
        public int HelpID {
            // This resolves to 11181, the constant DiagDeviceExtensionConstants defines for the
            // advanced settings page.
            get {
                return DiagDeviceExtensionConstants.HelpIDAdvancedSettings;
            }
        }
    }
}
