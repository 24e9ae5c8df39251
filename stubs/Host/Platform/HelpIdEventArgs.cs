// Stand-in for the host program's help request arguments that carry a help topic ID.
using System.Drawing;
using System.Windows.Forms;

namespace torneTec.PlatformBase
{
    /// <summary>
    /// A help request for a help topic ID.
    /// </summary>
    public class HelpIdEventArgs : HelpEventArgs
    {
        public HelpIdEventArgs(int helpId)
            : base(Point.Empty)
        {
            this.HelpId = helpId;
        }

        /// <summary>
        /// Gets the help topic ID.
        /// </summary>
        public int HelpId { get; private set; }
    }
}
