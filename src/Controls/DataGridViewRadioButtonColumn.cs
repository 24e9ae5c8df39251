/*
 * Shows a bool cell as a radio-button glyph centred in a DataGridView cell instead of text. A
 * click on the cell content flips the value, sets m_ValueChanged and marks the grid's current cell
 * dirty. The IDataGridViewEditingCell members then return that flag and the raw Value to the grid,
 * so the cell acts as its own editor with no hosted editing control. Values that are not bool fall
 * back to base sizing, and only the background and border are painted.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

namespace torneTec.PlatformObjects.Controls
{
    internal class DataGridViewRadioButtonColumn : DataGridViewColumn
    {
        /// <summary>
        /// Passing a new radio-button cell as the template means rows created by the grid get this
        /// cell type.
        /// </summary>
        public DataGridViewRadioButtonColumn()
            : base(new DataGridViewRadioButtonCell())
        {
        }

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

    internal class DataGridViewRadioButtonCell : DataGridViewTextBoxCell, IDataGridViewEditingCell
    {
        /// <summary>
        /// Set by OnContentClick; the grid reads and clears it through EditingCellValueChanged.
        /// </summary>
        bool m_ValueChanged;

        public override object DefaultNewRowValue
        {
            get
            {
                // New rows start unchecked, so the bool cast in OnContentClick has a value to work
                // on.
                return false;
            }
        }

        public override Type EditType
        {
            get
            {
                // No editing control is hosted; the cell handles editing itself through
                // IDataGridViewEditingCell.
                return null;
            }
        }

        public override Type ValueType
        {
            get
            {
                return typeof(bool);
            }
        }


        public override object ParseFormattedValue(object formattedValue, DataGridViewCellStyle cellStyle, TypeConverter formattedValueTypeConverter, TypeConverter valueTypeConverter)
        {
            // A bool goes through unchanged; any other value is parsed by the text box base logic.
            if (formattedValue is bool)
            {
                return formattedValue;
            }
            else
            {
                return base.ParseFormattedValue(formattedValue, cellStyle, formattedValueTypeConverter, valueTypeConverter);
            }
        }

        protected override Size GetPreferredSize(Graphics graphics, DataGridViewCellStyle cellStyle, int rowIndex, Size constraintSize)
        {
            object value = GetValue(rowIndex);
            if (!(value is bool))
            {
                return base.GetPreferredSize(graphics, cellStyle, rowIndex, constraintSize);
            }
            else
            {
                System.Windows.Forms.VisualStyles.RadioButtonState glyphState = (bool)value == true ? System.Windows.Forms.VisualStyles.RadioButtonState.CheckedNormal : System.Windows.Forms.VisualStyles.RadioButtonState.UncheckedNormal;
                Size size = System.Windows.Forms.RadioButtonRenderer.GetGlyphSize(graphics, glyphState);
                // Padding is added around the glyph size; for example, a 13x13 glyph with padding
                // 2 on every side gives 17x17.
                size.Width = size.Width + cellStyle.Padding.Left + cellStyle.Padding.Right;
                size.Height = size.Height + cellStyle.Padding.Top + cellStyle.Padding.Bottom;
                return size;
            }
        }

        protected override void Paint(
            Graphics graphics,
            Rectangle clipBounds,
            Rectangle cellBounds,
            int rowIndex,
            DataGridViewElementStates cellState,
            object value,
            object formattedValue,
            string errorText,
            DataGridViewCellStyle cellStyle,
            DataGridViewAdvancedBorderStyle advancedBorderStyle,
            DataGridViewPaintParts paintParts)
        {
            // Draw the cell background.
            Brush b = new SolidBrush(cellStyle.BackColor);
            graphics.FillRectangle(b, cellBounds);
            b.Dispose();
            // Draw the cell borders.
            PaintBorder(graphics, clipBounds, cellBounds, cellStyle, advancedBorderStyle);

            // Calculate the area in which to draw the radio button.
            if (!(value is bool))
            {
                // For a non-bool value the cell stays blank apart from background and border.
                return;
            }
            System.Windows.Forms.VisualStyles.RadioButtonState glyphState = (bool)value == true ? System.Windows.Forms.VisualStyles.RadioButtonState.CheckedNormal : System.Windows.Forms.VisualStyles.RadioButtonState.UncheckedNormal;
            Size size = System.Windows.Forms.RadioButtonRenderer.GetGlyphSize(
                graphics,
                glyphState);
            // Integer centring: a cell 100 wide with a 13-wide glyph starts the glyph (100 - 13) /
            // 2 = 43 pixels from the left.
            System.Windows.Forms.RadioButtonRenderer.DrawRadioButton(graphics,
                new Point(cellBounds.X + (cellBounds.Width - size.Width) / 2,
                    cellBounds.Y + (cellBounds.Height - size.Height) / 2),
                glyphState);
        }

        protected override void OnContentClick(DataGridViewCellEventArgs e)
        {
            base.OnContentClick(e);
            // Set before Value changes so the grid sees the edit flagged when it reacts to the new
            // value.
            m_ValueChanged = true;
            Value = !((bool)(Value));
            // Marks the current cell as edited, so the grid can commit the new value through the
            // editing-cell members.
            DataGridView.NotifyCurrentCellDirty(true);
        }

        #region IDataGridViewEditingCell Members

        public object EditingCellFormattedValue
        {
            get
            {
                return Value;
            }
            // The setter ignores its input; the formatted value is always read back from Value.
            set
            {
                //nothing to set here.
            }
        }

        public bool EditingCellValueChanged
        {
            get
            {
                return m_ValueChanged;
            }
            set
            {
                m_ValueChanged = value;
            }
        }

        /// <summary>
        /// Returns the raw Value for every context.
        /// </summary>
        public object GetEditingCellFormattedValue(DataGridViewDataErrorContexts context)
        {
            return Value;
        }

        public void PrepareEditingCellForEdit(bool selectAll)
        {
            // nothing to prepare
        }

        #endregion
    }
}
