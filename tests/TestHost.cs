using System;
using System.Collections.Generic;
using System.IO;
using Xunit;
using torneTec.Common.CmnDSBasicDialogsWrapper;
using torneTec.Common.MessageHandler;
using torneTec.Common.MessageHandler.DotNetAdapter;
using torneTec.Common.Types.Wizard;
using torneTec.Common.Wizard;
using torneTec.DiagDevice.Stub;
using torneTec.DiagDeviceExample;
using torneTec.PlatformObjects;
using torneTec.PlatformObjects.CAN;
using torneTec.PlatformObjects.KLine;
using torneTec.PlatformManagement.Automation;

namespace DiagDeviceExtension.Tests
{
    /// <summary>
    /// Builds the platform as the example host does, on the device stand-in, with a settings
    /// file and .odx files in a folder of its own. While it lives, messages are not shown but
    /// recorded in <see cref="Shown"/> and answered with <see cref="Answer"/>; its disposal
    /// resets the static test hooks of the stand-ins.
    /// </summary>
    public sealed class TestHost : IDisposable
    {
        public readonly string Folder = Path.Combine(Path.GetTempPath(), "diagtest-" + Guid.NewGuid().ToString("N"));
        public readonly DiagDeviceStub Device = new DiagDeviceStub();
        public readonly HostSettingsService Settings;
        public readonly DiagPlatform Platform;

        /// <summary>
        /// The messages shown, one entry a message: its texts joined by " / ".
        /// </summary>
        public readonly List<string> Shown = new List<string>();

        /// <summary>
        /// The answer to every message shown.
        /// </summary>
        public DialogResultCode Answer = DialogResultCode.OK;

        public TestHost()
        {
            MessageHandlerBase.DisplayHook = (caption, texts, severity, format) =>
            {
                this.Shown.Add(string.Join(" / ", texts));
                return this.Answer;
            };
            Directory.CreateDirectory(this.Folder);
            this.Settings = new HostSettingsService(Path.Combine(this.Folder, "settings.xml"));
            this.Platform = Program.CreatePlatform(this.Device, this.Settings);
        }

        public IPmECUDiagnosticsPlatform Script
        {
            get { return this.Platform; }
        }

        public IPmECUDiagnosticsDatabase Database
        {
            get { return this.Script.ActiveDiagnosticsDatabase; }
        }

        /// <summary>
        /// Writes an .odx file with one vehicle per name; each vehicle has a CAN group with
        /// two ECU links, a K-Line link, and services of every kind on each link.
        /// </summary>
        public string WriteOdx(string fileName, params string[] vehicles)
        {
            string services =
                "<DIAG-SERVICE KIND=\"FaultRead\"><SHORT-NAME>ReadDTC</SHORT-NAME></DIAG-SERVICE>" +
                "<DIAG-SERVICE KIND=\"FaultRead\"><SHORT-NAME>ReadDTCHistory</SHORT-NAME></DIAG-SERVICE>" +
                "<DIAG-SERVICE KIND=\"EnvRead\"><SHORT-NAME>ReadSnapshot</SHORT-NAME></DIAG-SERVICE>" +
                "<DIAG-SERVICE KIND=\"EnvRead\"><SHORT-NAME>ReadExtended</SHORT-NAME></DIAG-SERVICE>" +
                "<DIAG-SERVICE KIND=\"FaultClearSingle\"><SHORT-NAME>ClearDTC</SHORT-NAME></DIAG-SERVICE>" +
                "<DIAG-SERVICE KIND=\"FaultClearSingle\"><SHORT-NAME>ClearDTCGroup</SHORT-NAME></DIAG-SERVICE>" +
                "<DIAG-SERVICE KIND=\"FaultClearAll\"><SHORT-NAME>ClearAll</SHORT-NAME></DIAG-SERVICE>" +
                "<DIAG-SERVICE KIND=\"FaultClearAll\"><SHORT-NAME>ClearAllPermanent</SHORT-NAME></DIAG-SERVICE>";
            string xml = "<ODX>";
            foreach (string v in vehicles)
            {
                xml += "<VEHICLE-INFORMATION><SHORT-NAME>" + v + "</SHORT-NAME><LONG-NAME>" + v + " long</LONG-NAME><DESC>" + v + " desc</DESC>" +
                    Link(v + "_Group", "ecudtPhysicalRouting", "", "ecudPT_UDSonISOonCAN", "ecudCAN", "") +
                    Link(v + "_Engine", "ecudtDiagnosticConnection", v + "_Group", "ecudPT_UDSonISOonCAN", "ecudCAN", services) +
                    Link(v + "_Gearbox", "ecudtDiagnosticConnection", v + "_Group", "ecudPT_UDSonISOonCAN", "ecudCAN", services) +
                    Link(v + "_Body", "ecudtDatabaseVariant", "", "ecudPT_ISO9141_2", "ecudKLINE", services) +
                    "</VEHICLE-INFORMATION>";
            }
            string path = Path.Combine(this.Folder, fileName);
            File.WriteAllText(path, xml + "</ODX>");
            return path;
        }

        private static string Link(string name, string type, string parent, string protocol, string connection, string services)
        {
            return "<LOGICAL-LINK TYPE=\"" + type + "\" PARENT=\"" + parent + "\" PROTOCOL=\"" + protocol + "\" PHYSICAL-CONNECTION=\"" + connection +
                "\"><SHORT-NAME>" + name + "</SHORT-NAME><LONG-NAME>" + name + " long</LONG-NAME>" + services + "</LOGICAL-LINK>";
        }

        /// <summary>
        /// Adds an .odx file with the given vehicles from a script and writes the database.
        /// </summary>
        public IPmECUDiagnosticsDatabase LoadDatabase(params string[] vehicles)
        {
            IPmECUDiagnosticsDatabase db = this.Database;
            db.DatabaseFiles.Add(this.WriteOdx("db.odx", vehicles));
            db.Update();
            return db;
        }

        /// <summary>
        /// Runs the setup wizard as the example host does, driven by the given steps.
        /// </summary>
        public void RunWizard(Action<WizardDialog> steps)
        {
            object[] panes = this.Platform.ProvideWizardPages(WizardPurpose.PlatformSetup, 0);
            Assert.NotNull(panes);
            using (WizardDialog dialog = new WizardDialog())
            {
                foreach (object pane in panes)
                {
                    dialog.AddWizardPane(pane);
                }
                WizardDialog.ShowWizardHook = steps;
                dialog.ShowWizard();
            }
        }

        public void Dispose()
        {
            this.Platform.Dispose();
            MessageHandlerBase.DisplayHook = null;
            WizardDialog.ShowWizardHook = null;
            DSCFileDialogWrapper.SelectFilesHook = null;
            DSCANInterfaceSelectionDialog.ChooseChannel = null;
            KLineInterfaceSelectionDialog.ChooseChannel = null;
            try
            {
                Directory.Delete(this.Folder, true);
            }
            catch (IOException)
            {
            }
        }
    }
}
