/*
 * Exposes the selection of logical links on a diagnostics device, and the flag that asks the
 * device to create a variable description for them, to both COM automation and the property grid.
 * The explicit interface members marshal calls onto the STA thread, set an automation scope, and
 * forward to the public members, so the same state and rules serve scripts and the GUI. The object
 * keeps the full link collection and an active collection; the active one is always rebuilt from
 * the currently selected links by ConfirmSelection. Read the device state with UpdateValues, edit
 * the selection, then call Update, which validates the links and writes them back. The device
 * change flags are shared with diagDeviceAccess and are cleared after a successful write or
 * reload.
 */
namespace torneTec.PlatformObjects
{
    using torneTec.Common.Automation;
    using torneTec.Common.ManagedResources;
    using torneTec.PlatformManagement.Automation;
    using torneTec.PlatformObjects.PropertyPages;
    using torneTec.Visualization;
    using torneTec.Visualization.PropertyGrid;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing.Design;
    using System.Runtime.InteropServices;
    using System.Threading;
    using System.Windows.Forms;

    [ClassInterface(ClassInterfaceType.AutoDispatch), ComVisible(true), TypeConverter(typeof(ExpandableObjectConverter)), ComDefaultInterface(typeof(IPmECUDiagnosticsLogicalLinkSelection))]
    public class PmECUDiagnosticsLogicalLinkSelection : IPmECUDiagnosticsLogicalLinkSelection, INotifyPropertyChanged
    {
        
        /// <summary>
        /// Used by each explicit interface member to detect a call from another thread and
        /// re-dispatch it, by name, to the STA thread.
        /// </summary>
        private STAInvoker m_STAInvoker = new STAInvoker();

        private ExtensionDiagDeviceAccess diagDeviceAccess;
        private PmECUDiagnosticsLogicalLinks logicalLinks;
        private PmECUDiagnosticsActiveLogicalLinks activeLogicalLinks;
        private bool hideFunctionalGroupAndProtocolNodes;
        /// <summary>
        /// True while createVarDesc differs from the value last read from or written to the device;
        /// Update uses it to decide whether a write and a finish command are needed.
        /// </summary>
        private bool createVarDescChanged;
        private bool createVarDesc;
        private DiagnosticsWizardPagesHelper wizardPagesHelper;
        private torneTec.PlatformObjects.Controls.LogicalLinkSelectionControl wizardPage;

        /// <summary>
        /// When false, IsValid makes automated access fail with a disconnected HRESULT; the setter
        /// of Valid pushes the same value into both collections.
        /// </summary>
        private bool valid = true;
        
        bool IPmECUDiagnosticsLogicalLinkSelection.CreateVariableDescriptionForSelectedLogicalLinks
        {
            get
            {
                // On a foreign thread the same explicit getter is bound by its full
                // interface-qualified name and run through the invoker, which then takes the else
                // branch on the STA thread.
                if (m_STAInvoker.InvokeRequired)
                {
                    return m_STAInvoker.Call<bool>((STAInvoker.STACallWrapper<bool>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<bool>), this, "torneTec.PlatformManagement.Automation.IPmECUDiagnosticsLogicalLinkSelection.get_CreateVariableDescriptionForSelectedLogicalLinks"));
                }
                else
                {
                    // The AutomationFlag scope marks the call as automated, so IsValid inside the
                    // public property can reject access to an invalidated object; GUI calls made
                    // outside such a scope are not rejected.
                    using (new AutomationFlag(true))
                    {
                        return CreateVariableDescriptionForSelectedLogicalLinks;
                    }
                }

           }
            set
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    m_STAInvoker.Call<bool>((STAInvoker.STACallWrapperVoid<bool>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapperVoid<bool>), this, "torneTec.PlatformManagement.Automation.IPmECUDiagnosticsLogicalLinkSelection.set_CreateVariableDescriptionForSelectedLogicalLinks"), value);
                }
                else
                {
                    using (new AutomationFlag(true))
                    {
                        // check settings
                        object[] data = System.AppDomain.CurrentDomain.GetData("torneTec.PlatformManagement.Automation.ConfigurationAllowed") as object[];
                        // The host can forbid configuration by storing a two-element array in the
                        // AppDomain: a false bool followed by the message to throw. If the second
                        // element is not a string, nothing is thrown and the change goes ahead.
                        if (data != null && data.Length == 2 && data[0] is bool && (!(bool)data[0]))
                        {
                            string exceptionString = data[1] as string;
                            if (exceptionString != null)
                            {
                                throw new System.InvalidOperationException(exceptionString);
                            }
                        }
 
                        // Forwards to the public setter, which also requires a disconnected device
                        // and updates the change tracking.
                        CreateVariableDescriptionForSelectedLogicalLinks = value;
                    }
                }
            }
        }

        IPmECUDiagnosticsLogicalLinks IPmECUDiagnosticsLogicalLinkSelection.LogicalLinks
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    return m_STAInvoker.Call<IPmECUDiagnosticsLogicalLinks>((STAInvoker.STACallWrapper<IPmECUDiagnosticsLogicalLinks>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<IPmECUDiagnosticsLogicalLinks>), this, "torneTec.PlatformManagement.Automation.IPmECUDiagnosticsLogicalLinkSelection.get_LogicalLinks"));
                }
                else
                {
                    using (new AutomationFlag(true))
                    {
                        return LogicalLinks;
                    }
                }

           }
        }

        IPmECUDiagnosticsActiveLogicalLinks IPmECUDiagnosticsLogicalLinkSelection.ActiveLogicalLinks
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    return m_STAInvoker.Call<IPmECUDiagnosticsActiveLogicalLinks>((STAInvoker.STACallWrapper<IPmECUDiagnosticsActiveLogicalLinks>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<IPmECUDiagnosticsActiveLogicalLinks>), this, "torneTec.PlatformManagement.Automation.IPmECUDiagnosticsLogicalLinkSelection.get_ActiveLogicalLinks"));
                }
                else
                {
                    using (new AutomationFlag(true))
                    {
                        return ActiveLogicalLinks;
                    }
                }

            }
        }

        /// <summary>
        /// Same thread marshalling and configuration guard as the setter above, then runs the full
        /// validate-and-write sequence of the public Update.
        /// </summary>
        void IPmECUDiagnosticsLogicalLinkSelection.Update()
        {
            if (m_STAInvoker.InvokeRequired)
            {
                m_STAInvoker.Call((STAInvoker.STACallWrapperVoid)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapperVoid), this, "torneTec.PlatformManagement.Automation.IPmECUDiagnosticsLogicalLinkSelection.Update"));
            }
            else
            {
                using (new AutomationFlag(true))
                {
                    // check settings
                    object[] data = System.AppDomain.CurrentDomain.GetData("torneTec.PlatformManagement.Automation.ConfigurationAllowed") as object[];
                    if (data != null && data.Length == 2 && data[0] is bool && (!(bool)data[0]))
                    {
                        string exceptionString = data[1] as string;
                        if (exceptionString != null)
                        {
                            throw new System.InvalidOperationException(exceptionString);
                        }
                    }
 
                    Update();
                }
            }
        }
        
        
        /// <summary>
        /// Both collections are created here and share the device access object; the link
        /// collection also gets a back reference to this selection so it can report changes.
        /// </summary>
        public PmECUDiagnosticsLogicalLinkSelection(ExtensionDiagDeviceAccess diagDeviceAccess, DiagnosticsWizardPagesHelper wizardPagesHelper)
        {
            this.diagDeviceAccess = diagDeviceAccess;
            this.wizardPagesHelper = wizardPagesHelper;
            this.logicalLinks = new PmECUDiagnosticsLogicalLinks(this.diagDeviceAccess,wizardPagesHelper,this);
            this.activeLogicalLinks = new PmECUDiagnosticsActiveLogicalLinks(this.diagDeviceAccess);
            createVarDesc = false;
            hideFunctionalGroupAndProtocolNodes = false;
            createVarDescChanged = false;
            valid = true;
        }
        
        [Browsable(false)]
        public ExtensionDiagDeviceAccess DiagDeviceAccess
        {
            get
            {
                return diagDeviceAccess;
            }
        }

        [Browsable(false)]
        public System.Windows.Forms.Control WizardPage
        {
            get
            {
                // The helper is reset and the control reset on every read, while the control
                // itself is created only once and reused afterwards.
                wizardPagesHelper.reset();
                if (wizardPage == null)
                {
                    wizardPage = new torneTec.PlatformObjects.Controls.LogicalLinkSelectionControl(this, wizardPagesHelper);
                }
                
                wizardPage.Reset();
                return wizardPage;
            }
        }
        
        /// <summary>
        /// Requires WizardPage to have been read at least once, because the control is created
        /// lazily there.
        /// </summary>
        public void RestoreValuesSetInWizard()
        {
            wizardPage.RestorePreviousValues();
        }

        [Browsable(false)]
        public bool CreateVarDescChanged
        {
            get
            {
                return createVarDescChanged;
            }
        }


        /// <summary>
        /// Raises both GUI property names so the grid re-evaluates the update button and the
        /// variable description checkbox after the links change.
        /// </summary>
        public void OnLogicalLinksChanged()
        {
            FirePropertyChanged("UpdateLogicalLinks4GUI");
            FirePropertyChanged("CreateVariableDescriptionForSelectedLogicalLinks4GUI");
        }
 
        [Browsable(false)]
        public bool VarDescRelevantModification
        {
            get
            {
                // True when either device-side flag reports a change that affects the variable
                // description.
                return diagDeviceAccess.LogicalLinkVarDescModification || diagDeviceAccess.VarDescFlagModification;
            }
        }
                
        
        [Browsable(true),
        LocalizableDescription("PROPERTY_LOGICAL_LINK_SELECTION_DESCRIPTION", "torneTec.PlatformObjects.DiagDeviceExtensionResources", "torneTec.Platform.DiagDeviceExtension"),
        LocalizableDisplayName("LOGICAL_LINK_SELECTION_CONTROL_TITLE", "torneTec.PlatformObjects.DiagDeviceExtensionResources", "torneTec.Platform.DiagDeviceExtension"),
        Editor(typeof(LogicalLinkSelectionUITypeEditor), typeof(UITypeEditor)),
        DependencyInvokeBinding("LogicalLinkSelectionAllowed", true),
        LocalizableCategory("PROPERTY_LOGICAL_LINK_SELECTION_CATEGORY", "torneTec.PlatformObjects.DiagDeviceExtensionResources", "torneTec.Platform.DiagDeviceExtension", 60),
        HelpID(50409499),
        SortOrder(1000)]
        public object LogicalLinksWizardPage
        {
            get
            {
                return this;
            }
        }
        
        [Browsable(false)]
        public DiagnosticsWizardPagesHelper WizardPagesHelper
        {
            get
            {
                return wizardPagesHelper;
            }
            set
            {
                wizardPagesHelper = value;
            }
        }

        [Browsable(false)]
        public bool LogicalLinkSelectionAllowed
        {
            get
            {
                // Selection is allowed only while disconnected, with at least one link present and
                // the grid not opened inside a wizard page; a COM failure while reading the links
                // yields false.
                try
                {
                    // Avoid changes on the config while the wizard is active
                    // Diagdevice ones are reflected on LogicalLinkUpdatePossible
                    if (ConnectionState == ConnectionState.Disconnected && logicalLinks.Count > 0 && !diagDeviceAccess.PropertyGridOpenedInWizardPage)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                catch (COMException)
                {
                    return false;
                }
            }
        }

        [Browsable(false)]
        public bool Valid
        {
            get
            {
                return valid;
            }
            set
            {
                // The three assignments keep this object and both collections in the same validity
                // state.
                valid = value;
                logicalLinks.Valid = value;
                activeLogicalLinks.Valid = value;
            }
        }

        private void IsValid()
        {
            // Only automated callers are rejected; GUI access to an invalid object continues to
            // work.
            if (!valid && AutomationFlag.IsAutomated)
            {
                throw new COMException(Resource.Invalidobject, (int)DiagDeviceExtensionConstants.NativeRPCHResults.RPC_E_DISCONNECTED);
            }
        }

        /// <summary>
        /// Handlers receive this object as sender and the given name, which for the GUI properties
        /// is the name of the grid row to refresh.
        /// </summary>
        public void FirePropertyChanged(string name)
        {
            if (mPropertyChanged != null)
            {
                mPropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }

        /// <summary>
        /// Besides emptying both collections this restores both flags to false and notifies the
        /// grid; createVarDescChanged is left as it is.
        /// </summary>
        public void ResetValues()
        {
            logicalLinks.ResetCollection();
            activeLogicalLinks.ResetCollection();

            createVarDesc = false;
            hideFunctionalGroupAndProtocolNodes = false;
            FirePropertyChanged("CreateVariableDescriptionForSelectedLogicalLinks4GUI");
        }


        /// <summary>
        /// Empties the link and active collections without touching the flags or raising
        /// notifications.
        /// </summary>
        public void ResetCollections()
        {
            logicalLinks.ResetCollection();
            activeLogicalLinks.ResetCollection();
        }

        /// <summary>
        /// Non-throwing counterpart of the checks in Update: it yields true only if at least one
        /// link is selected and every selected link has an allowed protocol and connection pair.
        /// </summary>
        public bool IsLogicalLinksUpdateable()
        {
            bool atLeastOneSelected = false;
            bool combinationNotAllowed = false;

            foreach (PmECUDiagnosticsLogicalLink logicalLink in logicalLinks)
            {
                if (logicalLink.IsSelected)
                {
                    atLeastOneSelected = true;

                    // -> if just one combination is not allowed -> resolution false
                    combinationNotAllowed = combinationNotAllowed ||
                        !IsProtocolPhysicalConnectionCombinationAllowed(logicalLink, false);

                }
            }

            // Example: two selected links where the second pairs ISO9141_2 with CAN give
            // atLeastOneSelected true and combinationNotAllowed true, so the result is false; no
            // selected link at all also gives false.
            return atLeastOneSelected && !combinationNotAllowed;
        }

        public void UpdateValues()
        {
            // The locals start from the current values, so the device call has defaults to
            // overwrite.
            bool newHideFunctionalGroupAndProtocolNodes = hideFunctionalGroupAndProtocolNodes;
            bool newCreateVarDesc = createVarDesc;
            List<PmECUDiagnosticsLogicalLink> deviceLogicalLinks = new List<PmECUDiagnosticsLogicalLink>();

            try
            {
                // Fills the hide flag, the variable description flag and the link list from the
                // device in a single call.
                diagDeviceAccess.GetLogicalLinksInfoFromDevice(out newHideFunctionalGroupAndProtocolNodes, out newCreateVarDesc, out deviceLogicalLinks);
                
                // device evaluation
               if (!newCreateVarDesc)
               {
                   // If the device configuration does not request a variable description but the
                   // device already has one, the flag is shown as set.
                   if (diagDeviceAccess.DeviceHasVariableDescription())
                   {
                       newCreateVarDesc = true;
                   }
               }

               createVarDesc = newCreateVarDesc;
               FirePropertyChanged("CreateVariableDescriptionForSelectedLogicalLinks4GUI");
               
               hideFunctionalGroupAndProtocolNodes = newHideFunctionalGroupAndProtocolNodes;

               // After a successful reload the link collection and all change flags match the
               // device, so nothing counts as modified until the user edits again.
               logicalLinks.UpdateValues(deviceLogicalLinks);
               createVarDescChanged = false;
               logicalLinks.Dirty = false;

               diagDeviceAccess.LogicalLinkVarDescModification = false;
               diagDeviceAccess.VarDescFlagModification = false;
               // Rebuilds the active collection from the selected links just loaded.
               ConfirmSelection();
            }
            catch (Exception e)
            {
                // On failure the links are still refreshed from whatever list the device call left
                // behind and the active collection rebuilt, so the grid stays consistent before
                // the exception propagates.
                logicalLinks.UpdateValues(deviceLogicalLinks);
                ConfirmSelection();
                throw e;
            }

        }

        /// <summary>
        /// Wizard entry point that never throws: COM failures go to the device handler, others are
        /// shown by the helper, and the return value tells whether the write succeeded.
        /// </summary>
        public bool SetLogicalLinksFromWizard()
        {
            bool success = true;

            try
            {
                SetLogicalLinks();
            }
            catch (COMException e)
            {
                success = false;
                diagDeviceAccess.HandleCOMException(e, "SetLogicalLinks");
            }
            catch (Exception e)
            {
                success = false;
                WizardPagesHelper.ShowExceptionMessage(e, "SetLogicalLinks");
            }

            return success;
        }

        public void SetLogicalLinks()
        {

            try
            {
                // The current Dirty state is passed along with the collection and both flags;
                // Dirty is cleared only once the write has returned without an exception.
                diagDeviceAccess.SetLogicalLinksInfoToDevice(logicalLinks, hideFunctionalGroupAndProtocolNodes, createVarDesc, logicalLinks.Dirty);
                logicalLinks.Dirty = false;
                ConfirmSelection();
             }
             catch (Exception e)
             {
                 // After a failed write the active collection is emptied, so it does not claim
                 // links that may not have been applied, and the exception is passed on to the
                 // caller.
                 activeLogicalLinks.ResetCollection();
                 throw e;
             }
        }

        /// <summary>
        /// The active collection is always rebuilt from the IsSelected links in collection order;
        /// with none selected it becomes empty.
        /// </summary>
        public void ConfirmSelection()
        {
            List<PmECUDiagnosticsLogicalLink> deviceActiveLogicalLinks = new List<PmECUDiagnosticsLogicalLink>();

            foreach (PmECUDiagnosticsLogicalLink logicalLink in logicalLinks)
            {
                if (logicalLink.IsSelected)
                    deviceActiveLogicalLinks.Add(logicalLink);
            }
            activeLogicalLinks.UpdateValues(deviceActiveLogicalLinks);
            logicalLinks.Dirty = false;
        }

        [Browsable(false)]
        public ConnectionState ConnectionState
        {
            get
            {
                ConnectionState state = ConnectionState.Disconnected;

                // Any failure to query the device is reported as Disconnected, so the properties
                // that rely on this getter do not throw from it.
                try
                {
                    state = diagDeviceAccess.GetConnectionState();
                }
                catch (Exception)
                { }

                return state;
            }
        }

        [Browsable(false)]
        public bool HideFunctionalGroup
        {
            get
            {
                return hideFunctionalGroupAndProtocolNodes;
            }
            set
            {
                hideFunctionalGroupAndProtocolNodes = value;
            }
        }
               
        public override string ToString()
        {
            // An empty string leaves the summary text of the expandable grid row blank.
            return string.Empty;
        }

        #region PropertyGridLogicalLinksSelection
        [Browsable(false)]
        public bool LogicalLinkUpdatePossible
        {
            get
            {
                try
                {
                    // Like LogicalLinkSelectionAllowed but also requires unsaved link edits and a
                    // valid selection. It reads the public LogicalLinks, whose IsValid check may
                    // throw for an invalid automated object; that exception and any other yield
                    // false.
                    if (ConnectionState == ConnectionState.Disconnected &&
                        LogicalLinks.Count > 0 && !diagDeviceAccess.PropertyGridOpenedInWizardPage &&
                        LogicalLinks.Dirty)
                    {
                        return IsLogicalLinksUpdateable();
                    }
                    else
                    {
                        return false;
                    }
                }
                catch (Exception)
                {
                    return false;
                }
            }
        }


        [
        LocalizableDescription("PROPERTY_LOGICAL_LINK_SELECTION_UPDATE_DESCRIPTION", "torneTec.PlatformObjects.DiagDeviceExtensionResources", "torneTec.Platform.DiagDeviceExtension"),
        LocalizableDisplayName("PROPERTY_LOGICAL_LINK_SELECTION_UPDATE_DISPLAY_NAME", "torneTec.PlatformObjects.DiagDeviceExtensionResources", "torneTec.Platform.DiagDeviceExtension"),
        DependencyInvokeBinding("LogicalLinkUpdatePossible", true),
        LocalizableCategory("PROPERTY_LOGICAL_LINK_SELECTION_CATEGORY", "torneTec.PlatformObjects.DiagDeviceExtensionResources", "torneTec.Platform.DiagDeviceExtension", 60),
        ActionButton("PROPERTY_LOGICAL_LINK_SELECTION_UPDATE_BUTTON_TEXT", "torneTec.PlatformObjects.DiagDeviceExtensionResources", "torneTec.Platform.DiagDeviceExtension", ActionButtonType.Action),
        HelpID(50409501),
        Browsable(true),
        SortOrder(100)]
        public bool UpdateLogicalLinks4GUI
        {
            // Action button row: the getter always reports false and setting any value runs
            // Update.
            get
            {
                return false;
            }
            set
            {
                try
                {
                    // Errors are shown to the user instead of being propagated, and the helper is
                    // reset afterwards whether or not Update succeeded.
                    Update();
                }
                catch (Exception e)
                {
                    WizardPagesHelper.ShowExceptionMessage(e, "LogicalLinkSelection.Update");
                }
                wizardPagesHelper.reset();
            }
        }

        [Browsable(false)]
        public bool CreateVariableDescriptionForSelectedLogicalLinks
        {
            get
            {
                // IsValid rejects automated reads from an invalidated object.
                IsValid();
                return createVarDesc;
            }
            set
            {
                IsValid();
                // Changing the flag requires a disconnected device; CheckDisconnected runs before
                // any state changes.
                diagDeviceAccess.CheckDisconnected();
                if (createVarDesc != value)
                {
                    // The changed flag toggles on every real change, so it records whether the
                    // value differs from the stored one. Example: false set to true marks it
                    // changed, and setting it back to false clears the mark and the device flag
                    // again.
                    if (createVarDescChanged)
                    {
                        createVarDescChanged = false;
                        createVarDesc = value;
                        diagDeviceAccess.VarDescFlagModification = false;
                    }
                    else
                    {
                        createVarDescChanged = true;
                        createVarDesc = value;
                        diagDeviceAccess.VarDescFlagModification = true;
                    }
                }
                // Raised even when the value did not change, so the grid always refreshes the
                // checkbox.
                FirePropertyChanged("CreateVariableDescriptionForSelectedLogicalLinks4GUI");
            }
        }

        

        /// <summary>
        /// Needed to avoid changes in the config while the wizard is active
        /// In diagdevice these cases are reflected by LogicalLinkUpdatePossible
        /// </summary>
        [Browsable(false)]
        public bool ChangesPossible
        {
            get
            {
                // Same gate as LogicalLinkSelectionAllowed without the requirement that any links
                // exist.
                if (ConnectionState == ConnectionState.Disconnected &&
                    !diagDeviceAccess.PropertyGridOpenedInWizardPage)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        [
        LocalizableDescription("PROPERTY_LOGICAL_LINK_SELECTION_CREATE_VARDESC_DESCRIPTION", "torneTec.PlatformObjects.DiagDeviceExtensionResources", "torneTec.Platform.DiagDeviceExtension"),
        LocalizableDisplayName("PROPERTY_LOGICAL_LINK_SELECTION_CREATE_VARDESC_DISPALY_NAME", "torneTec.PlatformObjects.DiagDeviceExtensionResources", "torneTec.Platform.DiagDeviceExtension"),
        Browsable(true),
        DependencyInvokeBinding("LogicalLinkUpdatePossible", true),
        LocalizableCategory("PROPERTY_LOGICAL_LINK_SELECTION_CATEGORY", "torneTec.PlatformObjects.DiagDeviceExtensionResources", "torneTec.Platform.DiagDeviceExtension", 60),
        HelpID(50409502),
        SortOrder(80)]
        public bool CreateVariableDescriptionForSelectedLogicalLinks4GUI
        {
            get
            {
                // Grid alias for the flag, so the GUI path shares the validity and disconnection
                // checks of the main property.
                return CreateVariableDescriptionForSelectedLogicalLinks;
            }
            set
            {
                // The value is applied only when the helper allows the change, which may require a
                // variable description reload; otherwise the old value stays.
                if (wizardPagesHelper.changeValueAlthoughVarDescReloadMayBeNeeded())
                {
                    CreateVariableDescriptionForSelectedLogicalLinks = value;
                }
            }
        }
        #endregion

        #region LogicalLinks
        [
        LocalizableDescription("PROPERTY_LOGICAL_LINK_SELECTION_DESCRIPTION", "torneTec.PlatformObjects.DiagDeviceExtensionResources", "torneTec.Platform.DiagDeviceExtension"),
        LocalizableDisplayName("PROPERTY_LOGICAL_LINK_SELECTION_DISPLAY_NAME", "torneTec.PlatformObjects.DiagDeviceExtensionResources", "torneTec.Platform.DiagDeviceExtension"),
        Browsable(true),
        LocalizableCategory("PROPERTY_LOGICAL_LINK_SELECTION_CATEGORY", "torneTec.PlatformObjects.DiagDeviceExtensionResources", "torneTec.Platform.DiagDeviceExtension"),
        HelpID(50409503),
        SortOrder(60)]
        public PmECUDiagnosticsLogicalLinks LogicalLinks
        {
            get
            {
                // Rejects automated access to an invalidated object before handing out the live
                // collection.
                IsValid();
                return logicalLinks;
            }
        }

        /// <summary>
        /// Checks a link's protocol against its physical connection, returning false or, if
        /// requested, throwing a COMException whose message ends with the link's short name.
        /// </summary>
        public bool IsProtocolPhysicalConnectionCombinationAllowed(PmECUDiagnosticsLogicalLink logicalLink, bool throwExceptionOnFalse)
        {
            ECUDiagnosticsProtocol protocol = logicalLink.Protocol;
            ECUDiagnosticsPhysicalConnection connection = logicalLink.PhysicalConnection;

            switch (protocol)
            {
                      
                // K-line protocol: allowed on K-line or on the combined CAN and K-line connection.
                // Example: ISO9141_2 on plain CAN returns false.
                case ECUDiagnosticsProtocol.ecudPT_ISO9141_2:

                    if (connection == ECUDiagnosticsPhysicalConnection.ecudKLINE ||
                        connection == ECUDiagnosticsPhysicalConnection.ecudCANANDKLINE)
                        return true;
                    else
                    {
                        if (throwExceptionOnFalse)
                        {
                            throw new COMException(DiagDeviceExtensionResources.EXCEPTION_WRONG_PHYSICAL_CONNECTION_WITH_KLINE + " " + logicalLink.ShortName);
                        }
                        return false;
                    }
 
                // CAN-based protocols: allowed on CAN or on the combined connection, rejected on
                // plain K-line.
                case ECUDiagnosticsProtocol.ecudPT_ISO14229:
                case ECUDiagnosticsProtocol.ecudPT_ISO15765:
                case ECUDiagnosticsProtocol.ecudPT_HMMC:
                case ECUDiagnosticsProtocol.ecudPT_HMMC_250kbps:
                case ECUDiagnosticsProtocol.ecudPT_HMMC_500kbps:

                    if (connection == ECUDiagnosticsPhysicalConnection.ecudCAN ||
                        connection == ECUDiagnosticsPhysicalConnection.ecudCANANDKLINE)
                        return true;
                    else
                    {
                        if(throwExceptionOnFalse)
                        {
                            throw new COMException(DiagDeviceExtensionResources.EXCEPTION_WRONG_PHYSICAL_CONNECTION_WITH_CAN + " " + logicalLink.ShortName);
                        }
                        return false;
                    }

                // An invalid protocol is rejected whatever the connection.
                case ECUDiagnosticsProtocol.ecudPT_INVALID:
                    {
                        if (throwExceptionOnFalse)
                        {
                            throw new COMException(DiagDeviceExtensionResources.EXCEPTION_WRONG_PROTOCOL_TYPE + " " + logicalLink.ShortName);
                        }
                        return false;
                    }
                // Protocols not listed above are accepted with any connection.
                default:
                    return true;
            }
        }


        public void Update()
        {
            IsValid();
            // Unlike the ConnectionState property, this queries the device directly, so a query
            // failure propagates to the caller.
            if (diagDeviceAccess.GetConnectionState() == ConnectionState.Disconnected)
            {
                bool atLeastOneSelected = false;

                // Every selected link must pass the combination check; the first failing one
                // throws and stops Update before anything is written.
                foreach (PmECUDiagnosticsLogicalLink logicalLink in logicalLinks)
                {
                    if (logicalLink.IsSelected)
                    {
                        atLeastOneSelected = true;

                        // check if combination of protocol and physical connection is valid
                        IsProtocolPhysicalConnectionCombinationAllowed(logicalLink, true);
                    }
                }

                // Example: with all links deselected nothing is checked, and this exception is
                // thrown before any write.
                if (!atLeastOneSelected)
                {
                    throw new COMException(DiagDeviceExtensionResources.EXCEPTION_ONE_LOGICAL_LINK_NEEDS_TO_BE_SELECTED);
                }
                               
               // The write happens only for unsaved link edits or a changed variable description
               // flag; a COM failure is passed to the device handler rather than propagated from
               // here directly.
               if (logicalLinks.Dirty || createVarDescChanged)
               {
                   try
                   {
                       SetLogicalLinks();
                   }
                   catch (COMException e)
                   {
                       diagDeviceAccess.HandleCOMException(e, "SetLogicalLinks");
                   }
               }

               // Runs the finish command if either device flag or the local flag records a change;
               // the command's argument ignores the local flag, so a change of the flag alone
               // passes false.
               if (diagDeviceAccess.LogicalLinkVarDescModification || diagDeviceAccess.VarDescFlagModification || createVarDescChanged)
               {
                   diagDeviceAccess.ExecuteCommandFinish(diagDeviceAccess.LogicalLinkVarDescModification || diagDeviceAccess.VarDescFlagModification);
                   // Clearing all three flags after the finish command stops the next Update from
                   // repeating it when nothing has changed.
                   diagDeviceAccess.LogicalLinkVarDescModification = false;
                   diagDeviceAccess.VarDescFlagModification = false;
                   createVarDescChanged = false;
               }
            }
            else
            {
                throw new COMException(DiagDeviceExtensionResources.EXCEPTION_DEVICE_NOT_DISCONNECTED);
            }
        }
       #endregion




        [
        Browsable(true),
        LocalizableDescription("PROPERTY_LOGICAL_LINK_SELECTION_DESCRIPTION", "torneTec.PlatformObjects.DiagDeviceExtensionResources", "torneTec.Platform.DiagDeviceExtension"),
        LocalizableDisplayName("PROPERTY_LOGICAL_LINK_SELECTION_SELECTED_LOGICAL_LINKS_DISPLAY_NAME", "torneTec.PlatformObjects.DiagDeviceExtensionResources", "torneTec.Platform.DiagDeviceExtension"),
        TypeConverter(typeof(ExpandableObjectConverter)),
        LocalizableCategory("PROPERTY_LOGICAL_LINK_SELECTION_CATEGORY", "torneTec.PlatformObjects.DiagDeviceExtensionResources", "torneTec.Platform.DiagDeviceExtension", 60),
        HelpID(50409498),
        SortOrder(120)]
        public PmECUDiagnosticsActiveLogicalLinks ActiveLogicalLinks
        {
            get
            {
                IsValid();
                return activeLogicalLinks;
            }
        }


        #region INotifyPropertyChanged Member
        /// <summary>
        /// Subscription uses a compare-and-swap loop instead of a lock: the combined delegate is
        /// stored only if the field still holds the delegate it was built from, and otherwise the
        /// loop retries with the newer value.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                PropertyChangedEventHandler handler = mPropertyChanged;
                PropertyChangedEventHandler original;
                do
                {
                    original = handler;
                    PropertyChangedEventHandler updated = (PropertyChangedEventHandler)Delegate.Combine(original, value);
                    handler = Interlocked.CompareExchange<PropertyChangedEventHandler>(ref mPropertyChanged, updated, original);
                }
                while (handler != original);
            }
            // Removal uses the same retry loop, so a concurrent add or remove is not lost.
            remove
            {
                PropertyChangedEventHandler handler = mPropertyChanged;
                PropertyChangedEventHandler original;
                do
                {
                    original = handler;
                    PropertyChangedEventHandler updated = (PropertyChangedEventHandler)Delegate.Remove(original, value);
                    handler = Interlocked.CompareExchange<PropertyChangedEventHandler>(ref mPropertyChanged, updated, original);
                }
                while (handler != original);
            }
        }

        /// <summary>
        /// Backing delegate for PropertyChanged, null when there are no subscribers;
        /// FirePropertyChanged checks for null before invoking it.
        /// </summary>
        private PropertyChangedEventHandler mPropertyChanged;
        #endregion
    }
}
