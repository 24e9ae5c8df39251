/*
 * A protocol column for a DataGridView whose cells show a protocol by its display name and let the
 * user pick one from a list. When editing starts, the list is rebuilt from every allowed protocol
 * except ecudPT_Undefined, and the drop-down is sized to the widest name. Formatting turns a
 * protocol into its display name, and parsing turns a display name back into a protocol.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using torneTec.PlatformManagement.Automation;
using torneTec.PlatformObjects.PropertyPages;

namespace torneTec.PlatformObjects.Controls
{
  // Combobox column for protocol values
  public class DataGridViewProtocolComboboxColumn : DataGridViewComboBoxColumn
  {
    public DataGridViewProtocolComboboxColumn()
    {
      // Setting the template here makes each cell this column creates a
      // DataGridViewProtocolComboboxCell.
      this.CellTemplate = new DataGridViewProtocolComboboxCell();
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

  public class DataGridViewProtocolComboboxCell : DataGridViewComboBoxCell
  {
      // Init the editor with available protocols
      public override void InitializeEditingControl(int rowIndex, object initialFormattedValue, DataGridViewCellStyle dataGridViewCellStyle)
      {
          base.InitializeEditingControl(rowIndex, initialFormattedValue, dataGridViewCellStyle);

          ComboBox comboBox = this.DataGridView.EditingControl as ComboBox;
          if (comboBox != null)
          {
              // The data source is cleared first because a combo box bound to a data source does
              // not allow its Items list to be changed directly.
              comboBox.DataSource = null;
              comboBox.Items.Clear();
              int maxwid = 0;
              string itemdisp;
              foreach (ECUDiagnosticsProtocol protocol in ECUDiagnosticEnumExtender.GetAllowedProtocols())
              {
                  if (protocol != ECUDiagnosticsProtocol.ecudPT_Undefined)
                  {
                      itemdisp = ECUDiagnosticEnumExtender.GetDisplayName(protocol);
                      // maxwid keeps the widest name in pixels, measured in the combo box's font;
                      // for example, names measuring 40 and 85 give 85.
                      maxwid = Math.Max(TextRenderer.MeasureText(itemdisp, comboBox.Font).Width, maxwid);
                      comboBox.Items.Add(new DiagnosticsLocalizedEnumWrapper(protocol, itemdisp));
                  }
              }

              this.DropDownWidth = maxwid;
              // The item list was just rebuilt, so the shown text is set again from the cell's
              // formatted value.
              comboBox.Text = initialFormattedValue.ToString();
          }
      }

      // A raw protocol value shows its display name, as the physical connection cell does.
      protected override object GetFormattedValue(object value, int rowIndex, ref DataGridViewCellStyle cellStyle,
          TypeConverter valueTypeConverter, TypeConverter formattedValueTypeConverter, DataGridViewDataErrorContexts context)
      {
          // Any value that is not a protocol goes to the base formatter unchanged.
          if (value is ECUDiagnosticsProtocol)
          {
              return ECUDiagnosticEnumExtender.GetDisplayName((ECUDiagnosticsProtocol)value);
          }
          return base.GetFormattedValue(value, rowIndex, ref cellStyle, valueTypeConverter, formattedValueTypeConverter, context);
      }

      // A display name is parsed back to its protocol; Mono's cell parses with the enum's converter
      // and ignores ValueMember.
      public override object ParseFormattedValue(object formattedValue, DataGridViewCellStyle cellStyle,
          TypeConverter formattedValueTypeConverter, TypeConverter valueTypeConverter)
      {
          // GetValueOfDisplayName yields null when the text matches no display name, and the base
          // parser then handles the text.
          return ECUDiagnosticEnumExtender.GetValueOfDisplayName(typeof(ECUDiagnosticsProtocol), formattedValue)
              ?? base.ParseFormattedValue(formattedValue, cellStyle, formattedValueTypeConverter, valueTypeConverter);
      }
  }
}
