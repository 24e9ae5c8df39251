// Stand-in for the host property grid's attributes (torneTec.Visualization.PropertyGrid): localized
// names, descriptions and categories read from the plug-in's resources, help IDs, sort order,
// read-only bindings, action buttons and owner-drawn cells.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Resources;

namespace torneTec.Visualization.PropertyGrid
{
    /// <summary>
    /// Reads a text from the resources of an assembly; the key itself when the resources lack it.
    /// </summary>
    internal static class LocalizedText
    {
        private static readonly Dictionary<string, ResourceManager> managers = new Dictionary<string, ResourceManager>();

        public static string Get(string key, string baseName, string assemblyName)
        {
            ResourceManager manager;
            lock (managers)
            {
                if (!managers.TryGetValue(baseName + "," + assemblyName, out manager))
                {
                    manager = new ResourceManager(baseName, Assembly.Load(assemblyName));
                    managers.Add(baseName + "," + assemblyName, manager);
                }
            }
            return manager.GetString(key) ?? key;
        }
    }

    /// <summary>
    /// Display name taken from a resource.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property | AttributeTargets.Method | AttributeTargets.Event)]
    public class LocalizableDisplayNameAttribute : DisplayNameAttribute
    {
        private readonly string resourceKey;
        private readonly string resourceBaseName;
        private readonly string assemblyName;
        private bool resolved;

        public LocalizableDisplayNameAttribute(string resourceKey, string resourceBaseName, string assemblyName)
        {
            this.resourceKey = resourceKey;
            this.resourceBaseName = resourceBaseName;
            this.assemblyName = assemblyName;
        }

        /// <summary>
        /// Gets the text of the resource, read on first use.
        /// </summary>
        public override string DisplayName
        {
            get
            {
                if (!this.resolved)
                {
                    this.DisplayNameValue = LocalizedText.Get(this.resourceKey, this.resourceBaseName, this.assemblyName);
                    this.resolved = true;
                }
                return this.DisplayNameValue;
            }
        }
    }

    /// <summary>
    /// Description taken from a resource.
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    public class LocalizableDescriptionAttribute : DescriptionAttribute
    {
        private readonly string resourceKey;
        private readonly string resourceBaseName;
        private readonly string assemblyName;
        private bool resolved;

        public LocalizableDescriptionAttribute(string resourceKey, string resourceBaseName, string assemblyName)
        {
            this.resourceKey = resourceKey;
            this.resourceBaseName = resourceBaseName;
            this.assemblyName = assemblyName;
        }

        /// <summary>
        /// Gets the text of the resource, read on first use.
        /// </summary>
        public override string Description
        {
            get
            {
                if (!this.resolved)
                {
                    this.DescriptionValue = LocalizedText.Get(this.resourceKey, this.resourceBaseName, this.assemblyName);
                    this.resolved = true;
                }
                return this.DescriptionValue;
            }
        }
    }

    /// <summary>
    /// Category taken from a resource, with the order of the category in the host's grid.
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    public class LocalizableCategoryAttribute : CategoryAttribute
    {
        private readonly string resourceBaseName;
        private readonly string assemblyName;

        public LocalizableCategoryAttribute(string resourceKey, string resourceBaseName, string assemblyName)
            : this(resourceKey, resourceBaseName, assemblyName, 0)
        {
        }

        public LocalizableCategoryAttribute(string resourceKey, string resourceBaseName, string assemblyName, int order)
            : base(resourceKey)
        {
            this.resourceBaseName = resourceBaseName;
            this.assemblyName = assemblyName;
            this.Order = order;
        }

        /// <summary>
        /// Gets the order of the category.
        /// </summary>
        public int Order { get; private set; }

        /// <summary>
        /// Reads the category text (CategoryAttribute calls this once, on first use).
        /// </summary>
        protected override string GetLocalizedString(string value)
        {
            return LocalizedText.Get(value, this.resourceBaseName, this.assemblyName);
        }
    }

    /// <summary>
    /// Help topic of a class or property.
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    public class HelpIDAttribute : Attribute
    {
        public HelpIDAttribute(int helpID)
        {
            this.HelpID = helpID;
        }

        public int HelpID { get; private set; }
    }

    /// <summary>
    /// Position of a property within its category (ascending).
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class SortOrderAttribute : Attribute
    {
        public SortOrderAttribute(int order)
        {
            this.Order = order;
        }

        public int Order { get; private set; }
    }

    /// <summary>
    /// Makes a property read-only while the named property of the same object does not have the
    /// expected value.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class DependencyInvokeBindingAttribute : Attribute
    {
        public DependencyInvokeBindingAttribute(string propertyName, object expectedValue)
        {
            this.PropertyName = propertyName;
            this.ExpectedValue = expectedValue;
        }

        public string PropertyName { get; private set; }

        public object ExpectedValue { get; private set; }
    }

    /// <summary>
    /// What an action button does: run an action or open a modal dialog.
    /// </summary>
    public enum ActionButtonType
    {
        Action,
        Modal
    }

    /// <summary>
    /// Shows a bool property as a button; pressing it sets the property to true.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class ActionButtonAttribute : Attribute
    {
        private readonly string resourceKey;
        private readonly string resourceBaseName;
        private readonly string assemblyName;

        public ActionButtonAttribute(string resourceKey, string resourceBaseName, string assemblyName)
            : this(resourceKey, resourceBaseName, assemblyName, ActionButtonType.Action)
        {
        }

        public ActionButtonAttribute(string resourceKey, string resourceBaseName, string assemblyName, ActionButtonType buttonType)
        {
            this.resourceKey = resourceKey;
            this.resourceBaseName = resourceBaseName;
            this.assemblyName = assemblyName;
            this.ButtonType = buttonType;
        }

        public ActionButtonType ButtonType { get; private set; }

        /// <summary>
        /// Gets the button text from the resources.
        /// </summary>
        public string ButtonText
        {
            get { return LocalizedText.Get(this.resourceKey, this.resourceBaseName, this.assemblyName); }
        }
    }

    /// <summary>
    /// Draws the value of a property with a <see cref="GridCellContentBase"/> of the given type.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class OwnerDrawCellAttribute : Attribute
    {
        public OwnerDrawCellAttribute(Type cellType)
        {
            this.CellType = cellType;
        }

        public Type CellType { get; private set; }
    }
}
