// Stand-in for the host program's help access interface of controls and pages with a help topic.
namespace torneTec.Common.HelpAccess
{
    /// <summary>
    /// Provides the help topic ID of a control or page.
    /// </summary>
    public interface IHelpIDSupporter
    {
        int HelpID { get; }
    }
}
