using System;
using System.ComponentModel;
using System.Windows.Forms;
using torneTec.PlatformManagement.Automation;
using torneTec.PlatformObjects.PropertyPages;

namespace torneTec.PlatformObjects.Controls
{
    /// <summary>
    /// Combobox column for physical connection values
    /// </summary>
    public class DataGridViewECUPhysicalConnectionComboBoxColumn : DataGridViewComboBoxColumn
    {
        /// <summary>
        /// Constructor for DataGridViewECUPhysicalConnectionComboBoxColumn
        /// </summary>
        public DataGridViewECUPhysicalConnectionComboBoxColumn()
        {
            this.CellTemplate = new DataGridViewECUPhysicalConnectionComboBoxCell();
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
    /// Combobox cell that rebuilds its editor list each time editing starts, with the physical
    /// connections available for the protocol of its row.
    /// </summary>
    public class DataGridViewECUPhysicalConnectionComboBoxCell : DataGridViewComboBoxCell
    {
        /// <summary>
        /// Init the editor with the physical connections available for the row's protocol
        /// </summary>
        public override void InitializeEditingControl(int rowIndex, object initialFormattedValue, DataGridViewCellStyle dataGridViewCellStyle)
        {
            base.InitializeEditingControl(rowIndex, initialFormattedValue, dataGridViewCellStyle);

            ComboBox comboBox = this.DataGridView.EditingControl as ComboBox;
            if (comboBox != null)
            {
                // The editing control is reused between cells, so the data source and old items are
                // cleared before refilling.
                comboBox.DataSource = null;
                comboBox.Items.Clear();
                int maxwid = 0;
                string itemdisp;
                foreach (ECUDiagnosticsPhysicalConnection connection in ECUDiagnosticEnumExtender.GetAvailablePhysicalConnections(this.GetRowProtocol(rowIndex)))
                {
                    itemdisp = ECUDiagnosticEnumExtender.GetDisplayName(connection);
                    maxwid = Math.Max(TextRenderer.MeasureText(itemdisp, comboBox.Font).Width, maxwid);
                    comboBox.Items.Add(new DiagnosticsLocalizedEnumWrapper(connection, itemdisp));
                }

                comboBox.DropDownWidth = Math.Max(maxwid, comboBox.Width);
                // Selects the item of the cell's current text, if it is offered.
                comboBox.Text = initialFormattedValue.ToString();
            }
        }

        /// <summary>
        /// A raw connection value shows its display name, also when it is not among the column's
        /// items (e.g. a simulated connection in the conflict dialog).
        /// </summary>
        protected override object GetFormattedValue(object value, int rowIndex, ref DataGridViewCellStyle cellStyle,
            TypeConverter valueTypeConverter, TypeConverter formattedValueTypeConverter, DataGridViewDataErrorContexts context)
        {
            if (value is ECUDiagnosticsPhysicalConnection)
            {
                return ECUDiagnosticEnumExtender.GetDisplayName((ECUDiagnosticsPhysicalConnection)value);
            }
            return base.GetFormattedValue(value, rowIndex, ref cellStyle, valueTypeConverter, formattedValueTypeConverter, context);
        }

        /// <summary>
        /// A display name is parsed back to its connection; Mono's cell parses with the enum's
        /// converter and ignores ValueMember.
        /// </summary>
        public override object ParseFormattedValue(object formattedValue, DataGridViewCellStyle cellStyle,
            TypeConverter formattedValueTypeConverter, TypeConverter valueTypeConverter)
        {
            return ECUDiagnosticEnumExtender.GetValueOfDisplayName(typeof(ECUDiagnosticsPhysicalConnection), formattedValue)
                ?? base.ParseFormattedValue(formattedValue, cellStyle, formattedValueTypeConverter, valueTypeConverter);
        }

        /// <summary>
        /// The protocol of the row is the value of its protocol cell (undefined if it has none).
        /// </summary>
        private ECUDiagnosticsProtocol GetRowProtocol(int rowIndex)
        {
            foreach (DataGridViewCell cell in this.DataGridView.Rows[rowIndex].Cells)
            {
                if (cell.Value is ECUDiagnosticsProtocol)
                {
                    return (ECUDiagnosticsProtocol)cell.Value;
                }
            }
            return ECUDiagnosticsProtocol.ecudPT_Undefined;
        }
    }
}
