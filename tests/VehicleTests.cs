/*
 * Tests that drive vehicle selection through four routes (the selection wizard, the property-grid
 * editor, a vehicle's tick row in the grid, and the script interfaces) and check each against the
 * vehicle the device itself reports. Every test creates a TestHost in a using block and loads a
 * database holding the vehicles "Roadster" and "Van". It then acts through one route and reads the
 * device back through DeviceSelectedVehicle. Wizard pages are searched through their control trees
 * with Find and CollectNodes. host.Shown holds the texts shown to the user, and host.Answer sets
 * the reply to questions.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Xunit;
using torneTec.Common.MessageHandler;
using torneTec.Common.Types.DataGridTreeView;
using torneTec.Common.Types.Wizard;
using torneTec.PlatformManagement.Automation;
using torneTec.Visualization.PropertyGrid;

namespace DiagDeviceExtension.Tests
{
    public class VehicleTests
    {
        /// <summary>
        /// Runs once finishing right after the vehicle grid page, and once going on to the link
        /// page to tick a link before finishing.
        /// </summary>
        [Theory]
        [InlineData(2)]
        [InlineData(3)]
        public void WizardSelectsTheVehiclePickedOnItsPageAndShowsItsLinks(int finishPage)
        {
            using (TestHost host = new TestHost())
            {
                // Roadster is preselected so the grid should open with its row ticked, which the
                // marked array checks.
                host.LoadDatabase("Roadster", "Van").VehicleSelection.Vehicles.Item("Roadster").Select();
                string[] listed = null;
                string[] marked = null;
                List<DataGridTreeViewNode> shownLinks = new List<DataGridTreeViewNode>();
                host.RunWizard(d =>
                {
                    d.Next();
                    DataGridViewRowCollection rows = Find<DataGridView>(d.CurrentPage).Rows;
                    // Column 0 holds the tick box and column 1 the short name, so listed gives the
                    // names in database order.
                    listed = rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells[1].Value).ToArray();
                    marked = rows.Cast<DataGridViewRow>().Where(r => true.Equals(r.Cells[0].Value)).Select(r => (string)r.Cells[1].Value).ToArray();
                    // Ticking row 1 (Van) while Roadster is preselected is the change under test.
                    rows[1].Cells[0].Value = true;
                    if (finishPage == 3)
                    {
                        Assert.True(d.Next());
                        // The link tree is nested, so it is flattened into shownLinks before
                        // searching by Tag.
                        CollectNodes(Find<DataGridTreeView>(d.CurrentPage).Nodes, shownLinks);
                        shownLinks.First(n => "Van_Engine".Equals(n.Tag)).Checked = true;
                    }
                    Assert.True(d.Finish());
                });

                // No message may be shown on either path.
                Assert.Empty(host.Shown);
                Assert.Equal(new[] { "Roadster", "Van" }, listed);
                Assert.Equal(new[] { "Roadster" }, marked);
                Assert.Equal("Van", DeviceSelectedVehicle(host));
                Assert.Equal("Van", host.Database.VehicleSelection.SelectedVehicle.ShortName);
                if (finishPage == 3)
                {
                    // Every link node belongs to Van, so the link page followed the vehicle ticked
                    // on the previous page rather than the preselected Roadster.
                    Assert.All(shownLinks, n => Assert.StartsWith("Van_", (string)n.Tag));
                }
            }
        }

        [Fact]
        public void GridEditorSelectsTheVehiclePickedOnItsPageAndTheNameRowsFollow()
        {
            using (TestHost host = new TestHost())
            {
                host.LoadDatabase("Roadster", "Van");
                HostPropertyGrid grid = new HostPropertyGrid();
                // Reaches the VehicleSelection4GUI object through its grid row, as a property grid
                // would.
                object selection = grid.GetRows(host.Platform)["VehicleSelection4GUI"].GetValue(host.Platform);
                PropertyDescriptorCollection rows = grid.GetRows(selection);
                bool finishWithoutChoice = true;
                // The hook runs instead of the modal dialog, so the test can act on it. Finish is
                // first tried before any row is ticked, and that result is kept in
                // finishWithoutChoice.
                WizardDialog.ShowWizardHook = d =>
                {
                    finishWithoutChoice = d.Finish();
                    Find<DataGridView>(d.CurrentPage).Rows[1].Cells[0].Value = true;
                    Assert.True(d.Finish());
                };
                UITypeEditor editor = (UITypeEditor)rows["VehicleSelectionPropertyPage"].GetEditor(typeof(UITypeEditor));
                // The editor is called with no context or service provider; the wizard hook above
                // does the work.
                editor.EditValue(null, null, selection);

                Assert.False(finishWithoutChoice);
                Assert.Equal("Van", DeviceSelectedVehicle(host));
                // The name rows are read from the same selection object after the edit, so they
                // must reflect Van without being fetched again.
                Assert.Equal("Van", rows["SelectedVehicleName4GUI"].GetValue(selection));
                Assert.Equal("Van long", rows["SelectedVehicleLongName4GUI"].GetValue(selection));
            }
        }

        [Fact]
        public void TickingAVehicleRowAsksTheVariableDescriptionQuestionAndSelectsIt()
        {
            using (TestHost host = new TestHost())
            {
                IPmECUDiagnosticsLogicalLinkSelection links = host.LoadDatabase("Roadster", "Van").VehicleSelection.Vehicles.Item("Van").Select().LogicalLinkSelection;
                links.LogicalLinks.Item("Van_Engine").Select();
                // With Van selected, a link chosen and variable descriptions enabled, changing the
                // vehicle must ask a question first.
                links.CreateVariableDescriptionForSelectedLogicalLinks = true;
                links.Update();
                HostPropertyGrid grid = new HostPropertyGrid();
                object selection = grid.GetRows(host.Platform)["VehicleSelection4GUI"].GetValue(host.Platform);
                PropertyDescriptorCollection rows = grid.GetRows(selection);
                object vehicles = rows["Vehicles"].GetValue(selection);
                object roadster = grid.GetRows(vehicles)[0].GetValue(vehicles);
                object van = grid.GetRows(vehicles)[1].GetValue(vehicles);
                PropertyDescriptor tick = grid.GetRows(roadster)["IsSelected4GUI"];
                // The first tick is answered with Cancel, so Van must stay selected on the device.
                host.Answer = DialogResultCode.Cancel;
                // The tick of the selected vehicle is read-only, while an unselected vehicle can
                // be ticked.
                Assert.True(grid.GetRows(van)["IsSelected4GUI"].IsReadOnly);
                Assert.False(tick.IsReadOnly);
                tick.SetValue(roadster, true);
                Assert.Equal("Van", DeviceSelectedVehicle(host));
                host.Answer = DialogResultCode.OK;
                tick.SetValue(roadster, true);

                // One question per attempt gives two shown texts, and the first is about the
                // variable description.
                Assert.Equal(2, host.Shown.Count);
                Assert.Contains("variable description", host.Shown[0]);
                Assert.Equal("Roadster", DeviceSelectedVehicle(host));
                Assert.Equal(true, tick.GetValue(roadster));
                Assert.Equal("Roadster long", rows["SelectedVehicleLongName4GUI"].GetValue(selection));
            }
        }

        [Fact]
        public void ScriptsListSelectAndLookUpVehicles()
        {
            using (TestHost host = new TestHost())
            {
                IPmECUDiagnosticsVehicleSelection selection = host.LoadDatabase("Roadster", "Van").VehicleSelection;
                IPmECUDiagnosticsVehicles vehicles = selection.Vehicles;
                Assert.Null(selection.SelectedVehicle);
                Assert.Equal(2, vehicles.Count);
                List<string> names = new List<string>();
                // Enumerates through the non-generic IEnumerator and reads ShortName from each
                // element.
                for (System.Collections.IEnumerator e = vehicles.GetEnumerator(); e.MoveNext();)
                {
                    names.Add(((IPmECUDiagnosticsVehicle)e.Current).ShortName);
                }
                Assert.Equal(new[] { "Roadster", "Van" }, names);
                Assert.True(vehicles.Contains("Van"));
                Assert.False(vehicles.Contains("Coupe"));
                // An unknown name makes Contains return false, but makes Item throw
                // ArgumentException.
                Assert.Throws<ArgumentException>(() => vehicles.Item("Coupe"));

                // Item also takes an index, and index 1 is Van in database order.
                IPmECUDiagnosticsVehicle van = vehicles.Item(1);
                IPmECUDiagnosticsSelectedVehicle selected = van.Select();
                Assert.True(van.IsSelected);
                Assert.Equal("Van desc", selected.Description);
                Assert.Equal("Van long", selection.SelectedVehicle.LongName);
                Assert.Equal("Van", DeviceSelectedVehicle(host));

                // After a change of vehicle the same link selection lists the new vehicle's links.
                IPmECUDiagnosticsLogicalLinks links = selected.LogicalLinkSelection.LogicalLinks;
                Assert.Equal("Roadster", vehicles.Item("Roadster").Select().ShortName);
                Assert.False(van.IsSelected);
                // links was taken before the switch, so this shows the same collection now lists
                // Roadster's links.
                Assert.Equal("Roadster_Engine", links.Item("Roadster_Engine").ShortName);
                Assert.False(links.Contains("Van_Engine"));
            }
        }

        [Fact]
        public void DeviceErrorWhileSelectingReachesScriptGridAndWizard()
        {
            using (TestHost host = new TestHost())
            {
                IPmECUDiagnosticsVehicleSelection selection = host.LoadDatabase("Roadster", "Van").VehicleSelection;
                IPmECUDiagnosticsVehicle van = selection.Vehicles.Item("Van");
                van.Select();
                // Another client empties the device's database behind the plug-in.
                Action emptyDeviceDatabase = () => host.Device.SetOdxDatabaseInfo(host.Device.Name, string.Empty, 1, 0, IntPtr.Zero);
                bool switched = true;
                host.RunWizard(d =>
                {
                    d.Next();
                    // Emptied after the grid page is shown, so the failure happens on Next, when
                    // Roadster is applied. Next then returns false and the device keeps Van.
                    emptyDeviceDatabase();
                    Find<DataGridView>(d.CurrentPage).Rows[0].Cells[0].Value = true;
                    switched = d.Next();
                });
                Assert.False(switched);
                Assert.Equal("Van", DeviceSelectedVehicle(host));

                // The already selected vehicle is not selected on the device again.
                emptyDeviceDatabase();
                // Reselecting the current vehicle returns at once, so the emptied database does
                // not make it fail.
                Assert.Equal("Van", van.Select().ShortName);
                // Selecting another vehicle reaches the device and fails with a COMException
                // carrying the device's text. After that, the plug-in reports no selected vehicle.
                COMException error = Assert.Throws<COMException>(() => selection.Vehicles.Item("Roadster").Select());
                Assert.Contains("The vehicle Roadster is not in the ODX database.", error.Message);
                Assert.Null(selection.SelectedVehicle);

                HostPropertyGrid grid = new HostPropertyGrid();
                object gridSelection = grid.GetRows(host.Platform)["VehicleSelection4GUI"].GetValue(host.Platform);
                object vehicles = grid.GetRows(gridSelection)["Vehicles"].GetValue(gridSelection);
                object roadster = grid.GetRows(vehicles)[0].GetValue(vehicles);
                grid.GetRows(roadster)["IsSelected4GUI"].SetValue(roadster, true);

                // The script call threw instead of showing the error, so the two shown errors come
                // from the wizard and from the grid tick.
                Assert.Equal(2, host.Shown.Count(t => t.Contains("The vehicle Roadster is not in the ODX database.")));
            }
        }

        /// <summary>
        /// Asks the device directly, so the result does not depend on the plug-in's own selection
        /// state.
        /// </summary>
        private static string DeviceSelectedVehicle(TestHost host)
        {
            string name;
            host.Device.GetSelectedVehicle(out name);
            return name;
        }

        /// <summary>
        /// Depth-first search: it returns the control itself if it has type T, otherwise the first
        /// match among the children in order, or null if none matches.
        /// </summary>
        private static T Find<T>(Control control) where T : Control
        {
            if (control is T)
            {
                return (T)control;
            }
            return control.Controls.Cast<Control>().Select(Find<T>).FirstOrDefault(c => c != null);
        }

        /// <summary>
        /// Pre-order walk: each node is appended before its children, so all nodes of the tree end
        /// up in one list.
        /// </summary>
        private static void CollectNodes(DataGridTreeViewNodeCollection nodes, List<DataGridTreeViewNode> all)
        {
            foreach (DataGridTreeViewNode node in nodes)
            {
                all.Add(node);
                CollectNodes(node.Nodes, all);
            }
        }
    }
}
