/*
 * Tests how the four device diagnostics switches and the general settings are read and written
 * through the setup wizard, the property grid and scripts. Switch values are checked on the device
 * through DeviceProperty, and general settings through host.Script or host.Platform. RunWizard
 * drives the wizard to its settings page and sets all eight rows, and EditorService plays the
 * grid's drop-down so a test can pick an editor value. The veto test sets an AppDomain data slot
 * and clears it in a finally block.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Xunit;
using torneTec.Common.MessageHandler.DotNetAdapter;
using torneTec.PlatformManagement.Automation;
using torneTec.Visualization.PropertyGrid;

namespace DiagDeviceExtension.Tests
{
    /// <summary>
    /// The diagnostics switches and the general settings: wizard page 4, property grid, scripts.
    /// </summary>
    public class SettingsTests
    {
        /// <summary>
        /// Order matters: the cancel test's expected array {0,1,0,0} follows it. Each name is both
        /// a grid row and a device property of the same name.
        /// </summary>
        private static readonly string[] Switches =
        {
            "CyclicConnectionStateCheck", "DiagComParameterLimitsCheck", "ExecuteTesterPresentDuringConnectionCheck", "ExecuteStartCommDuringConnectionCheck",
        };

        /// <summary>
        /// AppDomain data key; storing {false, message} under it makes every setter throw
        /// InvalidOperationException carrying that message.
        /// </summary>
        private const string Veto = "torneTec.PlatformManagement.Automation.ConfigurationAllowed";

        /// <summary>
        /// The value comes back through the out parameter; switches read back as int, so tests
        /// compare them with 1 or 0 rather than bool.
        /// </summary>
        private static object DeviceProperty(TestHost host, string name)
        {
            object value;
            host.Device.GetDevicePropertyValue(name, out value);
            return value;
        }

        /// <summary>
        /// Runs the setup wizard to its settings page, sets the eight rows there, then finishes or cancels.
        /// </summary>
        private static void RunWizard(TestHost host, bool finish)
        {
            // A vehicle and one of its links are selected and updated before the wizard starts.
            IPmECUDiagnosticsLogicalLinkSelection links = host.LoadDatabase("Roadster").VehicleSelection.Vehicles.Item("Roadster").Select().LogicalLinkSelection;
            links.LogicalLinks.Item("Roadster_Engine").Select();
            links.Update();
            // Any message the platform would display throws instead, so an unexpected warning
            // inside the wizard fails the test with the message texts.
            MessageHandlerBase.DisplayHook = (caption, texts, severity, format) => { throw new InvalidOperationException(string.Join(" ", texts)); };
            host.RunWizard(d =>
            {
                // Three successful Next calls reach the settings page.
                Assert.True(d.Next() && d.Next() && d.Next());
                PropertyDescriptorCollection rows = ((HostPropertyGrid)d.CurrentPage).GetRows(d.CurrentPane);
                // Four general settings plus the four switches.
                Assert.Equal(8, rows.Count);
                rows["AutomaticReconnectBehavior"].SetValue(d.CurrentPane, AutomaticReconnectBehavior.dsAutomaticReconnectOnlineOnly);
                rows["StartOnlineCalibrationBehavior"].SetValue(d.CurrentPane, OnlineCalibrationBehavior.Download);
                rows["ResumeOnlineCalibrationBehavior"].SetValue(d.CurrentPane, OnlineCalibrationBehavior.Upload);
                rows["DisplayStatusInformation"].SetValue(d.CurrentPane, true);
                foreach (string name in Switches)
                {
                    rows[name].SetValue(d.CurrentPane, true);
                }
                // Finish applies the values; Cancel must bring back those in effect when the
                // wizard started.
                Assert.True(finish ? d.Finish() : d.Cancel());
            });
        }

        [Fact]
        public void WizardSettingsPageSetsTheGeneralSettingsAndTheDeviceSwitches()
        {
            using (TestHost host = new TestHost())
            {
                RunWizard(host, true);

                IPmDiagnosticsPlatformGeneralSettings settings = host.Script.GeneralSettings;
                Assert.Equal(AutomaticReconnectBehavior.dsAutomaticReconnectOnlineOnly, settings.AutomaticReconnectBehavior);
                Assert.Equal(OnlineCalibrationBehavior.Download, settings.StartOnlineCalibrationBehavior);
                Assert.Equal(OnlineCalibrationBehavior.Upload, settings.ResumeOnlineCalibrationBehavior);
                Assert.True(settings.DisplayStatusInformation);
                foreach (string name in Switches)
                {
                    // A switch set to true in the wizard reads back from the device as 1.
                    Assert.Equal(1, DeviceProperty(host, name));
                }
            }
        }

        [Fact]
        public void WizardCancelRestoresTheSettingsOfTheWizardStart()
        {
            using (TestHost host = new TestHost())
            {
                IPmDiagnosticsPlatformGeneralSettings settings = host.Script.GeneralSettings;
                // Values other than those the wizard sets, so the cancel can be told apart from an
                // applied finish.
                settings.AutomaticReconnectBehavior = AutomaticReconnectBehavior.dsAutomaticReconnectOncePerSession;
                settings.StartOnlineCalibrationBehavior = OnlineCalibrationBehavior.Upload;
                settings.ResumeOnlineCalibrationBehavior = OnlineCalibrationBehavior.Ask;
                host.Script.DiagnosticsSettings.DiagComParameterLimitsCheck = true;

                RunWizard(host, false);

                Assert.Equal(AutomaticReconnectBehavior.dsAutomaticReconnectOncePerSession, settings.AutomaticReconnectBehavior);
                Assert.Equal(OnlineCalibrationBehavior.Upload, settings.StartOnlineCalibrationBehavior);
                Assert.Equal(OnlineCalibrationBehavior.Ask, settings.ResumeOnlineCalibrationBehavior);
                // The wizard set it to true, so false here means the cancel undid it.
                Assert.False(settings.DisplayStatusInformation);
                // Only DiagComParameterLimitsCheck was on before the wizard, hence 0,1,0,0 in
                // Switches order.
                Assert.Equal(new object[] { 0, 1, 0, 0 }, Array.ConvertAll(Switches, name => DeviceProperty(host, name)));
            }
        }

        [Fact]
        public void GridSwitchesAreTheDevicePropertiesAndReadOnlyWhileConnected()
        {
            using (TestHost host = new TestHost())
            {
                HostPropertyGrid grid = new HostPropertyGrid();
                // The value of the DiagnosticsSettings row is the object whose own rows are the
                // switches.
                object owner = grid.GetRows(host.Platform)["DiagnosticsSettings"].GetValue(host.Platform);
                PropertyDescriptorCollection rows = grid.GetRows(owner);
                foreach (string name in Switches)
                {
                    Assert.False(rows[name].IsReadOnly);
                    // A write through the grid reaches the device as 1 and reads back through the
                    // row as bool true.
                    rows[name].SetValue(owner, true);
                    Assert.Equal(1, DeviceProperty(host, name));
                    Assert.Equal(true, rows[name].GetValue(owner));
                }

                host.Script.Connect();
                // While connected every switch row is read-only.
                Assert.All(Switches, name => Assert.True(rows[name].IsReadOnly));
            }
        }

        [Fact]
        public void GridReconnectOffersTheAllowedValuesAndEnablesResumeAccordingly()
        {
            using (TestHost host = new TestHost())
            {
                HostPropertyGrid grid = new HostPropertyGrid();
                object owner = grid.GetRows(host.Platform)["GeneralSettings"].GetValue(host.Platform);
                PropertyDescriptorCollection rows = grid.GetRows(owner);
                PropertyDescriptor reconnect = rows["AutomaticReconnectBehavior"];

                List<string> offered = new List<string>();
                // The callback records the offered items and selects OnlineOnly by its display
                // name, which EditValue then returns.
                EditorService service = new EditorService(list =>
                {
                    foreach (object item in list.Items)
                    {
                        offered.Add(item.ToString());
                    }
                    list.SelectedIndex = offered.IndexOf(RestrictedEnumUITypeEditor.GetDisplayName(AutomaticReconnectBehavior.dsAutomaticReconnectOnlineOnly));
                });
                UITypeEditor editor = (UITypeEditor)reconnect.GetEditor(typeof(UITypeEditor));
                // EditValue opens the drop-down through the service, and the result is written
                // back as a grid user would.
                reconnect.SetValue(owner, editor.EditValue(null, service, reconnect.GetValue(owner)));

                // Only OncePerSession and OnlineOnly are offered, in that order.
                Assert.Equal(new[] { AutomaticReconnectBehavior.dsAutomaticReconnectOncePerSession, AutomaticReconnectBehavior.dsAutomaticReconnectOnlineOnly }
                    .Select(value => RestrictedEnumUITypeEditor.GetDisplayName(value)), offered);
                Assert.Equal(AutomaticReconnectBehavior.dsAutomaticReconnectOnlineOnly, host.Script.GeneralSettings.AutomaticReconnectBehavior);
                // With OnlineOnly the resume row can be edited, and the value written reaches the
                // script settings.
                Assert.False(rows["ResumeOnlineCalibrationBehavior"].IsReadOnly);
                rows["ResumeOnlineCalibrationBehavior"].SetValue(owner, OnlineCalibrationBehavior.Download);
                Assert.Equal(OnlineCalibrationBehavior.Download, host.Script.GeneralSettings.ResumeOnlineCalibrationBehavior);

                reconnect.SetValue(owner, AutomaticReconnectBehavior.dsAutomaticReconnectOncePerSession);
                // OncePerSession makes the resume row read-only while the start row stays
                // editable.
                Assert.True(rows["ResumeOnlineCalibrationBehavior"].IsReadOnly);
                Assert.False(rows["StartOnlineCalibrationBehavior"].IsReadOnly);
            }
        }

        [Fact]
        public void ScriptsReadAndWriteTheSwitchesAndGeneralSettings()
        {
            using (TestHost host = new TestHost())
            {
                IPmECUDiagnosticsDiagnosticsSettings switches = host.Script.DiagnosticsSettings;
                switches.CyclicConnectionStateCheck = true;
                switches.ExecuteStartCommDuringConnectionCheck = true;
                // Setting a switch to true from script stores 1 on the device.
                Assert.Equal(1, DeviceProperty(host, "CyclicConnectionStateCheck"));
                Assert.True(switches.CyclicConnectionStateCheck && switches.ExecuteStartCommDuringConnectionCheck);
                Assert.False(switches.DiagComParameterLimitsCheck || switches.ExecuteTesterPresentDuringConnectionCheck);

                IPmDiagnosticsPlatformGeneralSettings settings = host.Script.GeneralSettings;
                settings.AutomaticReconnectBehavior = AutomaticReconnectBehavior.dsAutomaticReconnectOnlineOnly;
                settings.StartOnlineCalibrationBehavior = OnlineCalibrationBehavior.Upload;
                settings.ResumeOnlineCalibrationBehavior = OnlineCalibrationBehavior.Download;
                settings.DisplayStatusInformation = true;
                // The platform's settings object shows the value set through the script object.
                Assert.Equal(AutomaticReconnectBehavior.dsAutomaticReconnectOnlineOnly, host.Platform.GeneralSettings.AutomaticReconnectBehavior);
                Assert.Equal(OnlineCalibrationBehavior.Upload, settings.StartOnlineCalibrationBehavior);
                Assert.Equal(OnlineCalibrationBehavior.Download, settings.ResumeOnlineCalibrationBehavior);
                Assert.True(settings.DisplayStatusInformation);
                Assert.True(settings.SupportsStartOnlineCalibrationBehavior(OnlineCalibrationBehavior.Ask));
                Assert.True(settings.SupportsResumeOnlineCalibrationBehavior(OnlineCalibrationBehavior.Upload));
            }
        }

        [Fact]
        public void ScriptSettersAreRefusedWhileTheHostForbidsConfiguration()
        {
            using (TestHost host = new TestHost())
            {
                IPmECUDiagnosticsDiagnosticsSettings switches = host.Script.DiagnosticsSettings;
                IPmDiagnosticsPlatformGeneralSettings settings = host.Script.GeneralSettings;
                // Until the slot is cleared, every setter below is refused with the stored
                // message.
                AppDomain.CurrentDomain.SetData(Veto, new object[] { false, "Measurement running" });
                try
                {
                    Action[] setters =
                    {
                        () => switches.CyclicConnectionStateCheck = true,
                        () => switches.DiagComParameterLimitsCheck = true,
                        () => switches.ExecuteTesterPresentDuringConnectionCheck = true,
                        () => switches.ExecuteStartCommDuringConnectionCheck = true,
                        () => settings.AutomaticReconnectBehavior = AutomaticReconnectBehavior.dsAutomaticReconnectOnlineOnly,
                        () => settings.StartOnlineCalibrationBehavior = OnlineCalibrationBehavior.Upload,
                        () => settings.ResumeOnlineCalibrationBehavior = OnlineCalibrationBehavior.Upload,
                        () => settings.DisplayStatusInformation = true,
                    };
                    foreach (Action setter in setters)
                    {
                        Assert.Equal("Measurement running", Assert.Throws<InvalidOperationException>(setter).Message);
                    }
                }
                finally
                {
                    // Cleared in finally so a failed assertion does not leave later code vetoed.
                    AppDomain.CurrentDomain.SetData(Veto, null);
                }
                // Every refused setter left its value unchanged; the start behaviour is still Ask.
                Assert.False(switches.CyclicConnectionStateCheck || switches.DiagComParameterLimitsCheck || switches.ExecuteTesterPresentDuringConnectionCheck ||
                    switches.ExecuteStartCommDuringConnectionCheck || settings.DisplayStatusInformation);
                Assert.Equal(OnlineCalibrationBehavior.Ask, settings.StartOnlineCalibrationBehavior);
            }
        }

        /// <summary>
        /// The grid's drop-down service: hands the editor's list to the test, which picks a value.
        /// </summary>
        private sealed class EditorService : IWindowsFormsEditorService, IServiceProvider
        {
            /// <summary>
            /// Called synchronously from DropDownControl, so the pick is made before the editor
            /// reads the list.
            /// </summary>
            private readonly Action<ListBox> pick;

            public EditorService(Action<ListBox> pick)
            {
                this.pick = pick;
            }

            public object GetService(Type serviceType)
            {
                // Returns itself only for the editor service type and null for any other.
                return serviceType == typeof(IWindowsFormsEditorService) ? this : null;
            }

            /// <summary>
            /// The editor's drop-down control is expected to be a ListBox; the cast fails
            /// otherwise.
            /// </summary>
            public void DropDownControl(Control control)
            {
                this.pick((ListBox)control);
            }

            /// <summary>
            /// Nothing to close, because no drop-down window is ever shown.
            /// </summary>
            public void CloseDropDown()
            {
            }

            public DialogResult ShowDialog(Form dialog)
            {
                // No dialog is shown; None is returned in its place.
                return DialogResult.None;
            }
        }
    }
}
