// Stand-in for the host property grid's enum description attribute (torneTec.Common.PropertyGrid):
// gives an enum field the name that combo boxes and the property grid show for it.
using System;

namespace torneTec.Common.PropertyGrid
{
    /// <summary>
    /// Display name of an enum field.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
    public class LocalizableEnumDescription : Attribute
    {
        private readonly string displayName;

        /// <summary>
        /// Creates the attribute with the name to show for the field.
        /// </summary>
        public LocalizableEnumDescription(string displayName)
        {
            this.displayName = displayName;
        }

        /// <summary>
        /// Gets the name to show for the field.
        /// </summary>
        public string DisplayName
        {
            get { return this.displayName; }
        }
    }
}
