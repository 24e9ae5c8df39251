// Stand-in for the sibling CAN platform's interface selection dialog (torneTec.PlatformObjects.CAN): lists
// automatic assignment and the available CAN channels; a test chooses through ChooseChannel.
namespace torneTec.PlatformObjects.CAN
{
    /// <summary>
    /// Lets the user choose the CAN channel of a CAN interface selection.
    /// </summary>
    public class DSCANInterfaceSelectionDialog : ChannelSelectionDialog<CANSelectedChannelIdentity>
    {
        private CANSelectedChannelIdentity selectedChannel;

        /// <summary>
        /// Offers automatic assignment and each available channel, the current selection selected.
        /// </summary>
        public DSCANInterfaceSelectionDialog(PmCANInterfaceSelection interfaceSelection)
            : base("CAN Interface Selection")
        {
            this.selectedChannel = (CANSelectedChannelIdentity)interfaceSelection.SelectedChannel;

            CANSelectedChannelIdentity automatic = new CANSelectedChannelIdentity();
            automatic.AutomaticAssignment = true;
            this.AddChannel(automatic, this.selectedChannel.AutomaticAssignment);
            foreach (CANChannelIdentity channel in (PmCANChannels)interfaceSelection.AvailableChannels)
            {
                CANSelectedChannelIdentity choice = new CANSelectedChannelIdentity();
                choice.Channel = channel;
                this.AddChannel(choice, !this.selectedChannel.AutomaticAssignment && channel.Equals(this.selectedChannel.Channel));
            }
        }

        /// <summary>
        /// The channel chosen with OK.
        /// </summary>
        public CANSelectedChannelIdentity GetSelectedChannel()
        {
            return this.selectedChannel;
        }

        protected override void Accept(CANSelectedChannelIdentity channel)
        {
            this.selectedChannel = channel;
        }
    }
}
