// Stand-in for the host automation library's interface selections (torneTec.PlatformManagement.Automation):
// which CAN channel or K-Line port a link uses, as scripts see it.
using System.Runtime.InteropServices;

namespace torneTec.PlatformManagement.Automation
{
    /// <summary>
    /// CAN interface selection of a link.
    /// </summary>
    [ComVisible(true)]
    public interface IPmCANInterfaceSelection
    {
        bool AutomaticAssignment { get; set; }
        IPmCANSelectedChannel SelectedChannel { get; }
        IPmCANInterfaceVendors Vendors { get; }
        IPmCANChannels AvailableChannels { get; }
    }

    /// <summary>
    /// The selected CAN channel.
    /// </summary>
    [ComVisible(true)]
    public interface IPmCANSelectedChannel
    {
    }

    /// <summary>
    /// The vendors of CAN interfaces.
    /// </summary>
    [ComVisible(true)]
    public interface IPmCANInterfaceVendors
    {
    }

    /// <summary>
    /// The available CAN channels.
    /// </summary>
    [ComVisible(true)]
    public interface IPmCANChannels
    {
    }

    /// <summary>
    /// K-Line interface selection of a link.
    /// </summary>
    [ComVisible(true)]
    public interface IPmKLineInterfaceSelection
    {
    }
}
