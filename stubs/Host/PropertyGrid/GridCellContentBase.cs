// Stand-in for the host property grid's owner-drawn cell content (torneTec.Visualization.PropertyGrid):
// the grid fills in the property value and the cell bounds, then calls Draw.
using System.Drawing;
using System.Windows.Forms;

namespace torneTec.Visualization.PropertyGrid
{
    /// <summary>
    /// Draws the value cell of a property marked with <see cref="OwnerDrawCellAttribute"/>.
    /// </summary>
    public abstract class GridCellContentBase
    {
        protected GridCellContentBase()
        {
            this.PropertyHolder = new GridPropertyHolder();
            this.Cell = new GridCell();
        }

        /// <summary>
        /// Gets the property whose value is drawn.
        /// </summary>
        public GridPropertyHolder PropertyHolder { get; private set; }

        /// <summary>
        /// Gets the cell drawn into.
        /// </summary>
        public GridCell Cell { get; private set; }

        public abstract void Draw(PaintEventArgs e);
    }

    /// <summary>
    /// The value of the property shown in a cell.
    /// </summary>
    public class GridPropertyHolder
    {
        public object Value { get; set; }
    }

    /// <summary>
    /// A cell of the grid.
    /// </summary>
    public class GridCell
    {
        public Rectangle Bounds { get; set; }
    }
}
