/*
 * Tests for the diagnostics platform extension. Each test uses a TestHost that owns a stub device,
 * its database, the settings file and the list of messages shown to the user. The tests run the
 * configuration wizard through its pages, then check what the stub device committed, read back
 * through CommittedVehicle and its logical links. Errors can reach the user through host.Shown or
 * reach a script as exceptions, and the tests check which route each case takes. They also check
 * that page preferences survive a restart through the settings file, that disposing the platform
 * invalidates every object a script holds, and that texts come from the extension's resources.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Xunit;
using torneTec.Common.CmnDSBasicDialogsWrapper;
using torneTec.Common.InterfaceDefinitions.DeviceInterfacesLib;
using torneTec.Common.InterfaceDefinitions.Diagnostics;
using torneTec.Common.Types.DataGridTreeView;
using torneTec.Common.Types.Wizard;
using torneTec.Common.Wizard;
using torneTec.DiagDevice.Stub;
using torneTec.DiagDeviceExample;
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.PlatformManagement.Automation;
using torneTec.PlatformObjects;
using torneTec.PlatformObjects.Controls;
using torneTec.PlatformObjects.PropertyPages;
using torneTec.Visualization.PropertyGrid;

namespace DiagDeviceExtension.Tests
{
    public class PlatformTests
    {
        /// <summary>
        /// The error code that every script-held object must carry once its platform is disposed.
        /// The disposal test compares each exception's ErrorCode against it.
        /// </summary>
        private const int InvalidObject = unchecked((int)0x80010108);

        /// <summary>
        /// Roadster with its engine link committed on the device, Van also in the database.
        /// </summary>
        private static void Configure(TestHost host)
        {
            // Loading two vehicles and then selecting Roadster yields the link selection for
            // Roadster, so only Roadster's links can be chosen here.
            IPmECUDiagnosticsLogicalLinkSelection links = host.LoadDatabase("Roadster", "Van").VehicleSelection.Vehicles.Item("Roadster").Select().LogicalLinkSelection;
            // Update is the step that commits the chosen link to the device. It gives the cancel
            // test a committed baseline of Roadster and Roadster_Engine to read back.
            links.LogicalLinks.Item("Roadster_Engine").Select();
            links.Update();
        }

        /// <summary>
        /// On the vehicle page chooses Van, on the link page checks Van_Gearbox, then goes to the last page.
        /// </summary>
        private static void ChooseVanAndGearbox(WizardDialog d)
        {
            // Each Next is asserted because a page that refuses to advance would leave the later
            // lookups on the wrong page. This one moves from the database page (0) to the vehicle
            // page (1).
            Assert.True(d.Next());
            DataGridView vehicles = d.CurrentPage.Controls.OfType<DataGridView>().Single();
            // Column 1 holds the vehicle name and column 0 its check box. Single throws if Van is
            // missing or listed twice.
            vehicles.Rows.Cast<DataGridViewRow>().Single(r => "Van".Equals(r.Cells[1].Value)).Cells[0].Value = true;
            // This moves to the link page (2), where Node can find the tree. The final Next lands
            // on the last page (3).
            Assert.True(d.Next());
            Node(d, "Van_Gearbox").Checked = true;
            Assert.True(d.Next());
        }

        private static DataGridTreeViewNode Node(WizardDialog d, string link)
        {
            DataGridTreeView tree = d.CurrentPage.Controls.OfType<DataGridTreeView>().Single();
            // Every row of the page's only tree is mapped to its node, and the node whose Tag
            // equals the link name is kept. Calling Equals on the name makes a null Tag compare
            // false instead of throwing, and Single throws on zero or several matches.
            return Enumerable.Range(0, tree.Rows.Count).Select(tree.GetNodeForRow).Single(n => link.Equals(n.Tag));
        }

        private static ToolStripMenuItem MenuItem(Control page, string name)
        {
            // Only top-level items and their direct drop-down children are searched, so deeper
            // submenus are not reached. First throws if no item has the name.
            return page.ContextMenuStrip.Items.OfType<ToolStripMenuItem>().SelectMany(i => new[] { i }.Concat(i.DropDownItems.OfType<ToolStripMenuItem>())).First(i => i.Name == name);
        }

        /// <summary>
        /// Drops on the device what no finish committed and returns the committed vehicle.
        /// </summary>
        private static string CommittedVehicle(DiagDeviceStub device)
        {
            // The cancel command id travels in the first ref parameter and changed is false. The
            // remaining two parameters are unused and passed as null.
            object command = DiagDeviceExtensionConstants.ExecuteCommandIDCancel, changed = false, none = null, none2 = null;
            device.ExecuteCommand(DiagDeviceExtensionConstants.ExecuteCommandConfigurationWizardClosed, ref command, ref changed, ref none, ref none2);
            string vehicle;
            // The read happens after the close command, so it reports only what a finish
            // committed.
            device.GetSelectedVehicle(out vehicle);
            return vehicle;
        }

        /// <summary>
        /// Creates the platform on the device as the host does, listed in the given stage (none for null).
        /// </summary>
        private static DiagPlatform CreatePlatform(IDSDevice device, ExperimentPlatformAccessScope? scope)
        {
            HostServiceProvider services = new HostServiceProvider();
            ExperimentPlatformAccess experiment = new ExperimentPlatformAccess();
            // The service is registered under the interface GUID before Create, so the platform
            // can reach it while it is being created.
            services.AddService(typeof(IExperimentPlatformAccess).GUID, experiment);
            DiagPlatform platform = DeviceExtensionBase.Create<DiagPlatform>(device, services);
            if (scope != null)
            {
                // The platform is listed only after creation. With a null scope it stays unlisted,
                // and the wizard test shows that such a platform refuses the wizard and warns.
                experiment.AddPlatform(scope.Value, platform);
            }
            return platform;
        }

        /// <summary>
        /// Pages are 0 database, 1 vehicle, 2 links and 3 advanced. For example, with finishPage 1
        /// the loop runs for page 3 and page 2, so it calls Back twice and Finish runs on the
        /// vehicle page. It must still commit the link chosen on the later page.
        /// </summary>
        [Theory]
        [InlineData(3)]
        [InlineData(2)]
        [InlineData(1)]
        [InlineData(0)]
        public void WizardFinishOnAnyPageWritesVehicleAndLinksAndCommitsThem(int finishPage)
        {
            using (TestHost host = new TestHost())
            {
                Configure(host);
                host.RunWizard(d =>
                {
                    ChooseVanAndGearbox(d);
                    for (int page = 3; page > finishPage; page--)
                    {
                        Assert.True(d.Back());
                    }
                    Assert.True(d.Finish());
                });

                Assert.Empty(host.Shown);
                // Exactly Van_Gearbox must be listed, so the Roadster_Engine link committed by
                // Configure must be replaced, not kept alongside it.
                Assert.Equal(new[] { "Van_Gearbox" }, host.Device.LogicalLinks.Cast<IDSLogicalLink>().Select(l => l.ShortName).ToArray());
                Assert.Equal("Van", CommittedVehicle(host.Device));
            }
        }

        [Fact]
        public void WizardFinishOnTheDatabasePageWritesTheImportedFileAndSelectsItsOnlyVehicle()
        {
            using (TestHost host = new TestHost())
            {
                // There is no Configure here, so the database starts empty and this file with its
                // single vehicle Van is the only content.
                string odx = host.WriteOdx("van.odx", "Van");
                host.RunWizard(d =>
                {
                    // The hook is set inside the callback, before the click, so the add-files item
                    // receives this path instead of opening a file dialog.
                    DSCFileDialogWrapper.SelectFilesHook = () => new[] { odx };
                    MenuItem(d.CurrentPage, "stripMenuAddFiles").PerformClick();
                    // Finish is called on the database page without any vehicle being chosen. Van
                    // is still expected to be committed because it is the file's only vehicle.
                    Assert.True(d.Finish());
                });

                Assert.Empty(host.Shown);
                Assert.Equal("Van", CommittedVehicle(host.Device));
                string name;
                int files;
                IntPtr block;
                // The device returns a native block that the caller frees with FreeCoTaskMem. Only
                // the file count is checked.
                host.Device.GetOdxDatabaseInfo(host.Device.Name, out name, out files, out block);
                Marshal.FreeCoTaskMem(block);
                Assert.Equal(1, files);
            }
        }

        [Fact]
        public void WizardCancelSendsCancelAndReadsTheConfigurationBack()
        {
            using (TestHost host = new TestHost())
            {
                Configure(host);
                host.RunWizard(d =>
                {
                    ChooseVanAndGearbox(d);
                    // Van and Van_Gearbox were chosen but not finished, so after cancelling
                    // everything below must match the Roadster baseline from Configure.
                    Assert.True(d.Cancel());
                });

                // The host database is read back from the device, so its selection reflects the
                // device and not the wizard's unfinished choices.
                IPmECUDiagnosticsSelectedVehicle selected = host.Database.VehicleSelection.SelectedVehicle;
                Assert.Equal("Roadster", selected.ShortName);
                Assert.Equal(1, selected.LogicalLinkSelection.ActiveLogicalLinks.Count);
                Assert.Equal("Roadster_Engine", selected.LogicalLinkSelection.ActiveLogicalLinks.Item(0).ShortName);
                Assert.Equal("Roadster", CommittedVehicle(host.Device));
                // Cancelling must leave the platform able to be configured again.
                Assert.True(host.Platform.DeviceConfigurationPossible);
                Assert.Empty(host.Shown);
            }
        }

        [Fact]
        public void WizardOfPlatformOutsideTheExperimentProjectGlobalOrConnectedWarnsAndHasNoPages()
        {
            using (TestHost host = new TestHost())
            {
                // Each call builds a fresh platform on a stub named Bench, optionally connects it,
                // and disposes it after asking for setup pages. This way each case stands alone.
                Func<ExperimentPlatformAccessScope?, bool, object[]> pages = (scope, connect) =>
                {
                    using (DiagPlatform platform = CreatePlatform(new DiagDeviceStub("Bench"), scope))
                    {
                        if (connect)
                        {
                            platform.Connect();
                        }
                        return platform.ProvideWizardPages(WizardPurpose.PlatformSetup, 0);
                    }
                };

                // The three refused cases are: not listed, listed in the project stage, and
                // connected in the experimental stage. Each returns null and adds one message, in
                // the order checked below.
                Assert.Null(pages(null, false));
                Assert.Null(pages(ExperimentPlatformAccessScope.ProjectStage, false));
                Assert.Null(pages(ExperimentPlatformAccessScope.ExperimentalStage, true));
                Assert.Equal(
                    new[]
                    {
                        DiagDeviceExtensionResources.ERROR_STRING_CONFIUGRE_DEVICE_NOT_FROM_PROJEXP_WIZARD,
                        DiagDeviceExtensionResources.ERROR_MESSAGE_CONFIGURE_PROJECT_GLOBAL_DIAG_DEVICE,
                        "The diagnostics device Bench is connected.",
                    },
                    host.Shown);
                // Only an unconnected platform in the experimental stage gets pages, five of them.
                Assert.Equal(5, pages(ExperimentPlatformAccessScope.ExperimentalStage, false).Length);
            }
        }

        /// <summary>
        /// A device that fails writing the database with a plain COM error (no message stack).
        /// </summary>
        private class BusyDevice : DiagDeviceStub, IDSCDiagMngDeviceAccess_REDEF
        {
            /// <summary>
            /// Because the class lists the interface again, calls made through that interface reach
            /// this hiding method and not the stub's. The COMException carries a bare HRESULT with
            /// no message stack.
            /// </summary>
            public new void SetOdxDatabaseInfo(string bstrDeviceName, string bstrOdxDatabaseName, int lDirtyFlag, int lNumberOfFiles, IntPtr ptOdxDatabaseFiles)
            {
                throw new COMException("The device is busy.", unchecked((int)0x8000FFFF));
            }
        }

        [Fact]
        public void UnreadableOdxFileUpdatedFromTheGridShowsTheDevicesMessage()
        {
            using (TestHost host = new TestHost())
            {
                string bad = Path.Combine(host.Folder, "bad.odx");
                // The file exists but holds no ODX content, so loading it fails on the stub's side
                // with a message.
                File.WriteAllText(bad, "no ODX");
                host.Database.DatabaseFiles.Add(bad);

                HostPropertyGrid grid = new HostPropertyGrid();
                object db = grid.GetRows(host.Platform)["ActiveDiagnosticsDatabase4GUI"].GetValue(host.Platform);
                // The update goes through the same property descriptors the host's grid uses.
                // Setting UpdateDatabase4GUI to true starts the update from the GUI route.
                grid.GetRows(db)["UpdateDatabase4GUI"].SetValue(db, true);

                Assert.Single(host.Shown);
                // The user sees the prefix, the file path, then ": " followed by the device's own
                // text. The database is left with no vehicles.
                Assert.StartsWith("Error while loading the ODX database: " + bad + ": ", host.Shown[0]);
                Assert.Equal(0, host.Database.VehicleSelection.Vehicles.Count);
            }
        }

        [Fact]
        public void DeviceErrorsReachTheUserAndTheScriptByTheirRoutes()
        {
            using (TestHost host = new TestHost())
            using (DiagPlatform busy = Program.CreatePlatform(new BusyDevice(), host.Settings))
            {
                string bad = Path.Combine(host.Folder, "bad.odx");
                File.WriteAllText(bad, "no ODX");
                string good = host.WriteOdx("good.odx", "Van");
                // The cast gives the script's view of the platform's database, which is used for
                // the script route below.
                IPmECUDiagnosticsDatabase busyDb = ((IPmECUDiagnosticsPlatform)busy).ActiveDiagnosticsDatabase;

                // GUI, no message stack: the function that failed.
                busyDb.DatabaseFiles.Add(good);
                // Through the GUI, a failure without a message stack is reported to the user as
                // the name of the failed function.
                busy.ActiveDiagnosticsDatabase4GUI.UpdateDatabase4GUI = true;
                Assert.Equal(new[] { "Function SetDatabaseInfo failed." }, host.Shown);

                // Script, no message stack: the device's error itself.
                COMException plain = Assert.Throws<COMException>(() => busyDb.Update());
                Assert.Equal(unchecked((int)0x8000FFFF), plain.ErrorCode);

                // Script, message stack: its message.
                host.Database.DatabaseFiles.Add(bad);
                // The host's stub does have a message stack, so the script sees its message. Shown
                // still holds only the earlier entry, because script errors are not shown to the
                // user.
                COMException stacked = Assert.Throws<COMException>(() => host.Database.Update());
                Assert.StartsWith("Error while loading the ODX database: " + bad, stacked.Message);
                Assert.Single(host.Shown);
            }
        }

        /// <summary>
        /// A device without the full property page interface.
        /// </summary>
        private class PlainDevice : IDSDevice, IDSDiagDeviceDiagnostics, IDSDiagDevicePropertyPage
        {
            /// <summary>
            /// Every member forwards to the wrapped stub. Casts succeed only for the three
            /// interfaces listed on this class, even where the wrapped stub offers more.
            /// </summary>
            private readonly DiagDeviceStub device = new DiagDeviceStub();

            public IDSErrorModule ErrorModule
            {
                get { return this.device.ErrorModule; }
            }

            public object DiagnosticsManagement
            {
                get { return this.device.DiagnosticsManagement; }
            }

            public int ExecuteCommand(int command, ref object param1, ref object param2, ref object param3, ref object param4)
            {
                return this.device.ExecuteCommand(command, ref param1, ref param2, ref param3, ref param4);
            }

            public bool GetDevicePropertyValue(string name, out object value)
            {
                return this.device.GetDevicePropertyValue(name, out value);
            }

            public bool SetDevicePropertyValue(string name, object value)
            {
                return this.device.SetDevicePropertyValue(name, value);
            }

            public void Connect()
            {
                this.device.Connect();
            }

            public void Disconnect()
            {
                this.device.Disconnect();
            }

            public void AdviseDeviceEvents(object sink)
            {
                this.device.AdviseDeviceEvents(sink);
            }

            public void UnadviseDeviceEvents(object sink)
            {
                this.device.UnadviseDeviceEvents(sink);
            }

            public string GetDiagDeviceName()
            {
                return this.device.GetDiagDeviceName();
            }
        }

        [Fact]
        public void MissingPropertyPageInterfaceIsNamedInTheError()
        {
            using (TestHost host = new TestHost())
            using (DiagPlatform platform = CreatePlatform(new PlainDevice(), ExperimentPlatformAccessScope.ExperimentalStage))
            {
                IPmECUDiagnosticsDatabase db = ((IPmECUDiagnosticsPlatform)platform).ActiveDiagnosticsDatabase;
                db.DatabaseFiles.Add(host.WriteOdx("db.odx", "Van"));
                // Update needs the REDEF property page interface that the device lacks. The
                // exception's message ends with a space and that interface's full type name.
                NullReferenceException e = Assert.Throws<NullReferenceException>(() => db.Update());
                Assert.EndsWith(" " + typeof(IDSDiagDevicePropertyPage_REDEF), e.Message);
            }
        }

        [Fact]
        public void ScriptsReachThePlatformRootAndWhatItHandsToTheHost()
        {
            using (TestHost host = new TestHost())
            {
                IPmECUDiagnosticsPlatform script = host.Script;
                Assert.Equal("DiagPlatform", script.Name);
                Assert.Equal("DiagPlatform", script.DisplayName);
                Assert.Equal(PlatformType.DiagnosticsManagement, script.Type);
                // The script root returns the very same objects the GUI properties expose, not
                // copies.
                Assert.Same(host.Platform.ActiveDiagnosticsDatabase4GUI, script.ActiveDiagnosticsDatabase);
                Assert.Same(host.Platform.GeneralSettings, script.GeneralSettings);
                Assert.Same(host.Platform.DiagnosticsSettings, script.DiagnosticsSettings);
                // Measurement cannot start while the device is disconnected.
                Assert.False(script.CanStartMeasurement());

                script.Connect();
                Assert.Equal(ConnectionState.Connected, script.ConnectionState);
                Assert.True(host.Device.Connected);
                // While connected, the database and settings getters refuse with a plain Exception
                // naming the device. Measurement and calibration, however, can run.
                Assert.Equal("The diagnostics device DiagDevice is connected.", Assert.Throws<Exception>(() => script.ActiveDiagnosticsDatabase).Message);
                Assert.Throws<Exception>(() => script.GeneralSettings);
                script.StartMeasurement();
                Assert.Equal(MeasurementState.Running, script.MeasurementState);
                Assert.True(script.CanStopMeasurement());
                script.StopMeasurement();
                Assert.Equal(MeasurementState.Stopped, script.MeasurementState);
                Assert.True(script.CanStartOnlineCalibration());
                script.StartOnlineCalibration();
                Assert.Equal(PlatformCalibrationState.Online, script.CalibrationState);
                Assert.True(script.CanStopOnlineCalibration());
                script.StopOnlineCalibration();
                Assert.Equal(PlatformCalibrationState.Offline, script.CalibrationState);

                // Disconnecting must reach the stub device as well as change the reported state.
                script.Disconnect();
                Assert.Equal(ConnectionState.Disconnected, script.ConnectionState);
                Assert.False(host.Device.Connected);
            }
        }

        [Fact]
        public void PagePreferencesAreThereAgainWhenTheProgramStartsAnew()
        {
            using (TestHost host = new TestHost())
            {
                Configure(host);
                host.RunWizard(d =>
                {
                    // Sorting and show-removed are set on the database page. After two Next calls,
                    // expand-selected is set on the link page.
                    MenuItem(d.CurrentPage, "stripMenuSortByTypeDescending").PerformClick();
                    MenuItem(d.CurrentPage, "stripMenuShowRemoved").PerformClick();
                    Assert.True(d.Next());
                    Assert.True(d.Next());
                    MenuItem(d.CurrentPage, "stripMenuExpandSelected").PerformClick();
                });

                DiagDeviceStub device = new DiagDeviceStub();
                // A new stub and a new settings service reading the same file stand in for a
                // restart. The preferences must therefore be saved by the time RunWizard returns.
                using (DiagPlatform again = Program.CreatePlatform(device, new HostSettingsService(host.Settings.FilePath)))
                {
                    object[] panes = again.ProvideWizardPages(WizardPurpose.PlatformSetup, 0);
                    Control files = (Control)panes[0];
                    Assert.True(MenuItem(files, "stripMenuSortByTypeDescending").Checked);
                    // Choosing descending sort by type must leave sort by name unchecked.
                    Assert.False(MenuItem(files, "stripMenuSortByName").Checked);
                    Assert.True(MenuItem(files, "stripMenuShowRemoved").Checked);
                    // panes[2] is the link page, where expand-selected was set.
                    Assert.True(MenuItem((Control)panes[2], "stripMenuExpandSelected").Checked);
                }
            }
        }

        [Fact]
        public void DisposedPlatformInvalidatesTheObjectsScriptsHold()
        {
            using (TestHost host = new TestHost())
            {
                Configure(host);
                // Objects from every level of the tree are taken before disposal. These include
                // Van from the vehicle list and Roadster_Gearbox from the selected Roadster's
                // links.
                IPmECUDiagnosticsDatabase db = host.Database;
                IPmECUDiagnosticsDatabaseFiles files = db.DatabaseFiles;
                IPmECUDiagnosticsDatabaseFile file = files.Item(0);
                IPmECUDiagnosticsVehicleSelection vehicleSelection = db.VehicleSelection;
                IPmECUDiagnosticsVehicles vehicles = vehicleSelection.Vehicles;
                IPmECUDiagnosticsVehicle vehicle = vehicles.Item("Van");
                IPmECUDiagnosticsSelectedVehicle selected = vehicleSelection.SelectedVehicle;
                IPmECUDiagnosticsLogicalLinkSelection linkSelection = selected.LogicalLinkSelection;
                IPmECUDiagnosticsLogicalLinks links = linkSelection.LogicalLinks;
                IPmECUDiagnosticsLogicalLink link = links.Item("Roadster_Gearbox");
                IPmECUDiagnosticsActiveLogicalLinks activeLinks = linkSelection.ActiveLogicalLinks;
                IPmECUDiagnosticsActiveLogicalLink activeLink = activeLinks.Item(0);
                IPmECUDiagnosticsFaultreadServices services = activeLink.FaultreadServiceConfiguration.FaultreadServices;
                IPmECUDiagnosticsFaultreadService service = services.Item(0);
                IPmECUDiagnosticsEnvreads envreads = service.EnvreadServices;
                IPmECUDiagnosticsFaultclearSingles singles = service.FaultclearSingleServices;
                IPmECUDiagnosticsFaultclearAlls alls = service.FaultclearAllServices;
                IPmDiagnosticsPlatformGeneralSettings generalSettings = host.Script.GeneralSettings;
                IPmECUDiagnosticsDiagnosticsSettings diagnosticsSettings = host.Script.DiagnosticsSettings;

                // The platform is disposed directly while the host is still alive, so the objects
                // obtained above outlive it.
                host.Platform.Dispose();

                // Each use touches a getter, a setter or a method of one held object.
                Action[] uses =
                {
                    () => db.Update(), () => files.Count.ToString(), () => file.Name.ToString(), () => vehicleSelection.SelectedVehicle.ToString(),
                    () => vehicles.Count.ToString(), () => vehicle.Select(), () => selected.ShortName.ToString(), () => linkSelection.Update(),
                    () => links.Count.ToString(), () => link.Select(), () => activeLinks.Count.ToString(), () => activeLink.ShortName.ToString(),
                    () => services.Count.ToString(), () => service.Select(), () => service.IsSelected.ToString(), () => envreads.Item(0).Select(),
                    () => singles.Item(0).Select(), () => alls.Item(0).Select(), () => generalSettings.DisplayStatusInformation.ToString(),
                    () => diagnosticsSettings.CyclicConnectionStateCheck = true,
                };
                for (int i = 0; i < uses.Length; i++)
                {
                    COMException e = Assert.Throws<COMException>(uses[i]);
                    // The index in the failure text identifies which held object failed to report
                    // InvalidObject.
                    Assert.True(InvalidObject == e.ErrorCode, "use " + i + ": " + e.Message);
                    Assert.Equal(torneTec.Common.ManagedResources.Resource.Invalidobject, e.Message);
                }
            }
        }

        [Fact]
        public void PagesAndDialogsShowWithTheirTextsAndTheGridAndMessagesAreLocalized()
        {
            using (TestHost host = new TestHost())
            {
                Configure(host);
                host.RunWizard(d =>
                {
                    // The dialog is shown so that each page's caption appears in the dialog's
                    // Text.
                    d.Show();
                    List<string> captions = new List<string> { d.Text };
                    // Next returns false on the last page, so the list ends up with one caption
                    // per page, four in all.
                    while (d.Next())
                    {
                        captions.Add(d.Text);
                    }
                    Assert.Equal(
                        new[]
                        {
                            DiagDeviceExtensionResources.ODX_DATABASE_CONTROL_TITLE_WIZARD_PAGE, DiagDeviceExtensionResources.VEHICLE_SELECTION_CONTROL_TITLE,
                            DiagDeviceExtensionResources.LOGICAL_LINK_SELECTION_CONTROL_TITLE_WIZARD_PAGE, DiagDeviceExtensionResources.ADVANCED_SETTINGS_PROPERTY_PAGE_TITLE,
                        },
                        captions);
                    // Going back to the link page makes Node find the rows of Roadster's links for
                    // the conflict dialog.
                    Assert.True(d.Back());
                    // The dialogs are built from live platform objects: two Roadster nodes, the
                    // link list and the Roadster_Engine fault read configuration.
                    Form conflict = new InvalidPhysicalConnectionOptionDialog(Node(d, "Roadster_Engine"), Node(d, "Roadster_Body"), host.Platform.LogicalLinkSelection4GUI.LogicalLinks);
                    Form replace = new FileReplaceDialog();
                    Form readService = new FaultreadServiceConfigurationDialog(
                        host.Platform.LogicalLinkSelection4GUI.ActiveLogicalLinks.Item("Roadster_Engine").FaultreadServiceConfiguration, "Roadster_Engine.ReadDTC", "Roadster_Engine");
                    foreach (Form dialog in new[] { conflict, replace, readService })
                    {
                        dialog.Show();
                        Assert.True(dialog.Visible);
                        dialog.Close();
                    }
                    // The titles are checked after the dialogs close, so Text must keep the
                    // localized title.
                    Assert.Equal(DiagDeviceExtensionResources.INVALID_SELECTION_DIALOG_TITLE, conflict.Text);
                    Assert.Equal(DiagDeviceExtensionResources.DIAGDIALOG_OVERWRITE_QUESTION, replace.Text);
                });

                PropertyDescriptorCollection rows = new HostPropertyGrid().GetRows(host.Platform);
                Assert.Equal(DiagDeviceExtensionResources.PROPERTY_DIAG_DATABASE_CATEGORY, rows["ActiveDiagnosticsDatabase4GUI"].Category);
                // Unlike the other rows, the GeneralSettings category is compared to a literal
                // English text.
                Assert.Equal("General Settings", rows["GeneralSettings"].Category);
                Assert.Equal(DiagDeviceExtensionResources.PROPERTY_DIAG_DATABASE_UPDATE_FILES_DISPLAY_NAME, new HostPropertyGrid().GetRows(host.Platform.ActiveDiagnosticsDatabase4GUI)["UpdateDatabase4GUI"].DisplayName);

                host.Script.Connect();
                // While connected, a GUI update is refused. The user gets one message that names
                // the failing function and wraps the not-disconnected text.
                host.Platform.ActiveDiagnosticsDatabase4GUI.UpdateDatabase4GUI = true;
                Assert.Equal(new[] { "An exception occurred in function ActiveDiagnosticsDatabase.Update: " + DiagDeviceExtensionResources.EXCEPTION_DEVICE_NOT_DISCONNECTED }, host.Shown);
            }
        }
    }
}
