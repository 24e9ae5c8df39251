using System.Windows.Forms;

namespace torneTec.PlatformObjects.Controls
{
    /// <summary>
    /// Defines a colum for a data grid as DataGridViewDisableButtonCell
    /// </summary>
    public class DataGridViewDisableButtonColumn : DataGridViewButtonColumn
    {
        /// <summary>
        /// Constructor for DataGridViewDisableButtonColumn
        /// </summary>
        public DataGridViewDisableButtonColumn()
        {
            // Every new cell in this column is cloned from this template, so all cells become
            // disable-able button cells.
            this.CellTemplate = new DataGridViewDisableButtonCell();
        }


        /// <summary>
        /// Gets or sets the cell template used for new cells of this column
        /// </summary>
        public override DataGridViewCell CellTemplate
        {
            get
            {
                return base.CellTemplate;
            }
            set
            {
                base.CellTemplate = value;
            }
        }
    }
}
