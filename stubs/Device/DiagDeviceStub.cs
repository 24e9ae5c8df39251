// Stand-in for the diagnostics device the host creates the diagnostics platform for: its device interface,
// error module, diagnostics management (ODX database, configurability, help), runtime logical links and
// event sources. The property page part is in DiagDeviceStub.PropertyPage.cs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using torneTec.Common.InterfaceDefinitions.DeviceInterfacesLib;
using torneTec.Common.InterfaceDefinitions.Diagnostics;
using torneTec.Common.MessageHandler;
using torneTec.Common.MessageHandler.ComAdapter;
using torneTec.Common.MessageHandler.DotNetAdapter;
using torneTec.DiagDevice.Messages;
using torneTec.PlatformObjects;

namespace torneTec.DiagDevice.Stub
{
    /// <summary>
    /// The diagnostics device. What the plug-in sets goes into a working configuration, which the
    /// "configuration wizard closed" command commits (finish) or drops (cancel).
    /// </summary>
    public partial class DiagDeviceStub : IDSDevice, IDSErrorModule, IDSDiagDeviceDiagnostics, IDSCDiagMngDeviceAccess,
        IDSCDiagMngDeviceAccess_REDEF, IDSDiagDevice, IConnectionPointContainer
    {
        private readonly List<object> deviceEventSinks = new List<object>();
        private readonly Dictionary<int, object> messageStacks = new Dictionary<int, object>();
        private readonly Dictionary<string, object> properties = new Dictionary<string, object>
        {
            { DiagDeviceExtensionConstants.DevicePropertyCyclicConnectionStateCheck, 0 },
            { DiagDeviceExtensionConstants.DevicePropertyDiagComParameterLimitsCheck, 0 },
            { DiagDeviceExtensionConstants.DevicePropertyExecuteTesterPresent, 0 },
            { DiagDeviceExtensionConstants.DevicePropertyExecuteStartComm, 0 },
        };
        private readonly ConnectionPoint extensionEvents;
        private readonly ConnectionPoint dtcInstrumentEvents;
        private DeviceConfiguration working = new DeviceConfiguration();
        private DeviceConfiguration committed = new DeviceConfiguration();
        private RuntimeLinks runtimeLinks = new RuntimeLinks();
        private bool hasVariableDescription;
        private bool longDisplayNames;
        private int lastStackNumber;

        /// <summary>
        /// Creates a disconnected device with an empty database.
        /// </summary>
        public DiagDeviceStub(string name = "DiagDevice")
        {
            this.Name = name;
            this.extensionEvents = new ConnectionPoint(this, typeof(IDiagExtensionEvents).GUID);
            this.dtcInstrumentEvents = new ConnectionPoint(this, typeof(IDtcInstrumentEvents).GUID);
        }

        /// <summary>
        /// The device name (GetDiagDeviceName).
        /// </summary>
        public string Name { get; private set; }

        public bool Connected { get; private set; }

        /// <summary>
        /// The help ID of the last StartHelp call (0 before any).
        /// </summary>
        public int LastHelpId { get; private set; }

        /// <summary>
        /// Asks the extension to configure a read service (IDiagExtensionEvents.OnConfigureReadService).
        /// </summary>
        public void RaiseConfigureReadService(string serviceUniqueName, string logicalLinkShortName)
        {
            foreach (IDiagExtensionEvents sink in this.extensionEvents.Sinks<IDiagExtensionEvents>())
            {
                sink.OnConfigureReadService(serviceUniqueName, logicalLinkShortName);
            }
        }

        /// <summary>
        /// Switches the display names between short and long names and tells the sinks
        /// (IDtcInstrumentEvents.OnDisplayDefaultsChanged).
        /// </summary>
        public void RaiseDisplayDefaultsChanged()
        {
            this.longDisplayNames = !this.longDisplayNames;
            foreach (IDtcInstrumentEvents sink in this.dtcInstrumentEvents.Sinks<IDtcInstrumentEvents>())
            {
                sink.OnDisplayDefaultsChanged();
            }
        }

        internal string DisplayNameOf(OdxElement element)
        {
            return this.longDisplayNames ? element.LongName : element.ShortName;
        }

        #region IDSDevice, IDSErrorModule

        /// <summary>
        /// Handles "configuration wizard closed" with finish (param3: variable description relevant
        /// change, param4: reload the parametrized services) or cancel.
        /// </summary>
        public int ExecuteCommand(int command, ref object param1, ref object param2, ref object param3, ref object param4)
        {
            if (command == DiagDeviceExtensionConstants.ExecuteCommandConfigurationWizardClosed
                && (int)param1 == DiagDeviceExtensionConstants.ExecuteCommandIDFinish)
            {
                this.Finish((bool)param3, (bool)param4);
            }
            else if (command == DiagDeviceExtensionConstants.ExecuteCommandConfigurationWizardClosed
                && (int)param1 == DiagDeviceExtensionConstants.ExecuteCommandIDCancel)
            {
                this.working = this.committed.Copy();
            }
            return 0;
        }

        public bool GetDevicePropertyValue(string name, out object value)
        {
            return this.properties.TryGetValue(name, out value);
        }

        public bool SetDevicePropertyValue(string name, object value)
        {
            this.properties[name] = value;
            return true;
        }

        public void Connect()
        {
            this.Connected = true;
            foreach (IConnectionDeviceEvents sink in this.deviceEventSinks.OfType<IConnectionDeviceEvents>().ToList())
            {
                sink.OnPlatformConnected();
            }
        }

        public void Disconnect()
        {
            this.Connected = false;
            foreach (IConnectionDeviceEvents sink in this.deviceEventSinks.OfType<IConnectionDeviceEvents>().ToList())
            {
                sink.OnPlatformDisconnected();
            }
        }

        public void AdviseDeviceEvents(object sink)
        {
            this.deviceEventSinks.Add(sink);
        }

        public void UnadviseDeviceEvents(object sink)
        {
            this.deviceEventSinks.Remove(sink);
        }

        public IDSErrorModule ErrorModule
        {
            get { return this; }
        }

        public object GetMessageObject(int stackId)
        {
            object message;
            return this.messageStacks.TryGetValue(stackId, out message) ? message : null;
        }

        public void FreeStack(int stackId)
        {
            this.messageStacks.Remove(stackId);
        }

        #endregion

        #region Diagnostics management

        public object DiagnosticsManagement
        {
            get { return this; }
        }

        public void StartHelp(int helpId)
        {
            this.LastHelpId = helpId;
        }

        /// <summary>
        /// Returns the files as a CoTaskMem block the caller frees.
        /// </summary>
        public void GetOdxDatabaseInfo(string bstrDeviceName, out string pbstrOdxDatabaseName, out int plNumberOfFiles, out IntPtr ptOdxDatabaseFiles)
        {
            pbstrOdxDatabaseName = this.working.DatabaseName;
            plNumberOfFiles = this.working.Files.Count;
            ptOdxDatabaseFiles = ToBlock(this.working.Files);
        }

        /// <summary>
        /// Copies the files from the caller's block, drops the removed ones and reads the vehicles of
        /// the others. A file that cannot be read leaves everything unchanged and throws a device error.
        /// </summary>
        public void SetOdxDatabaseInfo(string bstrDeviceName, string bstrOdxDatabaseName, int lDirtyFlag, int lNumberOfFiles, IntPtr ptOdxDatabaseFiles)
        {
            List<tagDSTStructOdxDatabaseFile> files = FromBlock<tagDSTStructOdxDatabaseFile>(ptOdxDatabaseFiles, lNumberOfFiles)
                .Where(f => f.mododfiflModifiedFlag != ModifyOdxFileFlag.Invalid).ToList();
            List<OdxVehicle> vehicles = new List<OdxVehicle>();
            foreach (tagDSTStructOdxDatabaseFile file in files)
            {
                string path = Path.Combine(file.bstrFilePath, file.bstrFileName);
                try
                {
                    vehicles.AddRange(OdxVehicle.Read(path));
                }
                catch (Exception e)
                {
                    throw this.DeviceError(new IDS_ERROR_WHILE_LOAD_ODX_DATABASE(path + ": " + e.Message));
                }
            }
            this.working.DatabaseName = bstrOdxDatabaseName;
            this.working.Files = files;
            this.working.Vehicles = vehicles;
        }

        /// <summary>
        /// Configurable (1) while disconnected.
        /// </summary>
        public int IsDeviceConfigurable(string bstrDeviceName, out string pbstrMessage)
        {
            pbstrMessage = this.Connected ? "The diagnostics device " + this.Name + " is connected." : string.Empty;
            return this.Connected ? 0 : 1;
        }

        /// <summary>
        /// The selected logical links with their parametrized services, as made by the last finish with reload.
        /// </summary>
        public IDSLogicalLinks LogicalLinks
        {
            get { return this.runtimeLinks; }
        }

        #endregion

        #region IConnectionPointContainer

        public void FindConnectionPoint(ref Guid riid, out IConnectionPoint ppCP)
        {
            ppCP = riid == typeof(IDiagExtensionEvents).GUID ? this.extensionEvents
                : riid == typeof(IDtcInstrumentEvents).GUID ? this.dtcInstrumentEvents : null;
        }

        /// <summary>
        /// Not called by the plug-in.
        /// </summary>
        public void EnumConnectionPoints(out IEnumConnectionPoints ppEnum)
        {
            throw new NotImplementedException();
        }

        #endregion

        /// <summary>
        /// Commits the working configuration; with reload makes the runtime links of the selected
        /// links anew (links selected before keep theirs).
        /// </summary>
        private void Finish(bool varDescRelevantChange, bool reload)
        {
            this.working.Files = this.working.Files.Select(f => { f.mododfiflModifiedFlag = ModifyOdxFileFlag.Nothing; return f; }).ToList();
            this.hasVariableDescription = this.working.CreateVariableDescription > 0 || (this.hasVariableDescription && !varDescRelevantChange);
            this.committed = this.working.Copy();
            if (reload)
            {
                RuntimeLinks links = new RuntimeLinks();
                OdxVehicle vehicle = this.SelectedVehicle();
                foreach (OdxLink link in vehicle != null ? vehicle.Links : new List<OdxLink>())
                {
                    if (this.LinkSettings(link).bIsSelected > 0)
                    {
                        links.Add(this.runtimeLinks.FirstOrDefault(l => l.ShortName == link.ShortName) ?? new RuntimeLink(this, link));
                    }
                }
                this.runtimeLinks = links;
            }
        }

        /// <summary>
        /// Leaves the message on a new stack and returns the COMException whose custom HRESULT carries
        /// the stack ID (the inverse of DiagDeviceExtensionConstants.GetMessageStackIDFromCustomHresult).
        /// </summary>
        private COMException DeviceError(BaseMessage message)
        {
            MessageHandlerBase handler = new MessageHandlerBase();
            handler.InitializeMessageHandler(message.MainModuleNumber, message.SubModuleNumber, message.ModuleName);
            IMessage rawMessage = handler.SubmitChildMessage(message.MessageCode, message.Severity, message.DialogFormat, message.Parameters, null);
            int stackId = unchecked((int)0x80000000) | ++this.lastStackNumber;
            this.messageStacks[stackId] = new ComMessage(rawMessage);
            return new COMException(rawMessage.ToString(), stackId | (int)DiagDeviceExtensionConstants.HresultMaskCustomFlag);
        }

        /// <summary>
        /// Copies the structures into one CoTaskMem block (IntPtr.Zero for none). Each string gets a
        /// CoTaskMem copy of its own: Mono's StructureToPtr points LPWStr fields into the managed
        /// strings, which the garbage collector may move before the caller reads them.
        /// </summary>
        private static IntPtr ToBlock<T>(IList<T> items)
        {
            int size = Marshal.SizeOf(typeof(T));
            IntPtr block = items.Count > 0 ? Marshal.AllocCoTaskMem(size * items.Count) : IntPtr.Zero;
            for (int i = 0; i < items.Count; i++)
            {
                Marshal.StructureToPtr(items[i], block + (i * size), false);
                foreach (FieldInfo field in typeof(T).GetFields().Where(f => f.FieldType == typeof(string)))
                {
                    Marshal.WriteIntPtr(block + (i * size), (int)Marshal.OffsetOf(typeof(T), field.Name), Marshal.StringToCoTaskMemUni((string)field.GetValue(items[i])));
                }
            }
            return block;
        }

        /// <summary>
        /// Copies the structures out of the caller's block.
        /// </summary>
        private static List<T> FromBlock<T>(IntPtr block, int count)
        {
            int size = Marshal.SizeOf(typeof(T));
            List<T> items = new List<T>();
            for (int i = 0; i < count; i++)
            {
                items.Add((T)Marshal.PtrToStructure(block + (i * size), typeof(T)));
            }
            return items;
        }

        /// <summary>
        /// What the plug-in sets; links are keyed "vehicle/link".
        /// </summary>
        private class DeviceConfiguration
        {
            public string DatabaseName = string.Empty;
            public List<tagDSTStructOdxDatabaseFile> Files = new List<tagDSTStructOdxDatabaseFile>();
            public List<OdxVehicle> Vehicles = new List<OdxVehicle>();
            public string SelectedVehicle = string.Empty;
            public int HideProtocolFunctionalGroup;
            public int CreateVariableDescription;
            public Dictionary<string, tagDSTStructLogicalLinks> Links = new Dictionary<string, tagDSTStructLogicalLinks>();

            /// <summary>
            /// Lists are replaced, not changed, on a set; only the links need their own copy.
            /// </summary>
            public DeviceConfiguration Copy()
            {
                DeviceConfiguration copy = (DeviceConfiguration)this.MemberwiseClone();
                copy.Links = new Dictionary<string, tagDSTStructLogicalLinks>(this.Links);
                return copy;
            }
        }
    }
}
