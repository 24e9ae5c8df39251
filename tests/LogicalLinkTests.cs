/*
 * Drives the logical link selection of a vehicle through three entry points: the automation
 * interfaces, the wizard page with its tree, and the property-grid rows. Each test then reads back
 * what the device holds. Select and SelectLab load a database into the test host and select a
 * vehicle. The test changes links and ends with Update, wizard Finish or the grid's update row,
 * and Device() reads the device's link block and flags afterwards. Node, Choose, Raise and Menu
 * act on the wizard page the way user input does, and the host's Shown and Answer record the
 * questions asked and set the reply.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Timer = System.Windows.Forms.Timer;
using Xunit;
using torneTec.Common.InterfaceDefinitions.Diagnostics;
using torneTec.Common.MessageHandler;
using torneTec.Common.Types.DataGridTreeView;
using torneTec.Common.Types.Wizard;
using torneTec.PlatformManagement.Automation;
using torneTec.PlatformObjects;
using torneTec.PlatformObjects.CAN;
using torneTec.PlatformObjects.Controls;
using torneTec.PlatformObjects.KLine;
using torneTec.PlatformObjects.PropertyPages;
using torneTec.Visualization.PropertyGrid;
using static torneTec.PlatformManagement.Automation.ECUDiagnosticsPhysicalConnection;
using static torneTec.PlatformManagement.Automation.ECUDiagnosticsProtocol;

namespace DiagDeviceExtension.Tests
{
    /// <summary>
    /// xUnit creates a new instance for every test, so each test gets its own TestHost, and Dispose
    /// releases it when the test ends.
    /// </summary>
    public class LogicalLinkTests : IDisposable
    {
        /// <summary>
        /// Holds the database, device, script, folder and message recording that all helpers and
        /// tests share.
        /// </summary>
        private readonly TestHost host = new TestHost();

        public void Dispose()
        {
            this.host.Dispose();
        }

        [Fact]
        public void ScriptSelectsLinksSetsProtocolAndUpdateWritesThemToTheDevice()
        {
            // Vehicle "Van" comes from the host's own database; its links used here are Van_Group,
            // Van_Engine, Van_Gearbox and Van_Body.
            IPmECUDiagnosticsLogicalLinkSelection selection = this.Select("Van");
            IPmECUDiagnosticsLogicalLinks links = selection.LogicalLinks;
            links.Item("Van_Engine").Select();
            links.Item("Van_Body").Select();
            // The protocol is changed after selecting; it reaches the device only through the
            // Update below.
            links.Item("Van_Engine").Protocol = ecudPT_KWP2000onCAN;
            // With this flag set, Update makes the device report VarDesc as 1.
            selection.CreateVariableDescriptionForSelectedLogicalLinks = true;
            selection.Update();

            // DeviceSelected sorts by name, so the expected array is in alphabetical order, not
            // selection order.
            Assert.Equal(new[] { "Van_Body", "Van_Engine" }, this.DeviceSelected());
            Assert.Equal((uint)ecudPT_KWP2000onCAN, this.Device().Links["Van_Engine"].ulProtocolType);
            Assert.Equal(1, this.Device().VarDesc);
            Assert.Equal(2, selection.ActiveLogicalLinks.Count);
            IPmECUDiagnosticsActiveLogicalLink active = selection.ActiveLogicalLinks.Item("Van_Engine");
            // The active link reports the same parent short name that the selectable link's Parent
            // gives.
            Assert.Equal("Van_Group", active.ParentShortName);
            Assert.Equal(ecudPT_KWP2000onCAN, active.Protocol);
            Assert.Equal("Van_Group", links.Item("Van_Engine").Parent.ShortName);
        }

        [Fact]
        public void SelectingADefaultLinkOrItsGroupDeselectsTheirRelatives()
        {
            // Van_Body is unrelated to the group, so it stays selected through every step below.
            IPmECUDiagnosticsLogicalLinks links = this.Select("Van").LogicalLinks;
            links.Item("Van_Body").Select();
            links.Item("Van_Group").Select();
            // Selecting Van_Engine drops Van_Group, which was selected just before.
            links.Item("Van_Engine").Select();
            Assert.Equal(new[] { "Van_Body", "Van_Engine" }, Selected(links));
            // Van_Gearbox and Van_Engine exclude each other: selecting one deselects the other.
            links.Item("Van_Gearbox").Select();
            Assert.Equal(new[] { "Van_Body", "Van_Gearbox" }, Selected(links));
            // Selecting the group deselects Van_Gearbox again; deselecting it afterwards leaves
            // only Van_Body.
            links.Item("Van_Group").Select();
            Assert.Equal(new[] { "Van_Body", "Van_Group" }, Selected(links));
            links.Item("Van_Group").Deselect();
            Assert.Equal(new[] { "Van_Body" }, Selected(links));
        }

        [Fact]
        public void ScriptChecksRaiseTheirExceptions()
        {
            // Lab's links are defined by the table in SelectLab, which deliberately includes
            // mismatched protocol and connection pairs.
            IPmECUDiagnosticsLogicalLinkSelection selection = this.SelectLab();
            IPmECUDiagnosticsLogicalLinks links = selection.LogicalLinks;
            // With nothing selected, Update fails with a COMException whose message is checked.
            Assert.Contains("At least one logical link", UpdateError(selection));
            // A protocol that the link's simulation connection cannot carry is rejected
            // immediately, with an ArgumentException rather than a COMException.
            Assert.Throws<ArgumentException>(() => links.Item("Lab_Sim1").Protocol = ecudPT_ISO9141_2);

            // Protocols that do not fit the physical connection.
            links.Item("Lab_KLine").Select();
            // ISO9141_2 on a plain CAN connection has no K-Line interface; switching to CAN and
            // K-Line below makes it valid.
            links.Item("Lab_KLine").PhysicalConnection = ecudCAN;
            Assert.Contains("K-Line interface of logical link: Lab_KLine", UpdateError(selection));
            links.Item("Lab_KLine").PhysicalConnection = ecudCANANDKLINE;
            // ISO15765 on a K-Line connection lacks a CAN interface, so Update fails until the
            // link is deselected again.
            links.Item("Lab_Iso15765").Select();
            Assert.Contains("CAN interface of logical link: Lab_Iso15765", UpdateError(selection));
            links.Item("Lab_Iso15765").Deselect();
            // Lab_Invalid has protocol INVALID on CAN, which fails with its own message.
            links.Item("Lab_Invalid").Select();
            Assert.Contains("protocol type does not fit the physical connection of logical link: Lab_Invalid", UpdateError(selection));
            links.Item("Lab_Invalid").Deselect();

            // Only one selected link may use the simulation connection.
            links.Item("Lab_Sim1").Select();
            // The second simulated link cannot be selected while Lab_Sim1 is; the error names the
            // link that already holds the connection.
            Assert.EndsWith("already used by: Lab_Sim1", Assert.Throws<COMException>(() => links.Item("Lab_Sim2").Select()).Message);
            links.Item("Lab_Protocol").Select();
            // Moving another selected link onto the simulation connection is refused in the same
            // way.
            Assert.Throws<COMException>(() => links.Item("Lab_Protocol").PhysicalConnection = ecudSIMULATION);
            // Update succeeds now; Lab_Sim2 never became selected, so three links remain.
            selection.Update();
            Assert.Equal(new[] { "Lab_KLine", "Lab_Protocol", "Lab_Sim1" }, Selected(links));
        }

        [Fact]
        public void AModuleLinkTakesTheKLineConnectionAndProtocolOfItsParent()
        {
            // The table gives Lab_Module an Undefined protocol and connection under the parent
            // Lab_KLine.
            IPmECUDiagnosticsLogicalLink module = this.SelectLab().LogicalLinks.Item("Lab_Module");
            Assert.Equal(ecudKLINE, module.PhysicalConnection);
            Assert.Equal(ecudPT_ISO9141_2, module.Protocol);
        }

        /// <summary>
        /// Choice indexes the channel list passed to the dialog hook; the other values are what the
        /// device and the connected channel should report for that channel.
        /// </summary>
        [Theory]
        [InlineData(2, "CAN2 (S/N: 100900471)", 2, 1u, "Chassis", "100900471")]
        [InlineData(3, "Virtual", 1, 2u, "", "")]
        public void CanConfigureOfALinkRowWritesTheChosenChannelToTheDevice(int choice, string canInterface, int channel, uint interfaceType, string userId, string connectedSerialNumber)
        {
            IPmECUDiagnosticsLogicalLinkSelection selection = this.Select("Van");
            IPmECUDiagnosticsLogicalLink engine = selection.LogicalLinks.Item("Van_Engine");
            engine.Select();
            // Replaces the interactive channel dialog with a pick by index, so the editor returns
            // without user input.
            DSCANInterfaceSelectionDialog.ChooseChannel = channels => channels[choice];
            PropertyDescriptor configure = new HostPropertyGrid().GetRows(engine)["Configure4GUI"];
            Assert.False(configure.IsReadOnly);
            // The row's editor runs the hooked dialog and returns the chosen channel, which is
            // then written back through the row.
            configure.SetValue(engine, ((UITypeEditor)configure.GetEditor(typeof(UITypeEditor))).EditValue(null, null, false));
            selection.Update();

            tagDSTStructLogicalLinks device = this.Device().Links["Van_Engine"];
            // The interface text, channel index, interface type and user id appear in the device
            // record only after Update.
            Assert.Equal(canInterface, device.bstrCANInterface);
            Assert.Equal((uint)channel, device.ulCANChannel);
            Assert.Equal(interfaceType, device.ulCANInterfaceType);
            Assert.Equal(userId, device.bstrOfflineUserId);

            // After Connect the selection resolves to a channel identity; for the virtual channel
            // the serial number is empty.
            this.host.Script.Connect();
            CANSelectedChannelIdentity connected = (CANSelectedChannelIdentity)engine.CANInterfaceSelection.SelectedChannel;
            Assert.Equal(connectedSerialNumber, connected.Channel.InterfaceSerialNumber);
            Assert.Equal(channel, connected.Channel.ChannelIndex);
            this.host.Script.Disconnect();

            // Automatic assignment replaces the chosen channel, and the device then shows
            // "Automatic" as the interface.
            engine.CANInterfaceSelection.AutomaticAssignment = true;
            selection.Update();
            Assert.Equal("Automatic", this.Device().Links["Van_Engine"].bstrCANInterface);
        }

        [Fact]
        public void KLineConfigureOnTheWizardPageWritesTheChosenPortToTheDevice()
        {
            this.Select("Van");
            // A COM port the test machine need not have.
            KLineSelectedChannelIdentity port;
            // Starts from an initialized identity and fills in a COM3 port, so no real port
            // enumeration matters.
            KLineSelectedChannelIdentity.InitData(out port);
            port.Channel.ChannelIndex = 1;
            port.Channel.InterfaceName = "COM3";
            port.Channel.VendorName = "System COM Ports";
            // Ignores the channels offered and always returns this port.
            KLineInterfaceSelectionDialog.ChooseChannel = channels => port;
            this.RunLinkPage((page, tree, wizard) =>
            {
                Node(tree, "Van_Body").Checked = true;
                // Clicking the cell in column 3 of the Van_Body row runs the hooked K-Line dialog
                // for that link.
                Raise(tree, "OnCellContentClick", new DataGridViewCellEventArgs(3, Node(tree, "Van_Body").Index));
                Assert.True(wizard.Finish());
            });

            tagDSTStructLogicalLinks device = this.Device().Links["Van_Body"];
            Assert.Equal("COM3", device.bstrCOMInterface);
            // The device reports port 3, the number in the name COM3, not ChannelIndex 1.
            Assert.Equal(3u, device.ulCOMPort);
        }

        [Fact]
        public void WizardPageChecksLinksByTheirRulesAndFinishWritesThemToTheDevice()
        {
            IPmECUDiagnosticsLogicalLinkSelection selection = this.Select("Van");
            this.RunLinkPage((page, tree, wizard) =>
            {
                // Next fails with nothing checked and shows one message; the final single-message
                // assertion shows that no later step shows another.
                Assert.False(wizard.Next());
                Assert.Equal(new[] { "There are no logical links to select." }, this.host.Shown);
                Node(tree, "Van_Group").Checked = true;
                Node(tree, "Van_Engine").Checked = true;
                // Checking Van_Engine unchecks the group in the tree, following the same rule as
                // the automation Select.
                Assert.False(Node(tree, "Van_Group").Checked);
                Node(tree, "Van_Gearbox").Checked = true;
                // Checking Van_Gearbox unchecks Van_Engine.
                Assert.False(Node(tree, "Van_Engine").Checked);
                Node(tree, "Van_Body").Checked = true;
                Assert.True(wizard.Next());
                Assert.True(wizard.Finish());
            });

            // Finish writes exactly the links left checked in the tree, and the selection's active
            // links follow.
            Assert.Equal(new[] { "Van_Body", "Van_Gearbox" }, this.DeviceSelected());
            Assert.Equal(2, selection.ActiveLogicalLinks.Count);
            Assert.Single(this.host.Shown);
        }

        [Fact]
        public void ComboCellsOnTheWizardPageSetProtocolAndConnectionOfTheLink()
        {
            this.Select("Van");
            this.RunLinkPage((page, tree, wizard) =>
            {
                Node(tree, "Van_Engine").Checked = true;
                // Picking KWP2000 on CRC CAN moves the connection cell to CRC CAN by itself.
                Choose(tree, Node(tree, "Van_Engine").Cells[1], ecudPT_KWP2000onCRCCAN);
                Assert.Equal(ecudCRC_CAN, Node(tree, "Van_Engine").Cells[2].Value);
                // The connection can still be set to plain CAN afterwards, and the device keeps
                // that pair.
                Choose(tree, Node(tree, "Van_Engine").Cells[2], ecudCAN);
                Assert.True(wizard.Finish());
            });

            tagDSTStructLogicalLinks device = this.Device().Links["Van_Engine"];
            Assert.Equal((uint)ecudPT_KWP2000onCRCCAN, device.ulProtocolType);
            Assert.Equal((uint)ecudCAN, device.ulPhysicalVehicleLinkType);
        }

        [Fact]
        public void WizardPageAsksBeforeAChangeThatDropsTheVariableDescription()
        {
            // Starts from an update that created a variable description, so the page opens with
            // its check box set.
            IPmECUDiagnosticsLogicalLinkSelection selection = this.Select("Van");
            selection.LogicalLinks.Item("Van_Engine").Select();
            selection.CreateVariableDescriptionForSelectedLogicalLinks = true;
            selection.Update();
            this.RunLinkPage((page, tree, wizard) =>
            {
                CheckBox createVarDesc = (CheckBox)page.Controls.Find("createVarDescCheckBox", true)[0];
                Assert.True(createVarDesc.Checked);
                // Cancel to the question keeps Van_Body unchecked.
                this.host.Answer = DialogResultCode.Cancel;
                Node(tree, "Van_Body").Checked = true;
                Assert.False(Node(tree, "Van_Body").Checked);
                // No to the question keeps the check box checked.
                this.host.Answer = DialogResultCode.No;
                createVarDesc.Checked = false;
                Assert.True(createVarDesc.Checked);
                // OK lets Van_Body be checked; checking Van_Gearbox afterwards asks nothing,
                // because only four questions are recorded.
                this.host.Answer = DialogResultCode.OK;
                Node(tree, "Van_Body").Checked = true;
                Node(tree, "Van_Gearbox").Checked = true;
                // Yes clears the box; Finish then drops the variable description, so VarDesc reads
                // 0.
                this.host.Answer = DialogResultCode.Yes;
                createVarDesc.Checked = false;
                Assert.True(wizard.Finish());
            });

            string onFinish = "The variable description will be deleted when you finish. Do you want to continue?";
            string now = "The variable description will be deleted. Do you want to continue?";
            // Link changes ask with the "when you finish" wording, and unticking the box asks with
            // the immediate wording.
            Assert.Equal(new[] { onFinish, now, onFinish, now }, this.host.Shown);
            Assert.Equal(new[] { "Van_Body", "Van_Gearbox" }, this.DeviceSelected());
            Assert.Equal(0, this.Device().VarDesc);
        }

        [Fact]
        public void WizardPageHidesProtocolAndFunctionalGroupLinksAndKeepsItsTreeMode()
        {
            this.SelectLab();
            this.RunLinkPage((page, tree, wizard) =>
            {
                // A checked functional group link makes hiding ask first, because hiding would
                // deselect it.
                Node(tree, "Lab_Functional").Checked = true;
                this.host.Answer = DialogResultCode.Cancel;
                Menu(page, "Hide Protocol and Functional Group Logical Links").PerformClick();
                // Cancelling keeps all ten Lab links in the tree.
                Assert.Equal(10, tree.Rows.Count);
                this.host.Answer = DialogResultCode.OK;
                Menu(page, "Hide Protocol and Functional Group Logical Links").PerformClick();
                // After OK only Lab_Group and Lab_Engine rows remain in the tree.
                Assert.Equal(new[] { "Lab_Group", "Lab_Engine" }, tree.Rows.Cast<DataGridTreeViewNode>().Select(n => n.Tag));

                Menu(page, "Collapse All").PerformClick();
                Assert.False(Node(tree, "Lab_Group").IsExpanded);
                // Expand Selected opens only groups holding a checked link, so with none checked
                // the group stays collapsed.
                Menu(page, "Expand Selected").PerformClick();
                Assert.False(Node(tree, "Lab_Group").IsExpanded);
                Node(tree, "Lab_Engine").Checked = true;
                Menu(page, "Collapse All").PerformClick();
                Menu(page, "Expand Selected").PerformClick();
                // After Lab_Engine is checked, Expand Selected opens its group and clears the
                // Collapse All check.
                Assert.True(Node(tree, "Lab_Group").IsExpanded);
                Assert.False(Menu(page, "Collapse All").Checked);
                Assert.True(wizard.Finish());
            });

            string question = "The selected protocol and functional group logical links will be deselected. Do you want to continue?";
            Assert.Equal(new[] { question, question }, this.host.Shown);
            Assert.Equal(new[] { "Lab_Engine" }, this.DeviceSelected());
            // The hide choice is stored on the device, which reports it as 1.
            Assert.Equal(1, this.Device().Hide);
            this.RunLinkPage((page, tree, wizard) =>
            {
                // Reopening the page keeps the hidden rows and the Expand Selected mode; Cancel
                // writes nothing.
                Assert.True(Menu(page, "Expand Selected").Checked);
                Assert.Equal(2, tree.Rows.Count);
                wizard.Cancel();
            });
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void ConflictDialogLeavesOnlyOneSimulatedLinkSelected(bool keepNewLink)
        {
            // Lab_Sim1 is already selected on the device, so checking Lab_Sim2 conflicts on the
            // simulation connection.
            IPmECUDiagnosticsLogicalLinkSelection selection = this.SelectLab();
            selection.LogicalLinks.Item("Lab_Sim1").Select();
            selection.Update();
            string[] offered = null;
            this.RunLinkPage((page, tree, wizard) =>
            {
                // Checking Lab_Sim2 only returns after the conflict dialog closes, so a UI-thread
                // timer polls every 50 ms for the visible dialog and answers it.
                using (Timer timer = new Timer { Interval = 50 })
                {
                    timer.Tick += delegate
                    {
                        Form dialog = Application.OpenForms.OfType<InvalidPhysicalConnectionOptionDialog>().FirstOrDefault(f => f.Visible);
                        if (dialog == null)
                        {
                            // Not shown yet; the next tick looks again.
                            return;
                        }
                        // Stopped before the clicks so later ticks cannot handle the dialog twice.
                        timer.Stop();
                        DataGridView grid = (DataGridView)dialog.Controls.Find("linkDataGridView", true)[0];
                        List<DataGridViewRow> rows = grid.Rows.Cast<DataGridViewRow>().ToList();
                        // Each offered row is given as short name and formatted connection, sorted
                        // so the assertion does not depend on grid order.
                        offered = rows.Select(r => r.Cells[2].Value + ": " + r.Cells[4].FormattedValue).OrderBy(t => t).ToArray();
                        if (keepNewLink)
                        {
                            // Unticks the link selected before.
                            grid.CurrentCell = rows.Single(r => "Lab_Sim1".Equals(r.Cells[2].Value)).Cells[0];
                            // Clearing the check cell of Lab_Sim1 before OK keeps the new link
                            // instead.
                            grid.CurrentCell.Value = false;
                        }
                        ((Button)dialog.Controls.Find(keepNewLink ? "okButton" : "cancelButton", true)[0]).PerformClick();
                    };
                    timer.Start();
                    Node(tree, "Lab_Sim2").Checked = true;
                }
                // Keeping the new link checks Lab_Sim2 and unchecks Lab_Sim1; Cancel leaves the
                // tree as it was.
                Assert.Equal(keepNewLink, Node(tree, "Lab_Sim2").Checked);
                Assert.Equal(!keepNewLink, Node(tree, "Lab_Sim1").Checked);
                Assert.True(wizard.Finish());
            });

            Assert.Equal(new[] { "Lab_Sim1: Simulation", "Lab_Sim2: Simulation" }, offered);
            // Only one simulated link reaches the device in either case.
            Assert.Equal(new[] { keepNewLink ? "Lab_Sim2" : "Lab_Sim1" }, this.DeviceSelected());
        }

        [Fact]
        public void GridEditorRowsAndUpdateButtonWriteTheLinksToTheDevice()
        {
            PmECUDiagnosticsLogicalLinkSelection selection = (PmECUDiagnosticsLogicalLinkSelection)this.Select("Van");
            HostPropertyGrid grid = new HostPropertyGrid();
            PropertyDescriptorCollection rows = grid.GetRows(selection);
            PropertyDescriptor createVarDesc = rows["CreateVariableDescriptionForSelectedLogicalLinks4GUI"];
            // The hook replaces showing the wizard; it checks Van_Body on the link page and
            // finishes.
            WizardDialog.ShowWizardHook = d =>
            {
                DataGridTreeView tree = (DataGridTreeView)((Control)d.CurrentPane).Controls.Find("logicalLinksDataGridTreeView", true)[0];
                Node(tree, "Van_Body").Checked = true;
                Assert.True(d.Finish());
            };
            ((UITypeEditor)rows["LogicalLinksWizardPage"].GetEditor(typeof(UITypeEditor))).EditValue(null, null, selection);
            Assert.Equal(new[] { "Van_Body" }, this.DeviceSelected());
            // The finished wizard has already written the links, so the update row has nothing
            // pending and is read-only.
            Assert.True(rows["UpdateLogicalLinks4GUI"].IsReadOnly);

            // LinkRow reaches the link through the grid's rows, as a user would.
            PmECUDiagnosticsLogicalLink engine = LinkRow(grid, selection, "Van_Engine");
            PropertyDescriptorCollection engineRows = grid.GetRows(engine);
            engineRows["IsSelected4GUI"].SetValue(engine, true);
            engineRows["Protocol4GUI"].SetValue(engine, ecudPT_KWP2000onCAN);
            // Choosing KWP2000 on CAN sets the connection to CAN FD.
            Assert.Equal(ecudCAN_FD, engineRows["PhysicalConnection4GUI"].GetValue(engine));
            // The variable description row becomes editable once a link is selected, and the
            // update row once something is pending.
            Assert.False(createVarDesc.IsReadOnly);
            createVarDesc.SetValue(selection, true);
            Assert.False(rows["UpdateLogicalLinks4GUI"].IsReadOnly);
            // Setting the update row to true performs the update.
            rows["UpdateLogicalLinks4GUI"].SetValue(selection, true);

            Assert.Equal(new[] { "Van_Body", "Van_Engine" }, this.DeviceSelected());
            Assert.Equal((uint)ecudCAN_FD, this.Device().Links["Van_Engine"].ulPhysicalVehicleLinkType);
            Assert.Equal(1, this.Device().VarDesc);
            object active = rows["ActiveLogicalLinks"].GetValue(selection);
            Assert.Equal(new[] { "Van_Body", "Van_Engine" }, grid.GetRows(active).Cast<PropertyDescriptor>().Select(r => r.DisplayName).OrderBy(n => n));
            // None of these grid steps showed a message.
            Assert.Empty(this.host.Shown);

            // A database the device cannot read empties the links; the grid is told to show the box anew.
            List<string> changed = new List<string>();
            // Records which rows the selection tells the grid to refresh.
            selection.PropertyChanged += (sender, e) => changed.Add(e.PropertyName);
            string broken = Path.Combine(this.host.Folder, "broken.odx");
            // An unclosed root element makes the database update fail.
            File.WriteAllText(broken, "<ODX>");
            this.host.Database.DatabaseFiles.Add(broken);
            Assert.Throws<COMException>(() => this.host.Database.Update());
            // The failed update leaves no links, and the check box is cleared and announced as
            // changed.
            Assert.Equal(0, selection.LogicalLinks.Count);
            Assert.Contains("CreateVariableDescriptionForSelectedLogicalLinks4GUI", changed);
            Assert.False((bool)createVarDesc.GetValue(selection));
        }

        [Fact]
        public void LinkRowsOfferOnlyWhatFitsAndDrawTheTypeIcon()
        {
            PmECUDiagnosticsLogicalLinkSelection selection = (PmECUDiagnosticsLogicalLinkSelection)this.Select("Van");
            HostPropertyGrid grid = new HostPropertyGrid();
            PmECUDiagnosticsLogicalLink engine = LinkRow(grid, selection, "Van_Engine");
            PropertyDescriptorCollection rows = grid.GetRows(engine);
            // The CAN protocols of the enum, UDS on ICC to UDS on ISO on CAN.
            Assert.Equal(Enumerable.Range(1, 6).Cast<object>(), Allowed(rows["Protocol4GUI"], engine).Select(v => (object)(int)v));
            // For the default protocol of Van_Engine only CAN and CAN FD are offered.
            Assert.Equal(new object[] { ecudCAN, ecudCAN_FD }, Allowed(rows["PhysicalConnection4GUI"], engine));
            Assert.False(rows["Configure4GUI"].IsReadOnly);
            rows["Protocol4GUI"].SetValue(engine, ecudPT_KWP2000onCRCCAN);
            // Once CRC CAN is allowed it is also chosen, and the Configure row turns read-only.
            Assert.Equal(new object[] { ecudCAN, ecudCRC_CAN }, Allowed(rows["PhysicalConnection4GUI"], engine));
            Assert.Equal(ecudCRC_CAN, engine.PhysicalConnection);
            Assert.True(rows["Configure4GUI"].IsReadOnly);

            // Paints the type icon of a CAN link and of Van_Body into a small bitmap; the test
            // passes if painting does not throw.
            using (Bitmap bitmap = new Bitmap(32, 16))
            using (Graphics graphics = Graphics.FromImage(bitmap))
            {
                foreach (string name in new[] { "Van_Engine", "Van_Body" })
                {
                    PmECUDiagnosticsLogicalLink link = LinkRow(grid, selection, name);
                    PropertyDescriptor type = grid.GetRows(link)["Type4GUI"];
                    UITypeEditor painter = (UITypeEditor)type.GetEditor(typeof(UITypeEditor));
                    // The context is null; the editor gets only the value, the graphics and the
                    // target rectangle.
                    painter.PaintValue(new PaintValueEventArgs(null, type.GetValue(link), graphics, new Rectangle(0, 0, 32, 16)));
                }
            }
        }

        private static PmECUDiagnosticsLogicalLink LinkRow(HostPropertyGrid grid, PmECUDiagnosticsLogicalLinkSelection selection, string name)
        {
            // Goes through the selection's LogicalLinks row, then picks the child row whose
            // display name is the short name; Single throws if none or several match.
            object links = grid.GetRows(selection)["LogicalLinks"].GetValue(selection);
            return (PmECUDiagnosticsLogicalLink)grid.GetRows(links).Cast<PropertyDescriptor>().Single(r => r.DisplayName == name).GetValue(links);
        }

        /// <summary>
        /// The values the row's enum editor offers, in enum order.
        /// </summary>
        private static object[] Allowed(PropertyDescriptor row, object owner)
        {
            // The Context hands the editor the row and its owner, as a property grid would.
            return new RestrictedEnumUITypeEditor().GetAllowedValues(new Context(row, owner)).OrderBy(v => (int)v).ToArray();
        }

        /// <summary>
        /// A minimal descriptor context: no container, no services, and changes are always allowed.
        /// </summary>
        private class Context : ITypeDescriptorContext
        {
            public Context(PropertyDescriptor row, object owner)
            {
                this.PropertyDescriptor = row;
                // The owner is passed as a one-element array in Instance.
                this.Instance = new object[] { owner };
            }

            public IContainer Container => null;

            public object Instance { get; }

            public PropertyDescriptor PropertyDescriptor { get; }

            public object GetService(Type serviceType) => null;

            public bool OnComponentChanging() => true;

            public void OnComponentChanged()
            {
            }
        }

        private void RunLinkPage(Action<LogicalLinkSelectionControl, DataGridTreeView, WizardDialog> onPage)
        {
            // The host's RunWizard hands over the wizard dialog.
            this.host.RunWizard(d =>
            {
                // The link page is the third pane, so both Next calls must succeed before the page
                // is cast.
                Assert.True(d.Next());
                Assert.True(d.Next());
                LogicalLinkSelectionControl page = (LogicalLinkSelectionControl)d.CurrentPane;
                onPage(page, (DataGridTreeView)page.Controls.Find("logicalLinksDataGridTreeView", true)[0], d);
            });
        }

        private static ToolStripMenuItem Menu(LogicalLinkSelectionControl page, string text)
        {
            // Matches top-level context menu items by exact text; Single fails if the text is
            // missing or repeated.
            return page.ContextMenuStrip.Items.OfType<ToolStripMenuItem>().Single(i => i.Text == text);
        }

        private static DataGridTreeViewNode Node(DataGridTreeView tree, string shortName)
        {
            // Rows carry the link's short name in Tag; calling Equals on the name also works for
            // rows whose Tag is null.
            return tree.Rows.Cast<DataGridTreeViewNode>().Single(n => shortName.Equals(n.Tag));
        }

        /// <summary>
        /// Edits a combo cell as the user does: opens its editor, picks the value (the page commits it
        /// at once) and closes the list.
        /// </summary>
        private static void Choose(DataGridTreeView tree, DataGridViewCell cell, object value)
        {
            tree.CurrentCell = cell;
            // BeginEdit(true) opens the combo editor, which must succeed before EditingControl is
            // read.
            Assert.True(tree.BeginEdit(true));
            ComboBox combo = (ComboBox)tree.EditingControl;
            // The combo lists wrapped enum values, so the item is found by its Value, not by
            // equality with the enum itself.
            combo.SelectedItem = combo.Items.Cast<DiagnosticsLocalizedEnumWrapper>().Single(w => value.Equals(w.Value));
            Raise(combo, "OnDropDownClosed", EventArgs.Empty);
        }

        /// <summary>
        /// Raises a control event as the control does on user input.
        /// </summary>
        private static void Raise(object control, string method, EventArgs e)
        {
            // Looks up the non-public instance method by name; a missing name gives null and then
            // a NullReferenceException on Invoke.
            control.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new object[] { e });
        }

        private static string UpdateError(IPmECUDiagnosticsLogicalLinkSelection selection)
        {
            // Update must throw a COMException here; its message is returned for the caller to
            // check.
            return Assert.Throws<COMException>(() => selection.Update()).Message;
        }

        private static string[] Selected(IPmECUDiagnosticsLogicalLinks links)
        {
            // Reads the selection state from the automation side, which lets rule changes be seen
            // without an update.
            List<string> selected = new List<string>();
            foreach (IPmECUDiagnosticsLogicalLink link in links)
            {
                if (link.IsSelected)
                {
                    selected.Add(link.ShortName);
                }
            }
            return selected.OrderBy(n => n).ToArray();
        }

        /// <summary>
        /// Selects vehicle "Lab": a group with a default link, protocol and functional group links, two
        /// simulated links, a K-Line link with a module link of undefined connection and protocol, and
        /// links whose protocols do not fit their connection.
        /// </summary>
        private IPmECUDiagnosticsLogicalLinkSelection SelectLab()
        {
            // Each entry holds the name suffix, link type, parent short name ("-" for none),
            // protocol and connection, separated by spaces.
            string[] links =
            {
                "Group PhysicalRouting - UDSonISOonCAN CAN", "Engine DiagnosticConnection Lab_Group UDSonISOonCAN CAN",
                "Protocol Protocol - UDSonISOonCAN CAN", "Functional FunctionalGroup Lab_Protocol UDSonISOonCAN CAN",
                "Sim1 BaseVariant - UDSonISOonCAN SIMULATION", "Sim2 DatabaseVariant - UDSonISOonCAN SIMULATION",
                "KLine DatabaseVariant - ISO9141_2 KLINE", "Module Ethernet Lab_KLine Undefined Undefined",
                "Iso15765 DatabaseVariant - ISO15765 KLINE", "Invalid DatabaseVariant - INVALID CAN",
            };
            string path = Path.Combine(this.host.Folder, "lab.odx");
            // For example "KLine DatabaseVariant - ISO9141_2 KLINE" becomes TYPE
            // "ecudtDatabaseVariant", an empty PARENT, PROTOCOL "ecudPT_ISO9141_2" and
            // PHYSICAL-CONNECTION "ecudKLINE", with short name Lab_KLine.
            File.WriteAllText(path, "<ODX><VEHICLE-INFORMATION><SHORT-NAME>Lab</SHORT-NAME>" + string.Concat(links.Select(l => l.Split(' ')).Select(l =>
                "<LOGICAL-LINK TYPE=\"ecudt" + l[1] + "\" PARENT=\"" + l[2].Trim('-') + "\" PROTOCOL=\"ecudPT_" + l[3] + "\" PHYSICAL-CONNECTION=\"ecud" + l[4] +
                "\"><SHORT-NAME>Lab_" + l[0] + "</SHORT-NAME></LOGICAL-LINK>")) + "</VEHICLE-INFORMATION></ODX>");
            this.host.Database.DatabaseFiles.Add(path);
            // The file is read only by this Update, so the path must be added first.
            this.host.Database.Update();
            return this.host.Database.VehicleSelection.Vehicles.Item("Lab").Select().LogicalLinkSelection;
        }

        private string[] DeviceSelected()
        {
            // A link counts as selected when bIsSelected is above zero; names are sorted for
            // stable comparison.
            return this.Device().Links.Values.Where(l => l.bIsSelected > 0).Select(l => l.bstrShortName).OrderBy(n => n).ToArray();
        }

        private IPmECUDiagnosticsLogicalLinkSelection Select(string vehicle)
        {
            // The host loads the named vehicle's database before the vehicle can be looked up.
            this.host.LoadDatabase(vehicle);
            return this.host.Database.VehicleSelection.Vehicles.Item(vehicle).Select().LogicalLinkSelection;
        }

        /// <summary>
        /// The links of the selected vehicle as the device holds them, and its two flags.
        /// </summary>
        private (Dictionary<string, tagDSTStructLogicalLinks> Links, int Hide, int VarDesc) Device()
        {
            int hide, varDesc, count;
            IntPtr block;
            // The device returns both flags, the link count and a pointer to that many structures
            // laid out back to back.
            this.host.Device.GetLogicalLinksDataBaseInfo(out hide, out varDesc, out count, out block);
            int size = Marshal.SizeOf(typeof(tagDSTStructLogicalLinks));
            // Structure i starts at block plus i times the marshalled size; ToDictionary throws if
            // two links share a short name.
            Dictionary<string, tagDSTStructLogicalLinks> links = Enumerable.Range(0, count)
                .Select(i => (tagDSTStructLogicalLinks)Marshal.PtrToStructure(block + (i * size), typeof(tagDSTStructLogicalLinks)))
                .ToDictionary(l => l.bstrShortName);
            // All structures are already copied into managed values, so the block can be freed
            // before returning.
            Marshal.FreeCoTaskMem(block);
            return (links, hide, varDesc);
        }
    }
}
