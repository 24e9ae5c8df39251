/*
 * Tests, through a TestHost, how the fault read service configuration of active logical links
 * behaves when driven by script, by device events and by the configuration dialog. Each test
 * builds its own host in a using block, selects links with SelectLinks and reaches their service
 * collections through Services. DeviceChoices reads back what the device holds, so the script-side
 * selection can be compared with the device's read, env read, fault clear single and fault clear
 * all choices. Later tests cover object identity across a link update, display-name switching and
 * the CAN and K-Line channel shown while connected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Xunit;
using torneTec.Common.InterfaceDefinitions.Diagnostics;
using torneTec.PlatformManagement.Automation;
using torneTec.PlatformObjects;
using KLine = torneTec.PlatformObjects.KLine;
using torneTec.PlatformObjects.PropertyPages;

namespace DiagDeviceExtension.Tests
{
    public class ServiceTests
    {
        /// <summary>
        /// Compared with COMException.ErrorCode; unchecked is needed because the hex value is above
        /// int.MaxValue, so the cast yields the negative int that ErrorCode reports.
        /// </summary>
        private const int InvalidObject = unchecked((int)0x80010108);

        /// <summary>
        /// Loads a database with the vehicle "Van", selects it and the given links by script and writes them.
        /// </summary>
        private static IPmECUDiagnosticsLogicalLinkSelection SelectLinks(TestHost host, params string[] links)
        {
            // Loads the database, selects the vehicle and takes the link selection of the selected
            // vehicle that Select returns.
            IPmECUDiagnosticsLogicalLinkSelection selection = host.LoadDatabase("Van").VehicleSelection.Vehicles.Item("Van").Select().LogicalLinkSelection;
            foreach (string link in links)
            {
                // Only marks each link; the marks take effect at Update below.
                selection.LogicalLinks.Item(link).Select();
            }
            // Callers then look links up through ActiveLogicalLinks, so they pass Services the
            // same names they passed here.
            selection.Update();
            return selection;
        }

        /// <summary>
        /// The link must already be active, meaning selected and updated through SelectLinks;
        /// lookup is by short name on the active links.
        /// </summary>
        private static IPmECUDiagnosticsFaultreadServices Services(IPmECUDiagnosticsLogicalLinkSelection selection, string link)
        {
            return selection.ActiveLogicalLinks.Item(link).FaultreadServiceConfiguration.FaultreadServices;
        }

        /// <summary>
        /// What the device has selected for a runtime link: its default read service and that service's
        /// env read, fault clear single and fault clear all service (each exactly one selected).
        /// </summary>
        private static string[] DeviceChoices(TestHost host, string link)
        {
            // Single throws unless exactly one runtime link has that short name, so a missing or
            // repeated link fails here rather than at a later comparison.
            IDSParameterizedServices services = host.Device.LogicalLinks.Cast<IDSLogicalLink>().Single(l => l.ShortName == link).ParameterizedServices;
            // The default read service is the one whose unique name equals the collection's
            // DefaultItem.
            IDSParameterizedService service = services.Cast<IDSParameterizedService>().Single(s => s.ParameterizedServiceUniqueName == services.DefaultItem);
            // Order is fixed as read, env read, clear single, clear all, and the tests compare
            // whole arrays in that order; Single fails if no entry or several entries have a
            // positive Selected flag.
            return new[]
            {
                service.ParameterizedServiceUniqueName,
                service.ParameterizedEnvreads.Cast<IDSParameterizedEnvread>().Single(s => s.Selected > 0).UniqueName,
                service.ParameterizedFaultclearSingles.Cast<IDSParameterizedFaultclearSingle>().Single(s => s.Selected > 0).UniqueName,
                service.ParameterizedFaultclearAlls.Cast<IDSParameterizedFaultclearAll>().Single(s => s.Selected > 0).UniqueName,
            };
        }

        /// <summary>
        /// Checks the initial default selection, then shows that selecting services from script
        /// changes the device's choices at once.
        /// </summary>
        [Fact]
        public void ScriptChoosesReadEnvReadAndClearServicesOnTheDevice()
        {
            using (TestHost host = new TestHost())
            {
                IPmECUDiagnosticsFaultreadServices services = Services(SelectLinks(host, "Van_Engine"), "Van_Engine");
                List<string> names = new List<string>();
                // Enumeration gives the services in collection order, which the next assertion
                // relies on.
                foreach (IPmECUDiagnosticsFaultreadService s in services)
                {
                    names.Add(s.UniqueName);
                }
                Assert.Equal(new[] { "Van_Engine.ReadDTC", "Van_Engine.ReadDTCHistory" }, names);
                // With no script selection yet, the first read service is the selected one.
                Assert.True(services.Item(0).IsSelected);
                Assert.Equal(new[] { "Van_Engine.ReadDTC", "Van_Engine.ReadSnapshot", "Van_Engine.ClearDTC", "Van_Engine.ClearAll" }, DeviceChoices(host, "Van_Engine"));

                // Looked up by unique name; the same service is Item(1) by index.
                IPmECUDiagnosticsFaultreadService history = services.Item("Van_Engine.ReadDTCHistory");
                history.Select();
                history.EnvreadServices.Item("Van_Engine.ReadExtended").Select();
                // Picks by index: the second fault clear single, which the assertions below show
                // is ClearDTCGroup.
                history.FaultclearSingleServices.Item(1).Select();
                history.FaultclearAllServices.Item("Van_Engine.ClearAllPermanent").Select();

                // No Update call sits between the Select calls and this check, so each Select
                // reaches the device immediately.
                Assert.Equal(new[] { "Van_Engine.ReadDTCHistory", "Van_Engine.ReadExtended", "Van_Engine.ClearDTCGroup", "Van_Engine.ClearAllPermanent" }, DeviceChoices(host, "Van_Engine"));
                // One selected element in each collection: the others are deselected.
                Assert.Equal(new[] { false, true }, new[] { services.Item(0).IsSelected, history.IsSelected });
                // GetSelectedEnvread returns the single selected entry, the one chosen by name
                // above.
                Assert.Equal("Van_Engine.ReadExtended", history.EnvreadServices.GetSelectedEnvread().UniqueName);
                Assert.False(history.EnvreadServices.Item(0).IsSelected);
                Assert.Equal("Van_Engine.ClearDTCGroup", history.FaultclearSingleServices.GetSelectedFaultclearSingle().UniqueName);
                Assert.False(history.FaultclearSingleServices.Item(0).IsSelected);
                Assert.Equal("Van_Engine.ClearAllPermanent", history.FaultclearAllServices.GetSelectedFaultclearAll().UniqueName);
                Assert.False(history.FaultclearAllServices.Item(0).IsSelected);
            }
        }

        /// <summary>
        /// Shows the two ways collections find services and what an unknown name or index does.
        /// </summary>
        [Fact]
        public void CollectionsFindServicesByUniqueNameAndByIndex()
        {
            using (TestHost host = new TestHost())
            {
                IPmECUDiagnosticsFaultreadServices services = Services(SelectLinks(host, "Van_Engine"), "Van_Engine");
                // Item also takes a double; 1.0 finds the second service, just as index 1 would.
                IPmECUDiagnosticsFaultreadService history = services.Item(1.0);
                Assert.Equal("Van_Engine.ReadDTCHistory", history.UniqueName);
                Assert.True(services.Contains(history));
                Assert.True(services.Contains("Van_Engine.ReadDTC"));
                // A name must carry the link prefix; the bare short name is not found.
                Assert.False(services.Contains("ReadDTC"));
                // For an unknown name, Contains returns false while Item throws
                // ArgumentOutOfRangeException.
                Assert.Throws<ArgumentOutOfRangeException>(() => services.Item("ReadDTC"));
                // Two services allow indices 0 and 1, so 2 is out of range.
                Assert.Throws<ArgumentOutOfRangeException>(() => services.Item(2));

                IPmECUDiagnosticsEnvreads envreads = history.EnvreadServices;
                Assert.Equal(2, envreads.Count);
                // Assert.Same shows that index lookup and name lookup return the same object
                // instance.
                Assert.Same(envreads.Item(1), envreads.Item("Van_Engine.ReadExtended"));
                Assert.True(envreads.Contains(envreads.Item(0)));
                Assert.Throws<ArgumentOutOfRangeException>(() => envreads.Item("ReadExtended"));

                IPmECUDiagnosticsFaultclearSingles singles = history.FaultclearSingleServices;
                Assert.Same(singles.Item(0), singles.Item("Van_Engine.ClearDTC"));
                Assert.True(singles.Contains("Van_Engine.ClearDTCGroup"));
                // A fault clear all name is not in the fault clear singles, so each collection
                // holds only its own kind.
                Assert.False(singles.Contains("Van_Engine.ClearAll"));

                IPmECUDiagnosticsFaultclearAlls alls = history.FaultclearAllServices;
                Assert.Same(alls.Item(1), alls.Item("Van_Engine.ClearAllPermanent"));
                Assert.True(alls.Contains(alls.Item(1)));
                // A negative index throws like one past the end.
                Assert.Throws<ArgumentOutOfRangeException>(() => alls.Item(-1));
            }
        }

        /// <summary>
        /// Holds references from before a link update to show which objects survive it and which
        /// stop working.
        /// </summary>
        [Fact]
        public void NewServicesOfChangedLinksKeepTheObjectsOfServicesThatStayAndInvalidateTheOthers()
        {
            using (TestHost host = new TestHost())
            {
                // Engine and body both become active links here.
                IPmECUDiagnosticsLogicalLinkSelection selection = SelectLinks(host, "Van_Engine", "Van_Body");
                IPmECUDiagnosticsFaultreadService body = Services(selection, "Van_Body").Item("Van_Body.ReadDTCHistory");
                body.Select();
                IPmECUDiagnosticsEnvread extended = body.EnvreadServices.Item("Van_Body.ReadExtended");
                extended.Select();
                IPmECUDiagnosticsFaultreadService engine = Services(selection, "Van_Engine").Item(0);
                // Taken before the update so its invalidation can be checked afterwards.
                IPmECUDiagnosticsFaultclearSingles engineClears = engine.FaultclearSingleServices;

                // Selecting the gearbox deselects the engine, its sibling in the group.
                selection.LogicalLinks.Item("Van_Gearbox").Select();
                // This second Update drops the engine, adds the gearbox and keeps the body.
                selection.Update();

                // Assert.Same proves the body service object survived the update, together with
                // its selection state below.
                Assert.Same(body, Services(selection, "Van_Body").Item("Van_Body.ReadDTCHistory"));
                Assert.True(body.IsSelected);
                Assert.True(extended.IsSelected);
                Assert.True(body.EnvreadServices.Contains(extended));
                Assert.Equal("Van_Gearbox.ReadDTC", Services(selection, "Van_Gearbox").Item(0).UniqueName);
                // Objects of the dropped engine link throw a COMException with the InvalidObject
                // code on member access; the child collection engineClears behaves the same.
                Assert.Equal(InvalidObject, Assert.Throws<COMException>(() => engine.UniqueName).ErrorCode);
                Assert.Equal(InvalidObject, Assert.Throws<COMException>(() => engineClears.Count).ErrorCode);
            }
        }

        /// <summary>
        /// Drives the dialog the device opens and checks that the choices confirmed there reach the
        /// device.
        /// </summary>
        [Fact]
        public void DeviceAsksToConfigureAReadServiceAndTheDialogChoicesReachTheDevice()
        {
            // The timer polls every 50 ms for the dialog; the assertions after the raise call
            // depend on the dialog having been handled and closed before that call returns.
            using (TestHost host = new TestHost())
            using (Timer timer = new Timer { Interval = 50 })
            {
                SelectLinks(host, "Van_Engine");
                string shown = null;
                Exception failure = null;
                timer.Tick += (sender, e) =>
                {
                    // Ticks that come before the dialog is open return early and keep polling.
                    Form form = Application.OpenForms.OfType<FaultreadServiceConfigurationDialog>().FirstOrDefault();
                    if (form == null)
                    {
                        return;
                    }
                    // Stopped first so no later tick handles this form again.
                    timer.Stop();
                    try
                    {
                        // Records the link text box and the read service preselected for the
                        // raised service; SelectedItem is the service object, so its UniqueName is
                        // read directly.
                        shown = form.Controls["logicalLinkTextBox"].Text + " " + ((PmECUDiagnosticsFaultreadService)((ComboBox)form.Controls["readServiceComboBox"]).SelectedItem).UniqueName;
                        ((ComboBox)form.Controls["envreadComboBox"]).SelectedIndex = 1;
                        ((ComboBox)form.Controls["faultclearSingleComboBox"]).SelectedIndex = 1;
                        ((ComboBox)form.Controls["faultclearAllComboBox"]).SelectedIndex = 1;
                        ((Button)form.Controls["helpButton"]).PerformClick();
                        ((Button)form.Controls["okButton"]).PerformClick();
                    }
                    catch (Exception ex)
                    {
                        // Kept for the test thread to check after the raise call, rather than
                        // thrown from the tick handler.
                        failure = ex;
                    }
                    finally
                    {
                        // Always closing the form lets the raise call return even when a step
                        // above failed.
                        form.Close();
                    }
                };
                timer.Start();
                // Names the service and the link whose configuration the dialog must show.
                host.Device.RaiseConfigureReadService("Van_Engine.ReadDTCHistory", "Van_Engine");

                Assert.Null(failure);
                // The text box shows the link, and the combo box preselects the service named in
                // the raise call.
                Assert.Equal("Van_Engine Van_Engine.ReadDTCHistory", shown);
                // The help click reports the logical link selection dialog's help ID to the
                // device.
                Assert.Equal(DiagDeviceExtensionConstants.HelpIDLogicalLinkSelectionDialog, host.Device.LastHelpId);
                // Index 1 in each combo box gives the same four choices the first test makes by
                // script, and OK wrote them to the device.
                Assert.Equal(new[] { "Van_Engine.ReadDTCHistory", "Van_Engine.ReadExtended", "Van_Engine.ClearDTCGroup", "Van_Engine.ClearAllPermanent" }, DeviceChoices(host, "Van_Engine"));
            }
        }

        [Fact]
        public void DisplayDefaultsChangedSwitchesTheNamesOfVehiclesLinksAndActiveLinks()
        {
            using (TestHost host = new TestHost())
            {
                IPmECUDiagnosticsLogicalLinkSelection selection = SelectLinks(host, "Van_Engine");
                PmECUDiagnosticsVehicle vehicle = (PmECUDiagnosticsVehicle)host.Database.VehicleSelection.Vehicles.Item("Van");
                IPmECUDiagnosticsLogicalLink link = selection.LogicalLinks.Item("Van_Body");
                PmECUDiagnosticsActiveLogicalLink active = (PmECUDiagnosticsActiveLogicalLink)selection.ActiveLogicalLinks.Item("Van_Engine");
                Assert.Equal(new[] { "Van", "Van_Body", "Van_Engine" }, new[] { vehicle.DisplayName, link.DisplayName, active.DisplayName });

                // Each raise toggles all three names between the short and long form, so a second
                // raise restores the short names.
                host.Device.RaiseDisplayDefaultsChanged();
                Assert.Equal(new[] { "Van long", "Van_Body long", "Van_Engine long" }, new[] { vehicle.DisplayName, link.DisplayName, active.DisplayName });

                host.Device.RaiseDisplayDefaultsChanged();
                Assert.Equal(new[] { "Van", "Van_Body", "Van_Engine" }, new[] { vehicle.DisplayName, link.DisplayName, active.DisplayName });
            }
        }

        [Fact]
        public void OnConnectTheCanAndKLineSelectionsShowTheInterfacesTheDeviceConnectedAndOnDisconnectTheConfiguredOnes()
        {
            using (TestHost host = new TestHost())
            {
                IPmECUDiagnosticsLogicalLinkSelection selection = SelectLinks(host, "Van_Engine", "Van_Body");
                IPmECUDiagnosticsLogicalLink engine = selection.LogicalLinks.Item("Van_Engine");
                IPmECUDiagnosticsLogicalLink body = selection.LogicalLinks.Item("Van_Body");
                // One string shows the engine's CAN channel and whether the body's K-Line channel
                // is assigned automatically.
                Func<string> shown = () => engine.CANInterfaceSelection.SelectedChannel + " | " + ((KLine.PmKLineInterfaceSelection)body.KLineInterfaceSelection).SelectedChannel.AutomaticAssignment;
                // Before connecting, both links use automatic assignment.
                Assert.Equal("Automatic | True", shown());

                // The device assigns channel 1 of its first CAN interface to the engine; the body shows the port it reports.
                host.Script.Connect();
                // After Connect the engine shows a concrete CAN channel, and the body's K-Line
                // channel is no longer assigned automatically.
                Assert.Equal("torneTec DCI-CAN2 CAN1 (S/N: 100900471) | False", shown());
                // Connection info is valid while connected and becomes invalid again after
                // Disconnect.
                Assert.True(((PmECUDiagnosticsLogicalLink)body).ConnectionInfo.Valid);

                host.Script.Disconnect();
                Assert.Equal("Automatic | True", shown());
                Assert.False(((PmECUDiagnosticsLogicalLink)engine).ConnectionInfo.Valid);
            }
        }
    }
}
