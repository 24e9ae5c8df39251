/*
 * Tests the diagnostic database and its files through every route a user or script takes: the
 * first wizard page, the database editor and rows of HostPropertyGrid, and the IPm* interfaces.
 * Each test builds its own TestHost in a using block, so the folder, database and device it uses
 * belong to that test alone. No dialog waits for a user: host.RunWizard and
 * WizardDialog.ShowWizardHook run the steps on the shown wizard,
 * DSCFileDialogWrapper.SelectFilesHook supplies the chosen files, and host.Answer and the Answer
 * timer reply to questions. Results are read from the page's grid columns, from host.Shown, from
 * host.Settings and from DeviceDatabase, which reads back what the device holds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Xunit;
using torneTec.Common.CmnDSBasicDialogsWrapper;
using torneTec.Common.InterfaceDefinitions.Diagnostics;
using torneTec.Common.MessageHandler;
using torneTec.Common.Types.Wizard;
using torneTec.PlatformManagement.Automation;
using torneTec.PlatformObjects;
using torneTec.PlatformObjects.Controls;
using torneTec.PlatformObjects.PropertyPages;
using torneTec.Visualization.PropertyGrid;

namespace DiagDeviceExtension.Tests
{
    /// <summary>
    /// The database and its files: wizard page 1, the grid's database editor, the grid's name and
    /// Update rows, and the IPm* database interfaces.
    /// </summary>
    public class DatabaseTests
    {
        /// <summary>
        /// Walks one import through every file action on the first page: b.odx is removed, shown
        /// again as Invalid, reloaded back to Add, and then Next stores the name and both files on
        /// the device.
        /// </summary>
        [Fact]
        public void WizardPageOneImportsRemovesReloadsRenamesAndNextWritesTheDevice()
        {
            using (TestHost host = new TestHost())
            {
                // WriteOdx returns the path of a written file whose second argument names its
                // vehicle, which is why two files give two vehicles after Next.
                string a = host.WriteOdx("a.odx", "Roadster");
                string b = host.WriteOdx("b.odx", "Van");
                RunWizard(host, (d, page) =>
                {
                    Import(page, a, b);
                    Assert.Equal(new[] { "a.odx", "b.odx" }, Column(page, "FilenameColumn"));
                    Assert.True(d.NextEnabled);
                    Assert.EndsWith("File type:\t\t.odx", Find<TextBox>(page, "fileDetailTextBox").Text);

                    Select(page, "b.odx");
                    // Select leaves b.odx as the only selected row, so the remove menu acts on it
                    // alone and the list then shows just a.odx.
                    Menu(page, "stripMenuRemoveFiles");
                    Assert.Equal(new[] { "a.odx" }, Column(page, "FilenameColumn"));
                    // Showing removed files brings b.odx back as a row flagged Invalid, after
                    // a.odx, which the reload step below needs in order to find it.
                    Menu(page, "stripMenuShowRemoved");
                    Assert.Equal(new object[] { ModifyOdxFileFlag.Add, ModifyOdxFileFlag.Invalid }, Column(page, "ActionColumn"));

                    Select(page, "b.odx");
                    // Reload turns the Invalid row back to Add; its message is checked after the
                    // wizard has closed.
                    Menu(page, "stripMenuReload");
                    Assert.Equal(new object[] { ModifyOdxFileFlag.Add, ModifyOdxFileFlag.Add }, Column(page, "ActionColumn"));

                    Find<TextBox>(page, "dbNameTextBox").Text = "Fleet";
                    // Next must succeed here and write the name Fleet and both files, which
                    // DeviceDatabase sorts into "Fleet: a.odx b.odx".
                    Assert.True(d.Next());
                    Assert.Equal("Fleet: a.odx b.odx", DeviceDatabase(host));
                    Assert.Equal(2, host.Database.VehicleSelection.Vehicles.Count);
                });
                // The reload message is the only one shown, so import, removal and Next reported
                // nothing.
                Assert.Equal(new[] { "1 of 1 files were reloaded. / File b.odx was reloaded." }, host.Shown);
            }
        }

        /// <summary>
        /// A pdx file imported together with an odx file is refused with one combined message,
        /// while the odx file is still added.
        /// </summary>
        [Fact]
        public void WizardPageOneRefusesAPdxNextToAnOdxAndSaysWhy()
        {
            using (TestHost host = new TestHost())
            {
                string a = host.WriteOdx("a.odx", "Roadster");
                string p = host.WriteOdx("p.pdx", "Van");
                RunWizard(host, (d, page) => Import(page, a, p));

                // Assert.Single fails unless exactly one message was shown; its end is the
                // exception text, which is checked through the resource rather than by its
                // wording.
                string shown = Assert.Single(host.Shown);
                Assert.StartsWith("Adding the files produced errors. / File a.odx was added from " + a + ". / File p.pdx could not be added: ", shown);
                Assert.Contains(DiagDeviceExtensionResources.EXCEPTION_PDX_ADDED_TO_OTHER_FILES, shown);
            }
        }

        /// <summary>
        /// Cancel on a wizard that was shown and had a file imported leaves the device as
        /// LoadDatabase set it.
        /// </summary>
        [Fact]
        public void CancelAfterAnImportOnTheShownPageKeepsTheDeviceFiles()
        {
            using (TestHost host = new TestHost())
            {
                // LoadDatabase stores one file, db.odx, with no database name, so the device reads
                // back as ": db.odx".
                host.LoadDatabase("Roadster");
                string a = host.WriteOdx("a.odx", "Van");
                RunWizard(host, (d, page) =>
                {
                    d.Show();
                    Import(page, a);
                    // After Cancel the imported a.odx must not reach the device.
                    Assert.True(d.Cancel());
                });

                Assert.Equal(": db.odx", DeviceDatabase(host));
            }
        }

        /// <summary>
        /// Each sort menu item must store its column and direction in the settings, become the only
        /// checked item, and order the rows.
        /// </summary>
        [Fact]
        public void WizardPageOneSortsByActionNameAndType()
        {
            using (TestHost host = new TestHost())
            {
                // m.odx-d goes into the database before the wizard opens, so the page starts with
                // a file of another extension besides the two imports.
                host.Database.DatabaseFiles.Add(host.WriteOdx("m.odx-d", "Van"));
                host.Database.Update();
                string a = host.WriteOdx("a.odx", "Roadster");
                string z = host.WriteOdx("z.odx", "Truck");
                RunWizard(host, (d, page) =>
                {
                    Import(page, a, z);
                    // Each row holds a menu item name, the column it sorts and the stored sorting
                    // type: "1" for descending, "0" for ascending.
                    string[,] cases =
                    {
                        { "stripMenuSortByNameDescending", "FilenameColumn", "1" },
                        { "stripMenuSortByName", "FilenameColumn", "0" },
                        { "stripMenuSortByTypeDescending", "ExtensionColumn", "1" },
                        { "stripMenuSortByType", "ExtensionColumn", "0" },
                        { "stripMenuSortByActionDescending", "ActionColumn", "1" },
                        { "stripMenuSortByAction", "ActionColumn", "0" },
                    };
                    DataGridView grid = Find<DataGridView>(page, "filesGridView");
                    for (int i = 0; i < cases.GetLength(0); i++)
                    {
                        Menu(page, cases[i, 0]);
                        // The default -1 matches no column index or sorting type, so a value that
                        // was never stored fails the check instead of reading as 0.
                        Assert.Equal(grid.Columns[cases[i, 1]].Index, host.Settings.ReadInt32("Platforms\\Diagnostic", "DatabaseFilesControlSortingColumnIndex", -1));
                        Assert.Equal(int.Parse(cases[i, 2]), host.Settings.ReadInt32("Platforms\\Diagnostic", "DatabaseFilesControlSortingType", -1));
                        for (int j = 0; j < cases.GetLength(0); j++)
                        {
                            // The sort items act as one choice: for i = 2 only
                            // stripMenuSortByTypeDescending may be checked.
                            Assert.Equal(i == j, MenuItem(page.ContextMenuStrip.Items, cases[j, 0]).Checked);
                        }

                        // Mono's grid sorts by the formatted value, which is an icon in the action column.
                        object[] values = Column(page, cases[i, 1]);
                        // Starting at row 1 compares each row with the one above it; the condition
                        // also skips the action column entirely.
                        for (int row = 1; row < values.Length && cases[i, 1] != "ActionColumn"; row++)
                        {
                            // For descending the comparison is negated, so one test covers both
                            // directions: z.odx, m.odx-d, a.odx gives positive comparisons, which
                            // turn negative and pass.
                            Assert.True(Comparer.Default.Compare(values[row - 1], values[row]) * (cases[i, 2] == "1" ? -1 : 1) <= 0, cases[i, 0]);
                        }
                    }
                });
            }
        }

        /// <summary>
        /// The database editor row opens the wizard; removing all files disables Finish until a new
        /// file is imported, and Finish replaces the device's files.
        /// </summary>
        [Fact]
        public void DatabaseEditorInTheGridRemovesAllImportsAndOkWritesTheDevice()
        {
            using (TestHost host = new TestHost())
            {
                host.LoadDatabase("Roadster", "Van");
                string truck = host.WriteOdx("truck.odx", "Truck");
                HostPropertyGrid grid = new HostPropertyGrid();
                PmECUDiagnosticsDatabase db = GridDatabase(host, grid);
                // The editor row is found by name among the rows the grid shows, so its editor
                // comes from HostRow.GetEditor.
                PropertyDescriptor editorRow = grid.GetRows(db)["SelectODXDatabasePropertyPage"];
                // The hook must be set before EditValue, which shows the wizard and runs these
                // steps on it; the editor is called with no context and no provider.
                WizardDialog.ShowWizardHook = d =>
                {
                    DatabaseFilesControl page = (DatabaseFilesControl)d.CurrentPane;
                    Assert.Equal(new[] { "db.odx" }, Column(page, "FilenameColumn"));
                    Menu(page, "stripMenuRemoveAll");
                    Assert.Empty(Column(page, "FilenameColumn"));
                    Assert.False(d.FinishEnabled);
                    Import(page, truck);
                    Assert.True(d.Finish());
                };
                ((UITypeEditor)editorRow.GetEditor(typeof(UITypeEditor))).EditValue(null, null, db);

                // The name stays empty, as LoadDatabase left it, and only the new file and its
                // vehicle remain.
                Assert.Equal(": truck.odx", DeviceDatabase(host));
                Assert.Equal("Truck", host.Database.VehicleSelection.Vehicles.Item(0).ShortName);
                Assert.Equal(1, host.Database.VehicleSelection.Vehicles.Count);
            }
        }

        /// <summary>
        /// Files are added through the grid's file list, the name is set through its row, and the
        /// Update action row writes both to the device.
        /// </summary>
        [Fact]
        public void GridAddsFilesAndItsNameAndUpdateButtonWriteTheDevice()
        {
            using (TestHost host = new TestHost())
            {
                string van = host.WriteOdx("van.odx", "Van");
                HostPropertyGrid grid = new HostPropertyGrid();
                PmECUDiagnosticsDatabase db = GridDatabase(host, grid);
                PropertyDescriptorCollection rows = grid.GetRows(db);
                // The DatabaseFiles value is the grid's list object; its add is driven through
                // IProvideAdd, with the file dialog answered by SelectFilesHook.
                object files = rows["DatabaseFiles"].GetValue(db);
                Assert.True(((IProvideAddEx)files).IsAddPossible);
                DSCFileDialogWrapper.SelectFilesHook = () => new[] { van };
                ((IProvideAdd)files).Add();
                // GetRows on a list gives one row per item, named by the item's text, here the
                // file name.
                Assert.Equal(new[] { "van.odx" }, grid.GetRows(files).Cast<PropertyDescriptor>().Select(row => row.DisplayName));

                rows["Name4GUI"].SetValue(db, "Fleet");
                PropertyDescriptor update = grid.GetRows(db)["UpdateDatabase4GUI"];
                // Changing the name makes Update writable; the last assertion shows it turns
                // read-only again once the update has run.
                Assert.False(update.IsReadOnly);
                // The click on the action button is imitated the way the grid does it: the
                // button's editor returns true from EditValue, and setting that value on the row
                // runs the update.
                update.SetValue(db, ((UITypeEditor)update.GetEditor(typeof(UITypeEditor))).EditValue(null, null, false));

                Assert.Equal("Fleet: van.odx", DeviceDatabase(host));
                Assert.Equal("Van", host.Database.VehicleSelection.Vehicles.Item(0).ShortName);
                Assert.True(grid.GetRows(db)["UpdateDatabase4GUI"].IsReadOnly);
            }
        }

        /// <summary>
        /// The script interfaces keep files sorted by name, find them by name, path or object, and
        /// write the remaining files on Update.
        /// </summary>
        [Fact]
        public void ScriptsAddFindRemoveFilesAndUpdateTheDatabase()
        {
            using (TestHost host = new TestHost())
            {
                string folder = Path.Combine(host.Folder, "more");
                Directory.CreateDirectory(folder);
                File.Copy(host.WriteOdx("b.odx", "Van"), Path.Combine(folder, "b.odx"));
                File.Copy(host.WriteOdx("c.odx", "Truck"), Path.Combine(folder, "c.odx"));
                IPmECUDiagnosticsDatabase db = host.Database;
                IPmECUDiagnosticsDatabaseFiles files = db.DatabaseFiles;

                IPmECUDiagnosticsDatabaseFile d = files.Add(host.WriteOdx("d.odx", "Roadster"));
                // Adding the directory brings b.odx and c.odx from the folder; the list is in name
                // order even though d.odx was added first.
                files.AddFilesFromDirectory(folder);
                Assert.Equal(new[] { "b.odx", "c.odx", "d.odx" }, Names(files));
                Assert.Equal(3, files.Count);
                Assert.Equal(".odx", d.Extension);
                Assert.Equal(File.GetLastWriteTime(d.SourcePath), d.Date);
                // Item by name ignores case, so "D.ODX" finds d.odx, and the same object comes
                // back by its full path.
                Assert.Same(d, files.Item("D.ODX"));
                Assert.Same(d, files.Item(d.SourcePath));
                Assert.True(files.Contains(d) && files.Contains("c.odx") && files.Contains(Path.Combine(folder, "c.odx")));

                // Index 1 in the sorted list b, c, d is c.odx, which the next line checks is gone.
                files.Remove(1);
                Assert.False(files.Contains("c.odx"));
                db.Name = "Fleet";
                db.Update();

                Assert.Equal("Fleet", db.Name);
                Assert.Equal("Fleet: b.odx d.odx", DeviceDatabase(host));
                // The vehicle order is not fixed, so the short names are sorted before they are
                // compared.
                Assert.Equal(new[] { "Roadster", "Van" }, new[] { db.VehicleSelection.Vehicles.Item(0).ShortName, db.VehicleSelection.Vehicles.Item(1).ShortName }.OrderBy(n => n));
                files.RemoveAll();
                Assert.Equal(0, files.Count);
            }
        }

        /// <summary>
        /// Each key type removes b.odx once; a second removal with the same key must fail with
        /// ArgumentException or any exception derived from it.
        /// </summary>
        [Theory]
        [InlineData("object")]
        [InlineData("path")]
        [InlineData("name")]
        [InlineData("index")]
        public void ScriptRemovesAFileByEachKeyOnlyOnce(string key)
        {
            using (TestHost host = new TestHost())
            {
                IPmECUDiagnosticsDatabaseFiles files = host.Database.DatabaseFiles;
                files.Add(host.WriteOdx("a.odx", "Roadster"));
                IPmECUDiagnosticsDatabaseFile b = files.Add(host.WriteOdx("b.odx", "Van"));
                // "B.odx" also checks case; index 1 is b.odx because a.odx sorts first, and after
                // the removal only index 0 exists.
                object item = key == "object" ? b : key == "path" ? b.SourcePath : key == "name" ? "B.odx" : (object)1;

                files.Remove(item);

                Assert.Equal(new[] { "a.odx" }, Names(files));
                Assert.False(files.Contains("b.odx"));
                Assert.ThrowsAny<ArgumentException>(() => files.Remove(item));
            }
        }

        /// <summary>
        /// ListChanged must fire once for each add, each removal and each read of the database from
        /// the device, and also for a refused directory add.
        /// </summary>
        [Fact]
        public void FileListSortsAndNotifiesAfterAddRemoveAndDeviceRead()
        {
            using (TestHost host = new TestHost())
            {
                int changes = 0;
                PmECUDiagnosticsDatabase db = GridDatabase(host, new HostPropertyGrid());
                ((INotifyListChanged)db.DatabaseFiles).ListChanged += delegate { changes++; };
                // The handler sits on the grid's database while the changes go through
                // host.Database, so the count shows whether those changes reach it.
                IPmECUDiagnosticsDatabaseFiles files = host.Database.DatabaseFiles;

                files.Add(host.WriteOdx("b.odx", "Van"));
                files.Add(host.WriteOdx("a.odx", "Roadster"));
                Assert.Equal("a.odx", files.Item(0).Name);
                files.Remove("a.odx");
                // The expected 4 counts the two adds, the removal and GetDatabaseInfo.
                db.GetDatabaseInfo();

                Assert.Equal(4, changes);

                string folder = Path.Combine(host.Folder, "more");
                Directory.CreateDirectory(folder);
                File.Copy(host.WriteOdx("p.pdx", "Van"), Path.Combine(folder, "p.pdx"));
                files.Add(host.WriteOdx("c.odx", "Truck"));
                changes = 0;
                // The folder holds only a pdx file, which is refused next to c.odx; the expected 2
                // counts this refused add and the removal of c.odx.
                Assert.Throws<ArgumentOutOfRangeException>(() => files.AddFilesFromDirectory(folder));
                files.Remove("c.odx");
                Assert.Equal(2, changes);
            }
        }

        /// <summary>
        /// Only one pdx file may be in the list, and only on its own: an odx blocks a pdx, and a
        /// pdx blocks a second pdx and any odx, each with ArgumentOutOfRangeException, while the
        /// list stays unchanged.
        /// </summary>
        [Fact]
        public void OdxAndPdxFilesAreNotMixed()
        {
            using (TestHost host = new TestHost())
            {
                IPmECUDiagnosticsDatabaseFiles files = host.Database.DatabaseFiles;
                string odx = host.WriteOdx("a.odx", "Roadster");
                string pdx = host.WriteOdx("p.pdx", "Van");
                string pdx2 = host.WriteOdx("q.pdx", "Truck");

                files.Add(odx);
                Assert.Throws<ArgumentOutOfRangeException>(() => files.Add(pdx));
                files.Remove(odx);
                files.Add(pdx);
                Assert.Throws<ArgumentOutOfRangeException>(() => files.Add(pdx2));
                Assert.Throws<ArgumentOutOfRangeException>(() => files.Add(host.WriteOdx("b.odx", "Bus")));
                Assert.Equal(new[] { "p.pdx" }, Names(files));
            }
        }

        /// <summary>
        /// An odx file that was added and removed earlier is still refused once a pdx is in the
        /// list, also after the list is emptied and the pdx added again.
        /// </summary>
        [Fact]
        public void RemovedOdxFileIsRefusedWhenAddedAgainToAPdxDatabase()
        {
            using (TestHost host = new TestHost())
            {
                IPmECUDiagnosticsDatabaseFiles files = host.Database.DatabaseFiles;
                string odx = host.WriteOdx("a.odx", "Roadster");
                files.Add(odx);
                files.RemoveAll();
                string pdx = host.WriteOdx("p.pdx", "Van");
                files.Add(pdx);

                Assert.Throws<ArgumentOutOfRangeException>(() => files.Add(odx));
                Assert.Equal(new[] { "p.pdx" }, Names(files));
                files.RemoveAll();
                files.Add(pdx);
                Assert.Throws<ArgumentOutOfRangeException>(() => files.Add(odx));
            }
        }

        /// <summary>
        /// Script adds raise the exception for the missing path, while an import of a missing file
        /// drops it and keeps the files that exist.
        /// </summary>
        [Fact]
        public void MissingFileOrDirectoryRaisesItsExceptionAndImportSkipsIt()
        {
            using (TestHost host = new TestHost())
            {
                string missing = Path.Combine(host.Folder, "missing.odx");
                Assert.Throws<FileNotFoundException>(() => host.Database.DatabaseFiles.Add(missing));
                Assert.Throws<DirectoryNotFoundException>(() => host.Database.DatabaseFiles.AddFilesFromDirectory(Path.Combine(host.Folder, "none")));

                string a = host.WriteOdx("a.odx", "Roadster");
                RunWizard(host, (d, page) =>
                {
                    Import(page, missing, a);
                    Assert.Equal(new[] { "a.odx" }, Column(page, "FilenameColumn"));
                });
            }
        }

        /// <summary>
        /// Importing db.odx, which the database already holds, opens the replace dialog; each
        /// answer sets the file's flag and decides whether the import goes on to c.odx.
        /// </summary>
        [Theory]
        [InlineData("btnYes", ModifyOdxFileFlag.AddAndExisting, true)]
        [InlineData("btnYesAll", ModifyOdxFileFlag.AddAndExisting, true)]
        [InlineData("btnNo", ModifyOdxFileFlag.Nothing, true)]
        [InlineData("btnNoAll", ModifyOdxFileFlag.Nothing, true)]
        [InlineData("btnCancel", ModifyOdxFileFlag.Nothing, false)]
        [InlineData("btnYes Close", ModifyOdxFileFlag.AddAndExisting, false)]
        public void ImportingAKnownFileAsksToOverwriteIt(string buttons, ModifyOdxFileFlag flag, bool nextFileAdded)
        {
            using (TestHost host = new TestHost())
            {
                host.LoadDatabase("Roadster");
                string known = Path.Combine(host.Folder, "db.odx");
                string c = host.WriteOdx("c.odx", "Van");
                // One known path is imported per answer: "btnYes Close" imports db.odx twice,
                // answers Yes to the first dialog and closes the second, which stops the import
                // before c.odx.
                string[] answers = buttons.Split(' ');
                RunWizard(host, (d, page) =>
                {
                    // The timer must be started before Import, whose dialog blocks this call;
                    // disposing it at the end of using stops it once the import returns.
                    using (Timer timer = Answer(answers))
                    {
                        Import(page, answers.Select(a => known).Concat(new[] { c }).ToArray());
                    }
                    // Rows are in name order, so c.odx with Add comes before db.odx; when the
                    // import stopped, only db.odx and its flag remain.
                    Assert.Equal(nextFileAdded ? new object[] { ModifyOdxFileFlag.Add, flag } : new object[] { flag }, Column(page, "ActionColumn"));
                });
            }
        }

        /// <summary>
        /// A device with a variable description for a selected logical link makes removal ask
        /// first: Cancel keeps db.odx, OK removes it, and the same warning is shown both times.
        /// </summary>
        [Fact]
        public void RemovingAFileAsksFirstWhenTheDeviceHasAVariableDescription()
        {
            using (TestHost host = new TestHost())
            {
                // Selecting the vehicle and the link and then calling Update stores the variable
                // description that the warning is about.
                IPmECUDiagnosticsLogicalLinkSelection links = host.LoadDatabase("Roadster").VehicleSelection.Vehicles.Item("Roadster").Select().LogicalLinkSelection;
                links.CreateVariableDescriptionForSelectedLogicalLinks = true;
                links.LogicalLinks.Item("Roadster_Engine").Select();
                links.Update();
                RunWizard(host, (d, page) =>
                {
                    // host.Answer is the reply the next question gets, so it is set before each
                    // menu click.
                    host.Answer = DialogResultCode.Cancel;
                    Menu(page, "stripMenuRemoveFiles");
                    Assert.Equal(new[] { "db.odx" }, Column(page, "FilenameColumn"));
                    host.Answer = DialogResultCode.OK;
                    Menu(page, "stripMenuRemoveFiles");
                    Assert.Empty(Column(page, "FilenameColumn"));
                });

                string warning = "The variable description will be deleted when you finish. Do you want to continue?";
                Assert.Equal(new[] { warning, warning }, host.Shown);
            }
        }

        /// <summary>
        /// Empty, blank, slashed and 150-character names are refused by the script setter, the grid
        /// row and the wizard, and the stored name Fleet survives all three.
        /// </summary>
        [Theory]
        [InlineData("")]
        [InlineData("   ")]
        [InlineData("a/b")]
        [InlineData("x123456789x123456789x123456789x123456789x123456789x123456789x123456789x123456789x123456789x123456789x123456789x123456789x123456789x123456789x123456789")]
        public void InvalidDatabaseNameIsRefused(string name)
        {
            using (TestHost host = new TestHost())
            {
                IPmECUDiagnosticsDatabase db = host.LoadDatabase("Roadster");
                db.Name = "Fleet";
                db.Update();
                Assert.Throws<ArgumentException>(() => db.Name = name);
                HostPropertyGrid grid = new HostPropertyGrid();
                // HostRow ignores the component argument and writes its own owner, so null works
                // here; the refused value must leave the name unchanged.
                grid.GetRows(GridDatabase(host, grid))["Name4GUI"].SetValue(null, name);
                Assert.Equal("Fleet", db.Name);

                RunWizard(host, (d, page) =>
                {
                    Find<TextBox>(page, "dbNameTextBox").Text = name;
                    // Next fails, and the text box is put back to the stored name.
                    Assert.False(d.Next());
                    Assert.Equal("Fleet", Find<TextBox>(page, "dbNameTextBox").Text);
                });

                // Exactly one message is expected across the three refused attempts.
                Assert.Equal(new[] { "The ODX database name \"" + name + "\" is not valid." }, host.Shown);
            }
        }

        /// <summary>
        /// An odx file without vehicles can be imported, but Next fails with the no-vehicle message
        /// and leaves the import button and the file grid enabled.
        /// </summary>
        [Fact]
        public void DatabaseWithoutVehiclesGivesItsErrorAndThePageStaysUsable()
        {
            using (TestHost host = new TestHost())
            {
                string empty = host.WriteOdx("empty.odx");
                RunWizard(host, (d, page) =>
                {
                    Import(page, empty);
                    Assert.False(d.Next());
                    Assert.True(Find<Button>(page, "btnImport").Enabled && Find<DataGridView>(page, "filesGridView").Enabled);
                });

                Assert.Equal(new[] { "The ODX database contains no vehicle information." }, host.Shown);
            }
        }

        private static void RunWizard(TestHost host, Action<WizardDialog, DatabaseFilesControl> steps)
        {
            // Assumes the wizard opens on a DatabaseFilesControl; the cast throws otherwise.
            host.RunWizard(d => steps(d, (DatabaseFilesControl)d.CurrentPane));
        }

        private static List<string> Names(IPmECUDiagnosticsDatabaseFiles files)
        {
            // Names come from the collection's own enumerator, so the list keeps the collection's
            // order, which the tests expect to be sorted by name.
            List<string> names = new List<string>();
            foreach (IPmECUDiagnosticsDatabaseFile file in files)
            {
                names.Add(file.Name);
            }
            return names;
        }

        private static PmECUDiagnosticsDatabase GridDatabase(TestHost host, HostPropertyGrid grid)
        {
            // Reads the database through the platform's ActiveDiagnosticsDatabase4GUI row the way
            // the grid would, giving the grid-facing PmECUDiagnosticsDatabase rather than
            // host.Database.
            return (PmECUDiagnosticsDatabase)grid.GetRows(host.Platform)["ActiveDiagnosticsDatabase4GUI"].GetValue(host.Platform);
        }

        private static void Import(DatabaseFilesControl page, params string[] files)
        {
            // The hook must be in place before the menu click shows the file dialog; params
            // accepts one file, several, or a mix of existing and missing paths.
            DSCFileDialogWrapper.SelectFilesHook = () => files;
            Menu(page, "stripMenuAddFiles");
        }

        private static T Find<T>(Control page, string name) where T : Control
        {
            // Searches all nested controls by name and takes the first match; a name that is not
            // found throws on the [0] index.
            return (T)page.Controls.Find(name, true)[0];
        }

        private static void Menu(Control page, string name)
        {
            // PerformClick runs the item's click handlers before it returns; an unknown name makes
            // MenuItem return null, which throws here.
            MenuItem(page.ContextMenuStrip.Items, name).PerformClick();
        }

        private static ToolStripMenuItem MenuItem(ToolStripItemCollection items, string name)
        {
            // Searches depth first, each item before its submenu, and skips separators and other
            // items that are not menu items.
            foreach (ToolStripMenuItem item in items.OfType<ToolStripMenuItem>())
            {
                ToolStripMenuItem found = item.Name == name ? item : MenuItem(item.DropDownItems, name);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        private static object[] Column(Control page, string column)
        {
            // Takes the cell values, not their formatted text, in the order the grid currently
            // shows its rows; an empty grid gives an empty array.
            return Find<DataGridView>(page, "filesGridView").Rows.Cast<DataGridViewRow>().Select(row => row.Cells[column].Value).ToArray();
        }

        private static void Select(Control page, string fileName)
        {
            // Sets Selected on every row, so the matching row becomes selected and any earlier
            // selection is cleared.
            foreach (DataGridViewRow row in Find<DataGridView>(page, "filesGridView").Rows)
            {
                row.Selected = fileName.Equals(row.Cells["FilenameColumn"].Value);
            }
        }

        /// <summary>
        /// Answers each showing of the file replace dialog with the next button, or closes it
        /// without one for "Close".
        /// </summary>
        private static Timer Answer(string[] buttons)
        {
            // All ticks share next, which counts the answers given; a WinForms Timer ticks on the
            // UI thread, also while a modal dialog runs its own message loop.
            int next = 0;
            Timer timer = new Timer { Interval = 50 };
            timer.Tick += delegate
            {
                // Only a visible replace dialog is answered, and once all the buttons have been
                // used, later dialogs are left alone.
                Form dialog = Application.OpenForms.OfType<FileReplaceDialog>().FirstOrDefault(f => f.Visible);
                if (dialog != null && next < buttons.Length)
                {
                    if (buttons[next] == "Close")
                    {
                        dialog.Close();
                    }
                    else
                    {
                        Find<Button>(dialog, buttons[next]).PerformClick();
                    }
                    next++;
                }
            };
            timer.Start();
            return timer;
        }

        /// <summary>
        /// The database as the device holds it: "name: file file ...".
        /// </summary>
        private static string DeviceDatabase(TestHost host)
        {
            string name;
            int count;
            IntPtr block;
            // GetOdxDatabaseInfo gives the name, the file count and a block of count structs that
            // this method must free.
            host.Device.GetOdxDatabaseInfo(host.Device.Name, out name, out count, out block);
            // The unmanaged size of one struct is the stride between entries, so entry i starts at
            // block + i * size.
            int size = Marshal.SizeOf(typeof(tagDSTStructOdxDatabaseFile));
            IEnumerable<string> files = Enumerable.Range(0, count)
                .Select(i => ((tagDSTStructOdxDatabaseFile)Marshal.PtrToStructure(block + (i * size), typeof(tagDSTStructOdxDatabaseFile))).bstrFileName);
            // Select is lazy, so the structs are read here, before FreeCoTaskMem; the files are
            // sorted so the device's order does not matter. A name Fleet with b.odx and a.odx
            // gives "Fleet: a.odx b.odx", and an empty name with db.odx gives ": db.odx".
            string result = name + ":" + string.Concat(files.OrderBy(f => f).Select(f => " " + f));
            Marshal.FreeCoTaskMem(block);
            return result;
        }
    }
}
