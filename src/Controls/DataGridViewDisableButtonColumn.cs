using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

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

    /// <summary>
    /// Button cell that can be disabled; a disabled cell is drawn greyed out. Clicks still reach
    /// the grid, so handlers check Enabled themselves.
    /// </summary>
    public class DataGridViewDisableButtonCell : DataGridViewButtonCell
    {
        private bool enabled;

        /// <summary>
        /// Constructor for DataGridViewDisableButtonCell, enabled by default
        /// </summary>
        public DataGridViewDisableButtonCell()
        {
            this.enabled = true;
        }

        /// <summary>
        /// Gets or sets whether the button is enabled
        /// </summary>
        public bool Enabled
        {
            get
            {
                return this.enabled;
            }
            set
            {
                this.enabled = value;
            }
        }

        /// <summary>
        /// Copies the cell together with its Enabled state (the grid clones the template for new rows)
        /// </summary>
        public override object Clone()
        {
            DataGridViewDisableButtonCell cell = (DataGridViewDisableButtonCell)base.Clone();
            cell.Enabled = this.enabled;
            return cell;
        }

        /// <summary>
        /// Draws a disabled button with grey text when the cell is disabled, else the normal button
        /// </summary>
        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex,
            DataGridViewElementStates elementState, object value, object formattedValue, string errorText,
            DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
            if (this.enabled)
            {
                base.Paint(graphics, clipBounds, cellBounds, rowIndex, elementState, value, formattedValue, errorText,
                    cellStyle, advancedBorderStyle, paintParts);
                return;
            }

            if ((paintParts & DataGridViewPaintParts.Background) == DataGridViewPaintParts.Background)
            {
                using (SolidBrush background = new SolidBrush(cellStyle.BackColor))
                {
                    graphics.FillRectangle(background, cellBounds);
                }
            }
            if ((paintParts & DataGridViewPaintParts.Border) == DataGridViewPaintParts.Border)
            {
                this.PaintBorder(graphics, clipBounds, cellBounds, cellStyle, advancedBorderStyle);
            }

            // The button fills the cell inside its borders.
            Rectangle borders = this.BorderWidths(advancedBorderStyle);
            Rectangle buttonArea = new Rectangle(cellBounds.X + borders.X, cellBounds.Y + borders.Y,
                cellBounds.Width - borders.X - borders.Width, cellBounds.Height - borders.Y - borders.Height);
            ButtonRenderer.DrawButton(graphics, buttonArea, PushButtonState.Disabled);
            string text = formattedValue as string;
            if (text != null)
            {
                TextRenderer.DrawText(graphics, text, cellStyle.Font, buttonArea, SystemColors.GrayText);
            }
        }
    }
}
