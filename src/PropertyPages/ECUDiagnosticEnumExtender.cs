/*
 * Supplies the choices and labels for the ECU diagnostic protocol and physical connection
 * properties shown in a property grid. GetAllowedValues turns a fixed list of protocols or
 * connections into a value-to-label dictionary. Its labels come from GetDisplayName, which reads a
 * LocalizableEnumDescription attribute on the enum field and otherwise keeps the member name.
 * GetValueOfDisplayName maps a label back to its value by scanning every enum member. Further
 * helpers give the connections offered for a protocol, its default connection, and an icon for a
 * logical link type; nothing is cached, so each call builds new lists.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using torneTec.Common.PropertyGrid;
using torneTec.PlatformManagement.Automation;

namespace torneTec.PlatformObjects.PropertyPages
{
    // The "dummy" extenders are necessary because torneTec does not allow to modify the allowed values in the default property page.
    // A "extended" class for both enums is created that filters the allowed values for the proper devices.
    public static class ECUDiagnosticEnumExtender
    {
        /// <summary>
        /// Protocols carried over CAN, plus UDS on FlexRay, get CAN_FD first, and KWP2000 on CRC
        /// CAN gets CRC_CAN first. Every protocol, including any not listed, ends with plain CAN,
        /// so UDSonISOonCAN yields [CAN_FD, CAN] and any other protocol yields just [CAN].
        /// </summary>
        public static List<ECUDiagnosticsPhysicalConnection> GetAvailablePhysicalConnections(ECUDiagnosticsProtocol value)
        {
            List<ECUDiagnosticsPhysicalConnection> resultValue = new List<ECUDiagnosticsPhysicalConnection>();
            switch (value)
            {
                case ECUDiagnosticsProtocol.ecudPT_KWP2000onCAN:
                case ECUDiagnosticsProtocol.ecudPT_StandardOnCAN:
                case ECUDiagnosticsProtocol.ecudPT_UDSonISOonCAN:
                case ECUDiagnosticsProtocol.ecudPT_UDSonISOonFR:
                case ECUDiagnosticsProtocol.ecudPT_UDSonICC:
                    resultValue.Add(ECUDiagnosticsPhysicalConnection.ecudCAN_FD);
                    break;
                case ECUDiagnosticsProtocol.ecudPT_KWP2000onCRCCAN:
                    resultValue.Add(ECUDiagnosticsPhysicalConnection.ecudCRC_CAN);
                    break;
            }

            resultValue.Add(ECUDiagnosticsPhysicalConnection.ecudCAN);

            return resultValue;
        }

        /// <summary>
        /// For every protocol except UDSonISOonFR, this is the first entry
        /// GetAvailablePhysicalConnections returns; UDSonISOonFR falls to the default, CAN.
        /// </summary>
        public static ECUDiagnosticsPhysicalConnection GetDefaultPhysicalConnection(ECUDiagnosticsProtocol value)
        {
            switch (value)
            {
                case ECUDiagnosticsProtocol.ecudPT_KWP2000onCAN:
                case ECUDiagnosticsProtocol.ecudPT_StandardOnCAN:
                case ECUDiagnosticsProtocol.ecudPT_UDSonISOonCAN:
                case ECUDiagnosticsProtocol.ecudPT_UDSonICC:
                    return ECUDiagnosticsPhysicalConnection.ecudCAN_FD;
                case ECUDiagnosticsProtocol.ecudPT_KWP2000onCRCCAN:
                    return ECUDiagnosticsPhysicalConnection.ecudCRC_CAN;
                default:
                    return ECUDiagnosticsPhysicalConnection.ecudCAN;
            }
        }

        /// <summary>
        /// Only these six protocols are offered to GetAllowedValues; any other member of the enum
        /// never appears in the combo box.
        /// </summary>
        public static List<ECUDiagnosticsProtocol> GetAllowedProtocols()
        {
            List<ECUDiagnosticsProtocol> resultValue = new List<ECUDiagnosticsProtocol>();
            resultValue.Add(ECUDiagnosticsProtocol.ecudPT_UDSonICC);
            resultValue.Add(ECUDiagnosticsProtocol.ecudPT_KWP2000onCAN);
            resultValue.Add(ECUDiagnosticsProtocol.ecudPT_KWP2000onCRCCAN);
            resultValue.Add(ECUDiagnosticsProtocol.ecudPT_StandardOnCAN);
            resultValue.Add(ECUDiagnosticsProtocol.ecudPT_UDSonISOonFR);
            resultValue.Add(ECUDiagnosticsProtocol.ecudPT_UDSonISOonCAN);

            return resultValue;
        }

        // The GetAllowedValues method is used to determine what exactly should be
        // displayed in the protocol property combo box.
        public static Dictionary<int, string> GetAllowedValues(Type enumType)
        {
            Dictionary<int, string> resultValueDictionary = new Dictionary<int, string>();

            // A type other than the two handled enums gets an empty dictionary.
            if (enumType.Equals(typeof(ECUDiagnosticsPhysicalConnection)))
            {
                // Get the currently allowed physical connections.
                List<ECUDiagnosticsPhysicalConnection> physicalConnections = GetAllowedPhysicalConnections();

                // Fill the dictionary.
                foreach (ECUDiagnosticsPhysicalConnection connection in physicalConnections)
                {
                    // Keys are the connections' underlying integer values; Dictionary.Add throws
                    // if two entries share one.
                    resultValueDictionary.Add((int)connection, GetDisplayName(connection));
                }
            }
            else if (enumType.Equals(typeof(ECUDiagnosticsProtocol)))
            {
                // Get the currently allowed protocols.
                List<ECUDiagnosticsProtocol> enabledProtocols = GetAllowedProtocols();

                // Fill the dictionary.
                foreach (ECUDiagnosticsProtocol protocol in enabledProtocols)
                {
                    resultValueDictionary.Add((int)protocol, GetDisplayName(protocol));
                }
            }

            return resultValueDictionary;
        }

        /// <summary>
        /// Unlike GetAvailablePhysicalConnections, this ignores the protocol and always returns all
        /// three connections.
        /// </summary>
        public static List<ECUDiagnosticsPhysicalConnection> GetAllowedPhysicalConnections()
        {
            List<ECUDiagnosticsPhysicalConnection> resultValue = new List<ECUDiagnosticsPhysicalConnection>();
            resultValue.Add(ECUDiagnosticsPhysicalConnection.ecudCAN_FD);
            resultValue.Add(ECUDiagnosticsPhysicalConnection.ecudCRC_CAN);
            resultValue.Add(ECUDiagnosticsPhysicalConnection.ecudCAN);

            return resultValue;
        }
        /// <summary>
        /// Any link type without a case here, including undefined values, gets null, so callers
        /// must cope with a missing image.
        /// </summary>
        public static System.Drawing.Image GetImage(ECUDiagnosticsLogicalLinkType value)
        {
            switch (value)
            {
                case ECUDiagnosticsLogicalLinkType.ecudtProtocol:
                    return DiagDeviceExtensionResources.ECUProtocol;
                case ECUDiagnosticsLogicalLinkType.ecudtFunctionalGroup:
                    return DiagDeviceExtensionResources.ECUFunctionalGroup;
                case ECUDiagnosticsLogicalLinkType.ecudtDatabaseVariant:
                    return DiagDeviceExtensionResources.ECUVariant;
                case ECUDiagnosticsLogicalLinkType.ecudtBaseVariant:
                    return DiagDeviceExtensionResources.ECUBaseVariant;
                default:
                    return null;
            }
        }

        public static string GetDisplayName(Enum value)
        {
            // The member name is also the name of its backing field, which is why GetField can
            // look it up by this string.
            string resultStringValue = value.ToString();

            Type type = value.GetType();
            FieldInfo memberInfo = type.GetField(resultStringValue);

            // The field is null when the value is not a single named member, such as an undefined
            // number; then the ToString text is returned unchanged.
            if (memberInfo != null)
            {
                object[] attr = memberInfo.GetCustomAttributes(true);
                // If several LocalizableEnumDescription attributes are present, the last one found
                // sets the label.
                foreach (object oAttr in attr)
                {
                    LocalizableEnumDescription ResourceDescription = oAttr as LocalizableEnumDescription;

                    if (ResourceDescription != null)
                        resultStringValue = ResourceDescription.DisplayName;
                }
            }

            return resultStringValue;
        }

        /// <summary>
        /// Gives the value of the enum whose display name is the given text, null if none has it.
        /// </summary>
        public static object GetValueOfDisplayName(Type enumType, object displayName)
        {
            // Enum.GetValues throws if enumType is not an enum. The match uses Equals on the label
            // string, so displayName must be a string equal to it exactly, case included. The
            // first member in the returned order that matches is returned, boxed as the enum type.
            foreach (Enum value in Enum.GetValues(enumType))
            {
                if (GetDisplayName(value).Equals(displayName))
                {
                    return value;
                }
            }
            return null;
        }
    }
}
