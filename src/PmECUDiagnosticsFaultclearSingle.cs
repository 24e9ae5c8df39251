/*
 * Holds one fault clear entry (short, long, unique and display names, description and a selected
 * flag) and exposes it to COM automation. The public members return the stored fields after
 * IsValid, which throws a disconnected COMException only when the entry is marked invalid and
 * AutomationFlag.IsAutomated is set. The explicit interface members are the COM entry points. Each
 * one either hands a delegate to m_STAInvoker when InvokeRequired is true, or runs the matching
 * public member inside an AutomationFlag(true) scope. Select goes through the parent collection,
 * so SetParentFaultclearCollection must run before an unselected entry is selected. UpdateValues
 * refreshes the fields in place and keeps the validity flag and the parent link.
 */
using System;
using System.Security.Permissions;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Windows.Forms;

using torneTec.Common.Automation;
using torneTec.Common.ManagedResources;
using torneTec.PlatformManagement.Automation;
using torneTec.Common;

namespace torneTec.PlatformObjects
{
    /// <summary>
    /// The COM default interface is IPmECUDiagnosticsFaultclearSingle, with an auto-dispatch class
    /// interface. ExpandableObjectConverter lets a property grid expand an instance into its
    /// properties.
    /// </summary>
    [ComDefaultInterface(typeof(IPmECUDiagnosticsFaultclearSingle))]
    [ClassInterface(ClassInterfaceType.AutoDispatch)] 
    [TypeConverter(typeof(ExpandableObjectConverter))]
    [ComVisible(true)]
    public class PmECUDiagnosticsFaultclearSingle : IPmECUDiagnosticsFaultclearSingle
    {
        #region member
        /// <summary>
        /// The name fields and the description are set only through UpdateValues and returned
        /// unchanged by the getters; a null argument is stored as null.
        /// </summary>
        private string shortName;    
        private string longName;
        private string uniqueName;
        private string description;
        private string displayName;
        /// <summary>
        /// Select sets this flag after notifying the parent, but the IsSelected setter and
        /// UpdateValues overwrite it without telling the collection.
        /// </summary>
        private bool selected;
        /// <summary>
        /// Null until SetParentFaultclearCollection runs; Select dereferences it whenever the entry
        /// is not yet selected.
        /// </summary>
        private PmECUDiagnosticsFaultclearSingles faultclearSinglesCollection;
        /// <summary>
        /// The constructor sets it to true and only the Valid property changes it; false makes the
        /// validated getters and Select throw under automation.
        /// </summary>
        private bool valid;
        /// <summary>
        /// Each instance gets its own invoker, created with the object, and every interface member
        /// asks it whether the call has to be marshalled.
        /// </summary>
        private STAInvoker m_STAInvoker = new STAInvoker();
        #endregion

        #region constructor and initialization
        /// <summary>
        /// Constructor of PmECUDiagnosticsFaultClearSingle. Call this method to create an instance
        /// of PmECUDiagnosticsFaultClearSingle with values.
        /// </summary>
        /// <param name="shortName">Short name of the fault clear mode.</param>
        /// <param name="longName">Long name of the fault clear mode.</param>
        /// <param name="uniqueName">Unique name of the fault clear mode.</param>
        /// <param name="description">Description of the fault clear mode.</param>
        /// <param name="displayName">Single name to display for the fault clear mode. </param>
        /// <param name="selected">Returns true if fault class is selected or false.</param>
        public PmECUDiagnosticsFaultclearSingle(string shortName, string longName, string uniqueName,
                    string description, string displayName, bool selected)
        {
            // UpdateValues never touches valid, so the constructor has to set it itself.
            valid = true;
            UpdateValues(shortName, longName, uniqueName,
                    description, displayName, selected);
        }
        #endregion

        #region automation
        #region PlatformManagementObjects.IPmECUDiagnosticsFaultclearSingle

        /// <summary>
        /// Returns the displayname of the fault clear.
        /// </summary>
        public string DisplayName
        {
            get
            {
                // Each getter validates first, so under automation an invalidated entry throws
                // instead of returning its old data; outside automation the stored value comes
                // back even when the entry is invalid.
                IsValid();
                return displayName;
            }
        }
    
        /// <summary>
        /// Returns the description of the fault clear as a string.
        /// </summary>
        public string Description
        {
            get
            {
                IsValid();
                return description;
            }
        }

        /// <summary>
        /// Returns the unique name of the fault clear as a string.
        /// </summary>
        public string UniqueName
        {
            get
            {
                IsValid();
                return uniqueName;
            }
        }

        /// <summary>
        /// Returns the short name of the fault clear as a string.
        /// </summary>
        public string ShortName
        {
            get
            {
                IsValid();
                return shortName;
            }
        }

        /// <summary>
        /// Returns the long name of the fault clear as a string.
        /// </summary>
        public string LongName
        {
            get
            {
                IsValid();
                return longName;
            }
        }
        /// <summary>
        /// Sets the status of fault class to "selected".
        /// </summary>
        public void Select()
        {
            IsValid();
            // IsSelected also validates. The parent is called only on a change from false to true,
            // so selecting an already selected entry makes no collection call.
            if (!IsSelected)
            {
                // The parent must be set; with no parent this throws NullReferenceException before
                // selected changes.
                faultclearSinglesCollection.SelectFaultClearSingle(uniqueName);
            }
            // This runs after the collection call, so if that call throws, the local flag stays as
            // it was.
            selected = true;
        }

        /// <summary>
        /// Returns true if fault clear selected or false.
        /// </summary>
        public bool IsSelected
        {
            get 
            {
                IsValid();
                return selected;
            }

            // The setter skips IsValid and the parent collection and changes only this entry's
            // flag.
            set
            {
                selected = value;
            }
        }
        /// <summary>
        /// Sets the fault clears collection.
        /// </summary>
        public void SetParentFaultclearCollection(PmECUDiagnosticsFaultclearSingles parent)
        {
            // Replaces any earlier parent; setting null makes Select fail on unselected entries.
            faultclearSinglesCollection = parent;
        }
        #endregion
        #endregion

        /// <summary>
        /// Validity Flag - returns true if object is valid.
        /// </summary>
        public bool Valid
        {
            get { return valid; }
            set { valid = value; }     
        }

        /// <summary>
        /// This method is used to validate this object.
        /// </summary>
        private void IsValid()
        {
            // Both conditions must hold, so managed code outside an automation scope can still
            // read an invalid entry.
            if ((!valid) && (AutomationFlag.IsAutomated))
            {
                // Uses the disconnected RPC HRESULT, so a COM client sees the same failure as for
                // an object that has gone away.
                throw new COMException(Resource.Invalidobject, (int)DiagDeviceExtensionConstants.NativeRPCHResults.RPC_E_DISCONNECTED);
            }
        }
        /// <summary>
        /// Method to update the values.
        /// </summary>
        /// <param name="shortName">Short name of the fault clear mode.</param>
        /// <param name="longName">Long name of the fault clear mode.</param>
        /// <param name="uniqueName">Unique name of the fault clear mode.</param>
        /// <param name="description">Description of the fault clear mode.</param>
        /// <param name="displayName">Single name to display for the fault clear mode.</param>
        public void UpdateValues(string shortName, string longName, string uniqueName,
                    string description, string displayName, bool selected)
        {
            // All six fields are overwritten in one call, with no validation and no parent
            // notification; a changed selected value is not reported to the collection.
            this.shortName = shortName;
            this.longName = longName;
            this.uniqueName = uniqueName;
            this.description = description;
            this.displayName = displayName;
            this.selected = selected;
        }

        /// <summary>
        /// Returns the unique name without IsValid, so it never throws and can return null.
        /// </summary>
        public override string ToString()
        {
            return uniqueName;
        }

        #region Methods defined in IPmECUDiagnosticsFaultclearSingle for the STAThread-Marshalling
        #region PlatformManagementObjects.IPmECUDiagnosticsFaultclearSingle

        string IPmECUDiagnosticsFaultclearSingle.DisplayName
        {
            get
            {

                // On the marshalling path, a delegate bound by name to this explicit getter runs
                // through m_STAInvoker.Call, and its result is returned.
                if (m_STAInvoker.InvokeRequired)
                {

                    // An explicit interface member carries the full interface name with a get_
                    // prefix. If the interface or its namespace is renamed, this string must
                    // change too, or CreateDelegate throws ArgumentException.
                    STAInvoker.STACallWrapper<string> d = (STAInvoker.STACallWrapper<string>)Delegate.CreateDelegate(
                        typeof(STAInvoker.STACallWrapper<string>),
                        this,
                        "torneTec.PlatformManagement.Automation.IPmECUDiagnosticsFaultclearSingle.get_DisplayName");
                    return m_STAInvoker.Call(d);

                }
                else
                {
                    String retVal;
                    // On the direct path, the public getter runs inside an AutomationFlag(true)
                    // scope that is disposed before the return; IsValid decides whether to throw
                    // from AutomationFlag.IsAutomated.
                    using (AutomationFlag automationFlag = new AutomationFlag(true))
                    {
                        retVal = DisplayName;
                    }
                    return retVal;
                }
            }
        }

        string IPmECUDiagnosticsFaultclearSingle.Description
        {
            get
            {

                // Same two paths as DisplayName, with the delegate bound to get_Description.
                if (m_STAInvoker.InvokeRequired)
                {

                    STAInvoker.STACallWrapper<string> d = (STAInvoker.STACallWrapper<string>)Delegate.CreateDelegate(
                        typeof(STAInvoker.STACallWrapper<string>),
                        this,
                        "torneTec.PlatformManagement.Automation.IPmECUDiagnosticsFaultclearSingle.get_Description");
                    return m_STAInvoker.Call(d);

                }
                else
                {
                    String retVal;
                    using (AutomationFlag automationFlag = new AutomationFlag(true))
                    {
                        retVal = Description;
                    }
                    return retVal;
                }
            }
        }

        string IPmECUDiagnosticsFaultclearSingle.UniqueName
        {
            get
            {

                // Same two paths, with the delegate bound to get_UniqueName.
                if (m_STAInvoker.InvokeRequired)
                {

                    STAInvoker.STACallWrapper<string> d = (STAInvoker.STACallWrapper<string>)Delegate.CreateDelegate(
                        typeof(STAInvoker.STACallWrapper<string>),
                        this,
                        "torneTec.PlatformManagement.Automation.IPmECUDiagnosticsFaultclearSingle.get_UniqueName");
                    return m_STAInvoker.Call(d);

                }
                else
                {
                    String retVal;
                    using (AutomationFlag automationFlag = new AutomationFlag(true))
                    {
                        retVal = UniqueName;
                    }
                    return retVal;
                }
            }
        }

        string IPmECUDiagnosticsFaultclearSingle.ShortName
        {
            get
            {

                // Same two paths, with the delegate bound to get_ShortName.
                if (m_STAInvoker.InvokeRequired)
                {

                    STAInvoker.STACallWrapper<string> d = (STAInvoker.STACallWrapper<string>)Delegate.CreateDelegate(
                        typeof(STAInvoker.STACallWrapper<string>),
                        this,
                        "torneTec.PlatformManagement.Automation.IPmECUDiagnosticsFaultclearSingle.get_ShortName");
                    return m_STAInvoker.Call(d);

                }
                else
                {
                    String retVal;
                    using (AutomationFlag automationFlag = new AutomationFlag(true))
                    {
                        retVal = ShortName;
                    }
                    return retVal;
                }
            }
        }

        string IPmECUDiagnosticsFaultclearSingle.LongName
        {
            get
            {

                // Same two paths, with the delegate bound to get_LongName.
                if (m_STAInvoker.InvokeRequired)
                {

                    STAInvoker.STACallWrapper<string> d = (STAInvoker.STACallWrapper<string>)Delegate.CreateDelegate(
                        typeof(STAInvoker.STACallWrapper<string>),
                        this,
                        "torneTec.PlatformManagement.Automation.IPmECUDiagnosticsFaultclearSingle.get_LongName");
                    return m_STAInvoker.Call(d);

                }
                else
                {
                    String retVal;
                    using (AutomationFlag automationFlag = new AutomationFlag(true))
                    {
                        retVal = LongName;
                    }
                    return retVal;
                }
            }
        }

        bool IPmECUDiagnosticsFaultclearSingle.IsSelected
        {
            get
            {

                if (m_STAInvoker.InvokeRequired)
                {

                    // The wrapper type must match the getter's bool return type, or CreateDelegate
                    // fails to bind.
                    STAInvoker.STACallWrapper<bool> d = (STAInvoker.STACallWrapper<bool>)Delegate.CreateDelegate(
                        typeof(STAInvoker.STACallWrapper<bool>),
                        this,
                        "torneTec.PlatformManagement.Automation.IPmECUDiagnosticsFaultclearSingle.get_IsSelected");
                    return m_STAInvoker.Call(d);

                }
                else
                {
                    Boolean retVal;
                    using (AutomationFlag automationFlag = new AutomationFlag(true))
                    {
                        retVal = IsSelected;
                    }
                    return retVal;
                }
            }
        }

        void IPmECUDiagnosticsFaultclearSingle.Select()
        {
            // Select has no return value, so it uses the void wrapper and both paths return
            // nothing.
            if (m_STAInvoker.InvokeRequired)
            {

                STAInvoker.STACallWrapperVoid d = (STAInvoker.STACallWrapperVoid)Delegate.CreateDelegate(
                    typeof(STAInvoker.STACallWrapperVoid),
                    this,
                    "torneTec.PlatformManagement.Automation.IPmECUDiagnosticsFaultclearSingle.Select");
                m_STAInvoker.Call(d);

            }
            else
            {

                using (AutomationFlag automationFlag = new AutomationFlag(true))
                {
                    // Calls the public Select, so its validity check and the parent collection
                    // call both run while the flag scope is open.
                    Select();
                }
            }
        }

        #endregion
        #endregion
    }
}
