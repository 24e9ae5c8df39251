using System;
using System.Collections.Generic;

namespace torneTec.PlatformObjects.PropertyPages
{
    /// <summary>
    /// describes a wrapper class for diagnostics/unsigned enums which offers both member
    /// </summary>
    public class DiagnosticsLocalizedEnumWrapper
    {
        /// <summary>
        /// Names for DataSource binding, as ValueMember and DisplayMember of a list control.
        /// </summary>
        public const string VALUE_MEMBER = "Value";
        public const string DISPLAY_MEMBER = "DisplayString";

        private object value;
        private string displayString;

        public DiagnosticsLocalizedEnumWrapper(object value, string displayString) {
            this.value = value;
            this.displayString = displayString;
        }

        public object Value {
            get { return this.value; }
            set { this.value = value; }
        }

        public string DisplayString {
            get { return this.displayString; }
            set { this.displayString = value; }
        }

        /// <summary>
        /// overrides Equals, because our object has to behave like our value (see Microsoft documentation Object.Equals)
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(object obj) {
            // Equality depends only on the wrapped value, so a wrapper finds its list entry
            // whatever its display text; a null value throws.
            return obj is DiagnosticsLocalizedEnumWrapper && this.value.Equals(((DiagnosticsLocalizedEnumWrapper)obj).Value);
        }

        //the compiler will warn us, if we do not override GetHashCode, because it can be wrong when testing <key, value> pairs in a Dictionary
        public override int GetHashCode() {
            // The hash follows the wrapped value to stay consistent with Equals.
            return this.value.GetHashCode();
        }

        public override string ToString() {
            // List controls that do not use DisplayMember show this text.
            return this.displayString;
        }
    }
}
