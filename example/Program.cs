// The example host program: does the host's part only. It creates the diagnostics device stand-in
// and the host services, creates the plug-in's DiagPlatform, shows it in the host's property grid
// and offers the setup wizard and connect/disconnect of the platform.
using System;
using System.Windows.Forms;
using torneTec.Common.Configuration;
using torneTec.Common.Types.Wizard;
using torneTec.Common.Wizard;
using torneTec.DiagDevice.Stub;
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.PlatformObjects;
using torneTec.Visualization.PropertyGrid;

namespace torneTec.DiagDeviceExample
{
    public static class Program
    {
        /// <summary>
        /// Creates the platform the way the host does: device, services, then the platform,
        /// which is listed in the experiment stage.
        /// </summary>
        public static DiagPlatform CreatePlatform(DiagDeviceStub device, HostSettingsService settings)
        {
            HostServiceProvider services = new HostServiceProvider();
            ExperimentPlatformAccess experiment = new ExperimentPlatformAccess();
            services.AddService(typeof(IReadSettings).GUID, settings);
            services.AddService(typeof(IWriteSettings).GUID, settings);
            services.AddService(typeof(IExperimentPlatformAccess).GUID, experiment);
            DiagPlatform platform = DeviceExtensionBase.Create<DiagPlatform>(device, services);
            experiment.AddPlatform(ExperimentPlatformAccessScope.ExperimentalStage, platform);
            return platform;
        }

        [STAThread]
        public static void Main()
        {
            Application.EnableVisualStyles();
            DiagPlatform platform = CreatePlatform(new DiagDeviceStub(), new HostSettingsService());
            Form form = new Form { Text = "Diagnostics device", Width = 640, Height = 720 };
            HostPropertyGrid grid = new HostPropertyGrid { Dock = DockStyle.Fill };
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 34 };
            Button wizard = new Button { Text = "Setup wizard...", AutoSize = true };
            Button connect = new Button { Text = "Connect", AutoSize = true };
            Button disconnect = new Button { Text = "Disconnect", AutoSize = true };
            wizard.Click += (s, e) =>
            {
                object[] panes = platform.ProvideWizardPages(WizardPurpose.PlatformSetup, 0);
                if (panes != null)
                {
                    WizardDialog dialog = new WizardDialog();
                    foreach (object pane in panes)
                    {
                        dialog.AddWizardPane(pane);
                    }
                    dialog.ShowWizard();
                }
                grid.Refresh();
            };
            connect.Click += (s, e) => { platform.Connect(); grid.Refresh(); };
            disconnect.Click += (s, e) => { platform.Disconnect(); grid.Refresh(); };
            buttons.Controls.AddRange(new Control[] { wizard, connect, disconnect });
            form.Controls.Add(grid);
            form.Controls.Add(buttons);
            grid.SelectedObject = platform;
            Application.Run(form);
            platform.Dispose();
        }
    }
}
