// Stand-in for the diagnostics device's property page: vehicles and logical links of the database with
// their configuration, the CAN API over a small table of virtual interfaces, and the system's COM ports.
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;
using System.Runtime.InteropServices;
using torneTec.Common.InterfaceDefinitions.Diagnostics;
using torneTec.PlatformManagement.Automation;
using torneTec.PlatformObjects;

namespace torneTec.DiagDevice.Stub
{
    public partial class DiagDeviceStub : IDSDiagDevicePropertyPage, IDSDiagDevicePropertyPage_REDEF
    {
        /// <summary>
        /// The CAN interfaces the CAN API knows; the interface type is the index + 1.
        /// </summary>
        private static readonly (string Vendor, string Name, bool SupportsUserId, string SerialNumber)[] canInterfaces =
        {
            ("torneTec", "DCI-CAN2", true, "100900471"),
            ("Virtual CAN", "Virtual", false, string.Empty),
        };

        public string GetDiagDeviceName()
        {
            return this.Name;
        }

        public void GetDiagDeviceName(out string bstrDeviceName)
        {
            bstrDeviceName = this.Name;
        }

        /// <summary>
        /// Returns the vehicles as a CoTaskMem block the caller frees; the selection is empty when the
        /// selected vehicle is not in the database.
        /// </summary>
        public void GetVehicleInformations(out string pbstrSelectedVehicleShortName, out int plNumberOfVehicleInformations, out IntPtr ptvehinVehicleInformations)
        {
            List<tagDSTStructVehicleInfo> vehicles = this.working.Vehicles.Select(v => new tagDSTStructVehicleInfo
            {
                bstrShortName = v.ShortName,
                bstrLongName = v.LongName,
                bstrDescription = v.Description,
                bstrDisplayName = this.DisplayNameOf(v),
            }).ToList();
            pbstrSelectedVehicleShortName = this.SelectedVehicle() != null ? this.working.SelectedVehicle : string.Empty;
            plNumberOfVehicleInformations = vehicles.Count;
            ptvehinVehicleInformations = ToBlock(vehicles);
        }

        /// <summary>
        /// Selects a vehicle of the database; any other name is a device error.
        /// </summary>
        public void SetSelectedVehicle(string bstrVehicleShortName)
        {
            if (!this.working.Vehicles.Any(v => v.ShortName == bstrVehicleShortName))
            {
                throw this.DeviceError(new torneTec.DiagDevice.Messages.IDS_EMPTY_STRING("The vehicle " + bstrVehicleShortName + " is not in the ODX database."));
            }
            this.working.SelectedVehicle = bstrVehicleShortName;
        }

        public void GetSelectedVehicle(out string bstrVehicleShortName)
        {
            bstrVehicleShortName = this.working.SelectedVehicle;
        }

        /// <summary>
        /// Returns the links of the selected vehicle as a CoTaskMem block the caller frees.
        /// </summary>
        public void GetLogicalLinksDataBaseInfo(out int plHideProtocolFunctionalGroupFlag, out int plCreateVariableDescriptionFlag, out int plNumberOfLogicalLinks, out IntPtr ptstrLogicalLinks)
        {
            OdxVehicle vehicle = this.SelectedVehicle();
            List<tagDSTStructLogicalLinks> links = vehicle != null ? vehicle.Links.Select(this.LinkSettings).ToList() : new List<tagDSTStructLogicalLinks>();
            plHideProtocolFunctionalGroupFlag = this.working.HideProtocolFunctionalGroup;
            plCreateVariableDescriptionFlag = this.working.CreateVariableDescription;
            plNumberOfLogicalLinks = links.Count;
            ptstrLogicalLinks = ToBlock(links);
        }

        /// <summary>
        /// Copies the links of the selected vehicle from the caller's block.
        /// </summary>
        public void SetLogicalLinksDataBaseInfo(int plHideProtocolFunctionalGroupFlag, int plCreateVariableDescriptionFlag, int plNumberOfLogicalLinks, IntPtr ptstrLogicalLinks)
        {
            this.working.HideProtocolFunctionalGroup = plHideProtocolFunctionalGroupFlag;
            this.working.CreateVariableDescription = plCreateVariableDescriptionFlag;
            foreach (tagDSTStructLogicalLinks link in FromBlock<tagDSTStructLogicalLinks>(ptstrLogicalLinks, plNumberOfLogicalLinks))
            {
                this.working.Links[this.working.SelectedVehicle + "/" + link.bstrShortName] = link;
            }
        }

        public void ExistVariableDescription(out int lVariableDescriptionFlag)
        {
            lVariableDescriptionFlag = this.hasVariableDescription ? 1 : 0;
        }

        public void GetVendorNameFromCANAPI(uint ulCanInterfaceType, out string bstrVendorName)
        {
            bstrVendorName = CanInterface(ulCanInterfaceType).Vendor;
        }

        public void GetInterfaceNameFromCANAPI(uint ulCanInterfaceType, out string bstrInterfaceName)
        {
            bstrInterfaceName = CanInterface(ulCanInterfaceType).Name;
        }

        public void GetSupportsUserIdFromCANAPI(uint ulCanInterfaceType, out int bUserIdSupported)
        {
            bUserIdSupported = CanInterface(ulCanInterfaceType).SupportsUserId ? 1 : 0;
        }

        /// <summary>
        /// 0 for an unknown interface.
        /// </summary>
        public void GetIntefaceTypeFromCANAPI(string bstrVendorName, string bstrInterfaceName, out uint pulInterfaceType)
        {
            pulInterfaceType = (uint)(Array.FindIndex(canInterfaces, i => i.Vendor == bstrVendorName && i.Name == bstrInterfaceName) + 1);
        }

        /// <summary>
        /// Returns the system's COM ports as a CoTaskMem array of BSTRs; the caller frees the BSTRs.
        /// </summary>
        public void GetAvailableComPorts(int lKlineInterfaceType, out int lNumberOfInterfaces, out IntPtr ptBstrInterfaceString)
        {
            string[] ports = SerialPort.GetPortNames();
            lNumberOfInterfaces = ports.Length;
            ptBstrInterfaceString = ports.Length > 0 ? Marshal.AllocCoTaskMem(IntPtr.Size * ports.Length) : IntPtr.Zero;
            for (int i = 0; i < ports.Length; i++)
            {
                Marshal.WriteIntPtr(ptBstrInterfaceString, i * IntPtr.Size, Marshal.StringToBSTR(ports[i]));
            }
        }

        /// <summary>
        /// While connected, the configured interface of a selected link (returns 0), for a CAN link with
        /// automatic assignment channel 1 of the first CAN interface; otherwise empty values (returns 1).
        /// </summary>
        public int GetConnectedInterfaceInfos(string bstrLogicalLinkName, out string pbstrCOMPort, out int plSelectedComPort, out int plCanChannel, out string pbstrOfflineUserID, out string pbstrCanInterface, out int plCanIfType, out int plCanCardIndex)
        {
            OdxVehicle vehicle = this.SelectedVehicle();
            OdxLink link = vehicle != null ? vehicle.Links.FirstOrDefault(l => l.ShortName == bstrLogicalLinkName) : null;
            tagDSTStructLogicalLinks settings = this.Connected && link != null ? this.LinkSettings(link) : default(tagDSTStructLogicalLinks);
            if (settings.ulPhysicalVehicleLinkType == (uint)ECUDiagnosticsPhysicalConnection.ecudCAN && settings.ulCANInterfaceType == 0)
            {
                settings.ulCANInterfaceType = 1;
                settings.ulCANChannel = 1;
                settings.bstrCANInterface = DiagDeviceExtensionConstants.GetInterfaceNameFromChannelAndSerialNumber("CAN", 1, canInterfaces[0].SerialNumber);
            }
            pbstrCOMPort = settings.bstrCOMInterface ?? string.Empty;
            plSelectedComPort = (int)settings.ulCOMPort;
            plCanChannel = (int)settings.ulCANChannel;
            pbstrOfflineUserID = settings.bstrOfflineUserId ?? string.Empty;
            pbstrCanInterface = settings.bstrCANInterface ?? string.Empty;
            plCanIfType = (int)settings.ulCANInterfaceType;
            plCanCardIndex = 0;
            return settings.bIsSelected > 0 ? 0 : 1;
        }

        /// <summary>
        /// Not called by the plug-in.
        /// </summary>
        public void GetPurposeId(string bstrPurpose, out int plPurposeId)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Not called by the plug-in.
        /// </summary>
        public void GetAvailableCANInterface(int lCanInterfaceType, out int plNumberOfInterfaces, out IntPtr ptBstrInterfaceString)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Not called by the plug-in.
        /// </summary>
        public void SetCANInterfaceId(string bstrUserString, int lInterfaceType, int lSerialNumber)
        {
            throw new NotImplementedException();
        }

        private static (string Vendor, string Name, bool SupportsUserId, string SerialNumber) CanInterface(uint type)
        {
            return type >= 1 && type <= canInterfaces.Length ? canInterfaces[type - 1] : (string.Empty, string.Empty, false, string.Empty);
        }

        /// <summary>
        /// The selected vehicle, or null when it is not in the database.
        /// </summary>
        private OdxVehicle SelectedVehicle()
        {
            return this.working.Vehicles.FirstOrDefault(v => v.ShortName == this.working.SelectedVehicle);
        }

        /// <summary>
        /// A link of the selected vehicle: names, type and parent from the database, its configuration as
        /// last set (at first unselected, with the database's protocol and physical connection).
        /// </summary>
        private tagDSTStructLogicalLinks LinkSettings(OdxLink link)
        {
            tagDSTStructLogicalLinks settings;
            if (!this.working.Links.TryGetValue(this.working.SelectedVehicle + "/" + link.ShortName, out settings))
            {
                settings.ulPhysicalVehicleLinkType = (uint)link.PhysicalConnection;
                settings.ulProtocolType = (uint)link.Protocol;
                settings.bstrCANInterface = string.Empty;
                settings.bstrCOMInterface = string.Empty;
                settings.bstrOfflineUserId = string.Empty;
            }
            settings.bstrShortName = link.ShortName;
            settings.bstrLongName = link.LongName;
            settings.bstrDescription = link.Description;
            settings.bstrDisplayName = this.DisplayNameOf(link);
            settings.bstrParentShortName = link.Parent;
            settings.dloctyLocationType = link.Type;
            return settings;
        }
    }
}
