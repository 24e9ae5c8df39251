// Stand-in for the sibling K-Line platform's interface selection dialog (torneTec.PlatformObjects.KLine):
// lists automatic assignment and the available K-Line channels and writes the one chosen with OK to the
// selection; a test chooses through ChooseChannel.
namespace torneTec.PlatformObjects.KLine
{
    /// <summary>
    /// Lets the user choose the K-Line channel of a K-Line interface selection.
    /// </summary>
    public class KLineInterfaceSelectionDialog : ChannelSelectionDialog<KLineSelectedChannelIdentity>
    {
        private PmKLineInterfaceSelection interfaceSelection;

        /// <summary>
        /// Offers automatic assignment and each available channel, the current selection selected.
        /// </summary>
        public KLineInterfaceSelectionDialog(torneTec.PlatformManagement.Automation.IPmKLineInterfaceSelection interfaceSelection)
            : base("K-Line Interface Selection")
        {
            this.interfaceSelection = (PmKLineInterfaceSelection)interfaceSelection;
            KLineSelectedChannelIdentity current = this.interfaceSelection.SelectedChannel;

            KLineSelectedChannelIdentity automatic;
            KLineSelectedChannelIdentity.InitData(out automatic);
            automatic.AutomaticAssignment = true;
            this.AddChannel(automatic, current.AutomaticAssignment);
            foreach (KLineChannelIdentity channel in this.interfaceSelection.AvailableChannels)
            {
                KLineSelectedChannelIdentity choice;
                KLineSelectedChannelIdentity.InitData(out choice);
                choice.Channel = channel;
                this.AddChannel(choice, !current.AutomaticAssignment && channel.Equals(current.Channel));
            }
        }

        protected override void Accept(KLineSelectedChannelIdentity channel)
        {
            this.interfaceSelection.SelectedChannel = channel;
        }
    }
}
