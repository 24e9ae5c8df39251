// Stand-in for the sibling K-Line platform's interface selection (torneTec.PlatformObjects.KLine) and its
// factory: it lists the platform's K-Line channels and writes the chosen one to the platform.
using System.Runtime.InteropServices;
using torneTec.PlatformManagement.Automation;

namespace torneTec.PlatformObjects.KLine
{
    /// <summary>
    /// Creates K-Line interface selections.
    /// </summary>
    public static class KLineInterfaceSelectionFactory
    {
        public static IKLineInterfaceSelectionAccess CreateKLineInterfaceSelectionInstance(IKLinePlatform platform)
        {
            return new PmKLineInterfaceSelection(platform);
        }
    }

    /// <summary>
    /// K-Line interface selection of a platform.
    /// </summary>
    [ComDefaultInterface(typeof(IPmKLineInterfaceSelection))]
    [ClassInterface(ClassInterfaceType.AutoDispatch)]
    [ComVisible(true)]
    public class PmKLineInterfaceSelection : IPmKLineInterfaceSelection, IKLineInterfaceSelectionAccess
    {
        private IKLinePlatform platform;
        private KLineChannelIdentity[] availableChannels = new KLineChannelIdentity[0];
        private KLineSelectedChannelIdentity selectedChannel;

        public PmKLineInterfaceSelection(IKLinePlatform platform)
        {
            this.platform = platform;
            KLineSelectedChannelIdentity.InitData(out this.selectedChannel);
        }

        public bool Valid { get; set; }

        public IPmKLineInterfaceSelection KLineInterfaceSelection
        {
            get
            {
                return this;
            }
        }

        /// <summary>
        /// The channels read by the last <see cref="UpdateAvailableChannelsAndCurrentSelection"/>.
        /// </summary>
        public KLineChannelIdentity[] AvailableChannels
        {
            get
            {
                return this.availableChannels;
            }
        }

        /// <summary>
        /// The selected channel; setting it writes it to the platform.
        /// </summary>
        public KLineSelectedChannelIdentity SelectedChannel
        {
            get
            {
                return this.selectedChannel;
            }
            set
            {
                this.platform.SelectedChannel = value;
                this.UpdateAvailableChannelsAndCurrentSelection();
            }
        }

        /// <summary>
        /// Reads the platform's channels and selection; while it is connected to a channel, that channel.
        /// </summary>
        public void UpdateAvailableChannelsAndCurrentSelection()
        {
            this.availableChannels = this.platform.AvailableKLineChannels;
            this.selectedChannel = this.platform.SelectedChannel;
            if (this.platform.ConnectionState == ConnectionState.Connected && this.platform.IsPlatformConnectedToHardware)
            {
                this.selectedChannel.AutomaticAssignment = false;
                this.selectedChannel.Channel = this.platform.ConnectedChannel;
            }
        }
    }
}
