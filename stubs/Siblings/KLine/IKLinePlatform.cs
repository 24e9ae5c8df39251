// Stand-in for the sibling K-Line platform's interfaces and channel identities (torneTec.PlatformObjects.KLine):
// a platform with a K-Line connection implements IKLinePlatform; its K-Line interface selection works on it.
using System;
using torneTec.PlatformManagement.Automation;

namespace torneTec.PlatformObjects.KLine
{
    /// <summary>
    /// What a platform with a K-Line connection offers its K-Line interface selection.
    /// </summary>
    public interface IKLinePlatform
    {
        ConnectionState ConnectionState { get; }

        /// <summary>
        /// True if a K-Line channel is in use (<see cref="ConnectedChannel"/>).
        /// </summary>
        bool IsPlatformConnectedToHardware { get; }

        KLineSelectedChannelIdentity SelectedChannel { get; set; }

        KLineChannelIdentity ConnectedChannel { get; }

        KLineChannelIdentity[] AvailableKLineChannels { get; }
    }

    /// <summary>
    /// The platform's access to its K-Line interface selection.
    /// </summary>
    public interface IKLineInterfaceSelectionAccess
    {
        bool Valid { get; set; }

        void UpdateAvailableChannelsAndCurrentSelection();

        IPmKLineInterfaceSelection KLineInterfaceSelection { get; }
    }

    /// <summary>
    /// One K-Line channel: a channel of a K-Line interface, or a COM port.
    /// </summary>
    public struct KLineChannelIdentity
    {
        public int ChannelIndex;
        public string InterfaceName;
        public string InterfaceSerialNumber;
        public string VendorName;

        /// <summary>
        /// Channel 0 with empty names.
        /// </summary>
        public static void InitData(out KLineChannelIdentity channel)
        {
            channel.ChannelIndex = 0;
            channel.InterfaceName = String.Empty;
            channel.InterfaceSerialNumber = String.Empty;
            channel.VendorName = String.Empty;
        }

        /// <summary>
        /// e.g. "DCI-KLine1 (S/N: 100900471) (torneTec)" or "COM1 (System COM Ports)".
        /// </summary>
        public override string ToString()
        {
            string text = this.InterfaceName;
            if (this.InterfaceSerialNumber.Length > 0)
            {
                text += " (S/N: " + this.InterfaceSerialNumber + ")";
            }
            return text + " (" + this.VendorName + ")";
        }
    }

    /// <summary>
    /// The selected K-Line channel, or automatic assignment.
    /// </summary>
    public struct KLineSelectedChannelIdentity
    {
        public bool AutomaticAssignment;
        public KLineChannelIdentity Channel;

        /// <summary>
        /// No automatic assignment, empty channel.
        /// </summary>
        public static void InitData(out KLineSelectedChannelIdentity selectedChannel)
        {
            selectedChannel.AutomaticAssignment = false;
            KLineChannelIdentity.InitData(out selectedChannel.Channel);
        }

        public override string ToString()
        {
            return this.AutomaticAssignment ? "Automatic" : this.Channel.ToString();
        }
    }
}
