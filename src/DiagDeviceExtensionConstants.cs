using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using torneTec.Common;
using torneTec.PlatformObjects.PropertyPages;
using System.IO;
using System.Windows.Forms;
using torneTec.Common.HelpAccess;
using torneTec.PlatformObjects;
using torneTec.PlatformManagement.Automation;
using torneTec.PlatformObjects.Controls;


namespace torneTec.PlatformObjects
{
    /// <summary>
    /// This class holds constants for the diagnostic device extension.
    /// </summary>
    public class DiagDeviceExtensionConstants
    {
        /// <summary> The device property for the automatic reconnect behavior </summary>
        public const string DevicePropertyAutomaticReconnectBehavior = "AutomaticReconnectConcept";
        /// <summary> The device property for the reconnect behavior </summary>
        public const string DevicePropertyReconnectBehavior = "AutomaticReconnectBehaviour";
        /// <summary> The device property for the start online calibration behavior </summary>
        public const string DevicePropertyStartOnlineCalibrationBehavior = "PredefinedBehavior";
        /// <summary> The device property for the cyclic connection state check </summary>
        public const string DevicePropertyCyclicConnectionStateCheck = "CyclicConnectionStateCheck";
        /// <summary> The device property for the parameter limits check </summary>
        public const string DevicePropertyDiagComParameterLimitsCheck = "DiagComParameterLimitsCheck";
        /// <summary> The device property for Start Comm </summary>
        public const string DevicePropertyExecuteStartComm = "ExecuteStartCommDuringConnectionCheck";
        /// <summary> The device property for Tester Present </summary>
        public const string DevicePropertyExecuteTesterPresent = "ExecuteTesterPresentDuringConnectionCheck";

        /// <summary>
        /// <para>name of the documents and settings directory to store data</para>
        /// </summary>
        public const string DocumentsAndSettingsDiagnosticSection = "Platforms\\Diagnostic";

        /// <summary>
        /// help ids for property pages
        /// </summary>
        public const int HelpIDOdxDatabaseDialog = 11178;
        public const int HelpIDVehicleSelectionDialog = 11179;
        public const int HelpIDLogicalLinkSelectionDialog = 11180;
        public const int HelpIDAdvancedSettings = 11181;

        /// <summary>
        /// literals for KLine interface description
        /// </summary>
        public const string KLineInterfaceAutomatic = "Automatic";
        public const string KLineInterfaceUnknown = "Unknown";
        /// <summary>
        /// literals for torneTec KLine interface
        /// </summary>
        public const string KLineTornetecInterfaceDeviceProperty = "KLineInterface";
        public const string KLineTornetecChannel = "K-Line";
        public const string KLineTornetecVendor = "torneTec";

        /// <summary>
        /// literals for unknown (COM) interface
        /// </summary>
        public const string KLineUnknownVendor = "System COM Ports";

        /// <summary>
        /// additional literals for interface
        /// </summary>
        public const string tornetecKlineInterfaceName = "DCI-KLine1";
        public const string CANVirtualInterface = "Virtual";
        public const string CANAutomaticInterface = "Automatic";
        public const string CANofflineConfiguration = "Offline";
        public const string CANChannel = "CAN";

        /// <summary>
        /// literals for Interface strings
        /// </summary>
        public const string InterfaceStringSerialNumberBeginDelimiter = ":";
        public const string InterfaceStringSerialNumberEndDelimiter = ")";
        public const string InterfaceStringChannelSerialNumberSeparator = " (S/N: ";

        /// <summary>
        /// <see cref="Wizard"/> execution response commands
        /// </summary>
        public const int ExecuteCommandConfigurationWizardClosed = 0x9BDC;
        public const int ExecuteCommandIDFinish = 0x3025;
        public const int ExecuteCommandIDCancel = 0x2;
        

        /// <summary>
        /// Matches the HRESULT thrown by the envread collection once it becomes invalid.
        /// </summary>
        public enum NativeRPCHResults
        {
            RPC_E_DISCONNECTED = unchecked((int)0x80010108),
        }

        public const string FileExtensionODX = ".odx";
        public const string FileExtensionPDX = ".pdx";

        /// <summary>
        /// Clears only bit 29, the customer bit of an HRESULT; HresultMaskCustomFlag is that same
        /// bit.
        /// </summary>
        public const uint HresultMaskToRemoveCustomFlag = 0xDFFFFFFF;
        public const uint HresultMaskCustomFlag = 0x20000000;

        public static string GetAllowedEnumValues(Type enumType) {
            StringBuilder formatStringBuilder = new StringBuilder();
            // Output follows the key order of the dictionary and ends with a trailing "; ".
            Dictionary<int, string> values = ECUDiagnosticEnumExtender.GetAllowedValues(enumType);
            // format 1= "<name1>"; 2 = "<name2>"; 3 = "<name3>"
            foreach (int value in values.Keys) {
                formatStringBuilder.Append(value);
                formatStringBuilder.Append('=');
                formatStringBuilder.Append('\"');
                formatStringBuilder.Append(values[value]);
                formatStringBuilder.Append('\"');
                formatStringBuilder.Append(';');
                formatStringBuilder.Append(' ');
            }
            return formatStringBuilder.ToString();
        }

        public static bool IsCustomHresult(int hresult) {
            uint hresultUint = (uint)hresult;
            // For example 0xA0001234 has bit 29 set and counts as custom; 0x80004005 does not.
            return ((hresultUint & HresultMaskCustomFlag)) != 0;
        }

        public static int GetMessageStackIDFromCustomHresult(int hresult) {
            uint hresultUint = (uint)hresult;
            // Removing bit 29 from 0xA0001234 leaves 0x80001234, which is returned as the message
            // stack ID.
            hresultUint &= HresultMaskToRemoveCustomFlag;
            return (int)hresultUint;
        }

        public static HashSet<char> GetInvalidDatabaseNameCharacters() {
            HashSet<char> invalidCharacters = new HashSet<char>();
            // File-name and path characters are merged; the HashSet drops the characters the two
            // lists share.
            foreach (char c in Path.GetInvalidFileNameChars()) {
                invalidCharacters.Add(c);
            }
            foreach (char c in Path.GetInvalidPathChars()) {
                invalidCharacters.Add(c);
            }
            return invalidCharacters;
        }

        public static bool IsVarDescRelevantFile(string extension) {
            // StartsWith rather than equality, so an extension like ".odx-d" also counts;
            // extension must not be null.
            if (extension.ToLowerInvariant().StartsWith(DiagDeviceExtensionConstants.FileExtensionODX) ||
                extension.ToLowerInvariant().StartsWith(DiagDeviceExtensionConstants.FileExtensionPDX)) {
                return true;
            }
            return false;
        }

        /// <summary>
        /// reads from a string like "CAN 3 (S/N: 100900471)" the serial number
        /// </summary>
        /// <param name="description">the string in format "CAN 3 (S/N: 100900471)"</param>
        /// <returns>the serial number (100900471) </returns>
        public static string GetSerialNumberFromInterfaceString(string description)
        {
            string serialNumber = String.Empty;
            // When no colon is found IndexOf gives -1, so startIndex is 0 and no serial number is
            // read.
            int startIndex = description.IndexOf(InterfaceStringSerialNumberBeginDelimiter) + 1;

            if (!description.Equals(String.Empty) && startIndex > 0)
            {
                // "CAN 3 (S/N: 100900471)": colon at 9 gives start 10, last ")" at 21 gives length
                // 11, trimmed to "100900471".
                int serialNumberLength = description.LastIndexOf(InterfaceStringSerialNumberEndDelimiter) - startIndex;
                if (serialNumberLength > 0)
                {
                    serialNumber = description.Substring(
                        startIndex, serialNumberLength).Trim();
                }
                else
                {
                    // With no ")" after the colon the whole description comes back unchanged.
                    return description;
                }
            }
            return serialNumber;
        }

        /// <summary>
        /// concats a string of type "CAN 3 (S/N: 100900471)"
        /// </summary>
        /// <param name="channelType">the name of the channel</param>
        /// <param name="channelIndex">the index of the channel i.e. CAN3</param>
        /// <param name="serialNumber">the serialnumber of the device i.e. 100900471</param>
        /// <returns></returns>
        public static string GetInterfaceNameFromChannelAndSerialNumber(string channelType, int channelIndex, string serialNumber)
        {
            string interfaceName = string.Empty;
            // Channel type and index are joined without a space: ("CAN", 3, "100900471") gives
            // "CAN3 (S/N: 100900471)".
            interfaceName = channelType +
                channelIndex.ToString() +
                DiagDeviceExtensionConstants.InterfaceStringChannelSerialNumberSeparator +
                serialNumber +
                DiagDeviceExtensionConstants.InterfaceStringSerialNumberEndDelimiter;
            return interfaceName;
        }

        /// <summary>
        /// Creates a .Net DateTime Value from a string "2000-08-08 12:34:56"
        /// </summary>
        /// <param name="dateTimeString">string of format "2000-08-08 12:34:56"</param>
        /// <returns>a valid DateTime object</returns>
        public static DateTime CreateDateTimeFromString(string dateTimeString)
        {
            // Fixed positions are assumed: the year is the first four characters and each other
            // field is two digits right after its separator.
            int year = Convert.ToInt32(dateTimeString.Substring(0, 4));
            int month = Convert.ToInt32(dateTimeString.Substring(dateTimeString.IndexOf('-') + 1, 2));
            int day = Convert.ToInt32(dateTimeString.Substring(dateTimeString.LastIndexOf('-') + 1, 2));
            // "2000-08-08 12:34:56": the space at 10 gives hour "12", the first colon minute "34",
            // the last colon second "56".
            int hour = Convert.ToInt32(dateTimeString.Substring(dateTimeString.IndexOf(' ') + 1, 2));
            int minute = Convert.ToInt32(dateTimeString.Substring(dateTimeString.IndexOf(':') + 1, 2));
            int second = Convert.ToInt32(dateTimeString.Substring(dateTimeString.LastIndexOf(':') + 1, 2));
            // Out of range parts throw ArgumentOutOfRangeException and non-digits throw
            // FormatException.
            DateTime retValue = new DateTime(year, month, day, hour, minute, second);

            return retValue;
        }

        /// <summary>
        /// creates a string from a .NET DateTime value
        /// </summary>
        /// <param name="time">the .NET DateTime value</param>
        /// <returns>texttime format is 0000-00-00 12:34:56</returns>
        public static string CreateStringFromDateTime(DateTime time)
        {
            StringBuilder dateTimeString = new StringBuilder();
            // The year is not padded, so years below 1000 give fewer than four digits and
            // CreateDateTimeFromString cannot parse them back.
            dateTimeString.Append(time.Year);
            dateTimeString.Append('-');
            // Month, day and time fields are zero-padded to two digits, so 2000-8-8 9:05:03
            // becomes "2000-08-08 09:05:03".
            if (time.Month < 10)
                dateTimeString.Append('0');
            dateTimeString.Append(time.Month);
            dateTimeString.Append('-');
            if (time.Day < 10)
                dateTimeString.Append('0');
            dateTimeString.Append(time.Day);
            dateTimeString.Append(' ');
            if (time.Hour < 10)
                dateTimeString.Append('0');
            dateTimeString.Append(time.Hour);
            dateTimeString.Append(':');
            if (time.Minute < 10)
                dateTimeString.Append('0');
            dateTimeString.Append(time.Minute);
            dateTimeString.Append(':');
            if (time.Second < 10)
                dateTimeString.Append('0');
            dateTimeString.Append(time.Second);
            return dateTimeString.ToString();
        }
    }
}
