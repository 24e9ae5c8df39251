// Stand-in for the host property grid's enum editor (torneTec.Visualization.PropertyGrid): a drop-down
// list of the enum values the edited object allows through IRestrictEnumeration.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using torneTec.Common.PropertyGrid;

namespace torneTec.Visualization.PropertyGrid
{
    /// <summary>
    /// Offers the allowed values of an enum property, shown with their LocalizableEnumDescription names.
    /// </summary>
    public class RestrictedEnumUITypeEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            IWindowsFormsEditorService service = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
            ListBox list = new ListBox();
            list.BorderStyle = BorderStyle.None;
            foreach (object allowed in this.GetAllowedValues(context))
            {
                int index = list.Items.Add(new Choice(allowed));
                if (allowed.Equals(value))
                {
                    list.SelectedIndex = index;
                }
            }
            list.Height = list.PreferredHeight;
            list.Click += delegate { service.CloseDropDown(); };
            service.DropDownControl(list);
            return list.SelectedItem != null ? ((Choice)list.SelectedItem).Value : value;
        }

        /// <summary>
        /// Gets the values of the property's enum that the edited object (the first of the grid's
        /// selected objects) allows; all values if it does not restrict them.
        /// </summary>
        public List<object> GetAllowedValues(ITypeDescriptorContext context)
        {
            object[] instances = context.Instance as object[];
            IRestrictEnumeration restriction = (instances != null ? instances[0] : context.Instance) as IRestrictEnumeration;
            Type enumType = context.PropertyDescriptor.PropertyType;
            List<object> result = new List<object>();
            foreach (object enumValue in Enum.GetValues(enumType))
            {
                if (restriction == null || restriction.IsValidEnumValue(context.PropertyDescriptor.Name, enumType, enumValue))
                {
                    result.Add(enumValue);
                }
            }
            return result;
        }

        /// <summary>
        /// Gets the name shown for an enum value.
        /// </summary>
        public static string GetDisplayName(object enumValue)
        {
            FieldInfo field = enumValue.GetType().GetField(enumValue.ToString());
            LocalizableEnumDescription description = field == null ? null :
                (LocalizableEnumDescription)Attribute.GetCustomAttribute(field, typeof(LocalizableEnumDescription));
            return description != null ? description.DisplayName : enumValue.ToString();
        }

        /// <summary>
        /// An entry of the list.
        /// </summary>
        private class Choice
        {
            public Choice(object value)
            {
                this.Value = value;
            }

            public object Value { get; private set; }

            public override string ToString()
            {
                return GetDisplayName(this.Value);
            }
        }
    }
}
