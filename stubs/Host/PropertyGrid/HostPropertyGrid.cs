// Stand-in for the host program's property grid: a WinForms PropertyGrid that shows the rows the way
// the host's grid does (localized texts, SortOrder, IPropertyGridBaseList items as rows,
// DependencyInvokeBinding, action buttons, owner-drawn cells, editors given object[] instances).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

namespace torneTec.Visualization.PropertyGrid
{
    /// <summary>
    /// Property grid of the host program.
    /// </summary>
    public class HostPropertyGrid : System.Windows.Forms.PropertyGrid
    {
        public HostPropertyGrid()
        {
            // Categorized without alphabetical sorting keeps the SortOrder of the rows.
            this.PropertySort = PropertySort.Categorized;
        }

        /// <summary>
        /// Gets or sets the object shown in the grid.
        /// </summary>
        public new object SelectedObject
        {
            get
            {
                HostGridObject shown = base.SelectedObject as HostGridObject;
                return shown != null ? shown.Target : base.SelectedObject;
            }
            set
            {
                // Unlike WinForms PropertyGrid, whose SelectedObject returns the object that was
                // set, the base property here holds a HostGridObject wrapper; only this hiding
                // property unwraps it, so code that reads SelectedObject through a PropertyGrid
                // reference gets the wrapper.
                base.SelectedObject = value == null ? null : new HostGridObject(this, value);
            }
        }

        /// <summary>
        /// Gets the rows the grid shows for an object: the items of an IPropertyGridBaseList, else
        /// its browsable properties ordered by SortOrder. Values are read and written, and editors
        /// are taken, through these rows as the grid does.
        /// </summary>
        public PropertyDescriptorCollection GetRows(object component)
        {
            return this.GetRows(component, new Attribute[] { BrowsableAttribute.Yes });
        }

        internal PropertyDescriptorCollection GetRows(object component, Attribute[] attributes)
        {
            List<PropertyDescriptor> rows = new List<PropertyDescriptor>();
            IPropertyGridBaseList list = component as IPropertyGridBaseList;
            if (list != null)
            {
                for (int i = 0; i < list.Count; i++)
                {
                    rows.Add(new ListItemRow(this, list, i));
                }
                return new PropertyDescriptorCollection(rows.ToArray());
            }
            foreach (PropertyDescriptor property in TypeDescriptor.GetProperties(component, attributes))
            {
                rows.Add(new HostRow(this, component, property));
            }
            return new PropertyDescriptorCollection(rows.OrderBy(SortOrderOf).ToArray());
        }

        /// <summary>
        /// Shows the new state of every row (read-only states, lists) after a value was set.
        /// </summary>
        protected override void OnPropertyValueChanged(PropertyValueChangedEventArgs e)
        {
            base.OnPropertyValueChanged(e);
            this.Refresh();
        }

        private static int SortOrderOf(PropertyDescriptor property)
        {
            SortOrderAttribute sortOrder = (SortOrderAttribute)property.Attributes[typeof(SortOrderAttribute)];
            return sortOrder != null ? sortOrder.Order : int.MaxValue;
        }

        /// <summary>
        /// Refreshes the grid once the current event is done (after a modal editor).
        /// </summary>
        private void RefreshLater()
        {
            if (this.IsHandleCreated)
            {
                this.BeginInvoke((MethodInvoker)this.Refresh);
            }
        }

        /// <summary>
        /// The selected object as the grid sees it: its properties are the host rows.
        /// </summary>
        private class HostGridObject : ICustomTypeDescriptor
        {
            private readonly HostPropertyGrid grid;

            public HostGridObject(HostPropertyGrid grid, object target)
            {
                this.grid = grid;
                this.Target = target;
            }

            public object Target { get; private set; }

            public PropertyDescriptorCollection GetProperties(Attribute[] attributes)
            {
                return this.grid.GetRows(this.Target, attributes);
            }

            public PropertyDescriptorCollection GetProperties()
            {
                return this.grid.GetRows(this.Target);
            }

            /// <summary>
            /// Returns this wrapper: the host rows read and write the target themselves, and a
            /// grid that asks the owner for its properties again gets the host rows.
            /// </summary>
            public object GetPropertyOwner(PropertyDescriptor pd)
            {
                return this;
            }

            public AttributeCollection GetAttributes()
            {
                return TypeDescriptor.GetAttributes(this.Target);
            }

            public string GetClassName()
            {
                return TypeDescriptor.GetClassName(this.Target);
            }

            public string GetComponentName()
            {
                return TypeDescriptor.GetComponentName(this.Target);
            }

            public TypeConverter GetConverter()
            {
                return TypeDescriptor.GetConverter(this.Target);
            }

            public EventDescriptor GetDefaultEvent()
            {
                return null;
            }

            public PropertyDescriptor GetDefaultProperty()
            {
                return null;
            }

            public object GetEditor(Type editorBaseType)
            {
                return TypeDescriptor.GetEditor(this.Target, editorBaseType);
            }

            public EventDescriptorCollection GetEvents(Attribute[] attributes)
            {
                return EventDescriptorCollection.Empty;
            }

            public EventDescriptorCollection GetEvents()
            {
                return EventDescriptorCollection.Empty;
            }
        }

        /// <summary>
        /// A property of an object.
        /// </summary>
        private class HostRow : PropertyDescriptor
        {
            private readonly HostPropertyGrid grid;
            private readonly object owner;
            private readonly PropertyDescriptor property;

            public HostRow(HostPropertyGrid grid, object owner, PropertyDescriptor property)
                : base(property)
            {
                this.grid = grid;
                this.owner = owner;
                this.property = property;
            }

            public override Type ComponentType
            {
                get { return this.property.ComponentType; }
            }

            public override Type PropertyType
            {
                get { return this.property.PropertyType; }
            }

            /// <summary>
            /// Gets whether the row is read-only: the property has no setter or its
            /// DependencyInvokeBinding does not hold.
            /// </summary>
            public override bool IsReadOnly
            {
                get { return this.property.IsReadOnly || !this.IsBindingSatisfied; }
            }

            public override TypeConverter Converter
            {
                get
                {
                    ActionButtonAttribute actionButton = (ActionButtonAttribute)this.Attributes[typeof(ActionButtonAttribute)];
                    return new HostConverter(this.grid, this.property.Converter, actionButton != null ? actionButton.ButtonText : null,
                        typeof(IPropertyGridBaseList).IsAssignableFrom(this.PropertyType));
                }
            }

            private bool IsBindingSatisfied
            {
                get
                {
                    DependencyInvokeBindingAttribute binding = (DependencyInvokeBindingAttribute)this.Attributes[typeof(DependencyInvokeBindingAttribute)];
                    if (binding == null)
                    {
                        return true;
                    }
                    PropertyDescriptor bound = TypeDescriptor.GetProperties(this.owner)[binding.PropertyName];
                    return object.Equals(bound.GetValue(this.owner), binding.ExpectedValue);
                }
            }

            public override object GetValue(object component)
            {
                return this.property.GetValue(this.owner);
            }

            public override void SetValue(object component, object value)
            {
                this.property.SetValue(this.owner, value);
            }

            /// <summary>
            /// Unlike a reflected property, which the WinForms grid can reset to its DefaultValue,
            /// reset is always off here and ResetValue does nothing.
            /// </summary>
            public override bool CanResetValue(object component)
            {
                return false;
            }

            public override void ResetValue(object component)
            {
            }

            /// <summary>
            /// Always false, so the WinForms grid never shows a value in bold as differing from its
            /// default.
            /// </summary>
            public override bool ShouldSerializeValue(object component)
            {
                return false;
            }

            /// <summary>
            /// Gets the editor: the property's own (while the binding holds), a button for an
            /// ActionButton property that can be set, the painter of an OwnerDrawCell property.
            /// </summary>
            public override object GetEditor(Type editorBaseType)
            {
                if (editorBaseType != typeof(UITypeEditor))
                {
                    return this.property.GetEditor(editorBaseType);
                }
                UITypeEditor editor = this.IsBindingSatisfied ? (UITypeEditor)this.property.GetEditor(editorBaseType) : null;
                bool actionButton = this.Attributes[typeof(ActionButtonAttribute)] != null && !this.IsReadOnly;
                OwnerDrawCellAttribute ownerDraw = (OwnerDrawCellAttribute)this.Attributes[typeof(OwnerDrawCellAttribute)];
                if (editor == null && !actionButton && ownerDraw == null)
                {
                    return null;
                }
                return new HostEditor(this, editor, actionButton, ownerDraw != null ? ownerDraw.CellType : null);
            }

            /// <summary>
            /// Wraps the property's editor: gives it the owner as object[] in context.Instance.
            /// </summary>
            private class HostEditor : UITypeEditor
            {
                private readonly HostRow row;
                private readonly UITypeEditor editor;
                private readonly bool actionButton;
                private readonly Type cellType;

                public HostEditor(HostRow row, UITypeEditor editor, bool actionButton, Type cellType)
                {
                    this.row = row;
                    this.editor = editor;
                    this.actionButton = actionButton;
                    this.cellType = cellType;
                }

                public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
                {
                    if (this.actionButton)
                    {
                        return UITypeEditorEditStyle.Modal;
                    }
                    return this.editor != null ? this.editor.GetEditStyle(new RowContext(this.row, context)) : UITypeEditorEditStyle.None;
                }

                /// <summary>
                /// Returns true for an action button (the grid then sets the property, which runs
                /// the action); else runs the property's editor.
                /// </summary>
                public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
                {
                    if (this.actionButton)
                    {
                        return true;
                    }
                    if (this.editor == null)
                    {
                        return value;
                    }
                    object result = this.editor.EditValue(new RowContext(this.row, context), provider, value);
                    if (this.row.grid != null)
                    {
                        this.row.grid.RefreshLater();
                    }
                    return result;
                }

                public override bool GetPaintValueSupported(ITypeDescriptorContext context)
                {
                    return this.cellType != null || (this.editor != null && this.editor.GetPaintValueSupported(new RowContext(this.row, context)));
                }

                public override void PaintValue(PaintValueEventArgs e)
                {
                    if (this.cellType == null)
                    {
                        this.editor.PaintValue(new PaintValueEventArgs(new RowContext(this.row, e.Context), e.Value, e.Graphics, e.Bounds));
                        return;
                    }
                    GridCellContentBase cell = (GridCellContentBase)Activator.CreateInstance(this.cellType);
                    cell.PropertyHolder.Value = e.Value;
                    cell.Cell.Bounds = e.Bounds;
                    cell.Draw(new PaintEventArgs(e.Graphics, e.Bounds));
                }
            }

            /// <summary>
            /// The context editors get: Instance is the array of selected objects.
            /// </summary>
            private class RowContext : ITypeDescriptorContext
            {
                private readonly HostRow row;
                private readonly ITypeDescriptorContext context;

                public RowContext(HostRow row, ITypeDescriptorContext context)
                {
                    this.row = row;
                    this.context = context;
                }

                public IContainer Container
                {
                    get { return this.context != null ? this.context.Container : null; }
                }

                public object Instance
                {
                    get { return new object[] { this.row.owner }; }
                }

                public PropertyDescriptor PropertyDescriptor
                {
                    get { return this.row; }
                }

                public object GetService(Type serviceType)
                {
                    return this.context != null ? this.context.GetService(serviceType) : null;
                }

                public bool OnComponentChanging()
                {
                    return this.context == null || this.context.OnComponentChanging();
                }

                public void OnComponentChanged()
                {
                    if (this.context != null)
                    {
                        this.context.OnComponentChanged();
                    }
                }
            }
        }

        /// <summary>
        /// An item of an IPropertyGridBaseList, named by the item's text.
        /// </summary>
        private class ListItemRow : PropertyDescriptor
        {
            private readonly HostPropertyGrid grid;
            private readonly IPropertyGridBaseList list;
            private readonly int index;

            public ListItemRow(HostPropertyGrid grid, IPropertyGridBaseList list, int index)
                : base("Item" + index.ToString(CultureInfo.InvariantCulture), null)
            {
                this.grid = grid;
                this.list = list;
                this.index = index;
            }

            public override string DisplayName
            {
                get { return Convert.ToString(this.list.Item(this.index), CultureInfo.CurrentCulture); }
            }

            public override Type ComponentType
            {
                get { return this.list.GetType(); }
            }

            public override Type PropertyType
            {
                get { return this.list.ListItemType; }
            }

            public override bool IsReadOnly
            {
                get { return true; }
            }

            public override TypeConverter Converter
            {
                get { return new HostConverter(this.grid, TypeDescriptor.GetConverter(this.list.Item(this.index)), null, false); }
            }

            public override object GetValue(object component)
            {
                return this.list.Item(this.index);
            }

            /// <summary>
            /// Empty: the row is read-only, and a value set on it is dropped without error.
            /// </summary>
            public override void SetValue(object component, object value)
            {
            }

            public override bool CanResetValue(object component)
            {
                return false;
            }

            public override void ResetValue(object component)
            {
            }

            public override bool ShouldSerializeValue(object component)
            {
                return false;
            }
        }

        /// <summary>
        /// Converter of a row: the button text for an action button, enum display names, and the
        /// host rows for the properties of an expandable value or the items of a list.
        /// </summary>
        private class HostConverter : TypeConverter
        {
            private readonly HostPropertyGrid grid;
            private readonly TypeConverter converter;
            private readonly string buttonText;
            private readonly bool isList;

            public HostConverter(HostPropertyGrid grid, TypeConverter converter, string buttonText, bool isList)
            {
                this.grid = grid;
                this.converter = converter;
                this.buttonText = buttonText;
                this.isList = isList;
            }

            public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
            {
                return this.converter.CanConvertTo(context, destinationType);
            }

            public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
            {
                if (destinationType == typeof(string) && this.buttonText != null)
                {
                    return this.buttonText;
                }
                if (destinationType == typeof(string) && value is Enum)
                {
                    return RestrictedEnumUITypeEditor.GetDisplayName(value);
                }
                return this.converter.ConvertTo(context, culture, value, destinationType);
            }

            public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
            {
                return this.buttonText == null && this.converter.CanConvertFrom(context, sourceType);
            }

            public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
            {
                if (value is string && context != null && context.PropertyDescriptor != null && context.PropertyDescriptor.PropertyType.IsEnum)
                {
                    foreach (object enumValue in Enum.GetValues(context.PropertyDescriptor.PropertyType))
                    {
                        if (RestrictedEnumUITypeEditor.GetDisplayName(enumValue) == (string)value)
                        {
                            return enumValue;
                        }
                    }
                }
                return this.converter.ConvertFrom(context, culture, value);
            }

            public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
            {
                return this.buttonText == null && this.converter.GetStandardValuesSupported(context);
            }

            public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
            {
                return this.converter.GetStandardValuesExclusive(context);
            }

            public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
            {
                return this.converter.GetStandardValues(context);
            }

            public override bool GetPropertiesSupported(ITypeDescriptorContext context)
            {
                return this.isList || this.converter.GetPropertiesSupported(context);
            }

            public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
            {
                return this.grid.GetRows(value, attributes);
            }
        }
    }
}
