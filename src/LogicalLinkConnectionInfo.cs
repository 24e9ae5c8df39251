/*
 * Holds the settings for one logical-link connection: validity, serial port name and index, CAN
 * channel, interface name, type and card index, and an offline user ID. InitData resets an
 * instance to false, empty strings and zeros.
 */
using System;

namespace torneTec.PlatformObjects
{
    public struct LogicalLinkConnectionInfo
    {
        public Boolean Valid;
        public String ComPort;
        public Int32 SelectedComPort;
        public Int32 CanChannel;
        public String OfflineUserID;
        public String CanInterface;
        public Int32 CanInterfaceType;
        public Int32 CanCardIndex;

        /// <summary>
        /// Because info is an out parameter, every field must be assigned here before return, so a
        /// new field also has to be set in this method.
        /// </summary>
        public static void InitData(out LogicalLinkConnectionInfo info)
        {
            info.Valid = false;
            info.ComPort = string.Empty;
            info.SelectedComPort = 0;
            info.CanChannel = 0;
            info.OfflineUserID = string.Empty;
            info.CanInterface = string.Empty;
            info.CanInterfaceType = 0;
            info.CanCardIndex = 0;
        }
    }
 }
