using System;
using System.Runtime.InteropServices;

using torneTec.Common;
using torneTec.Common.Automation;
using torneTec.Common.ManagedResources;
using torneTec.PlatformManagement.Automation;
using System.ComponentModel;

namespace torneTec.PlatformObjects
{
    /// <summary>
    /// <A name="PmECUDiagnosticsFaultreadServiceConfiguration" />
    /// <para><img src='PmECUDiagnosticsFaultreadServiceConfiguration.bmp'></para>
    /// <para>The PmECUDiagnosticsFaultreadServiceConfiguration object provides access to the fault read diagnostics configuration of
    /// an ECU diagnostic link object.</para>
    /// <para>You can use this object to configure the fault read diag services of an ECU.</para>
    /// </summary>
    /// <seealso cref="IPmECUDiagnosticsFaultreadServiceConfiguration" />
    [ClassInterface(ClassInterfaceType.AutoDispatch)]
    [ComDefaultInterface(typeof(IPmECUDiagnosticsFaultreadServiceConfiguration))]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    [ComVisible(true)]
    public class PmECUDiagnosticsFaultreadServiceConfiguration : IPmECUDiagnosticsFaultreadServiceConfiguration
    {
        #region private fields

        private ExtensionDiagDeviceAccess diagDeviceAccess;
        private PmECUDiagnosticsFaultreadServices faultreadServices;
        private bool valid;

        /// <summary>
        /// May name a service that is no longer in the list; GetSelectedFaultreadService then falls
        /// back to the first entry.
        /// </summary>
        private String selectedReadServiceUniqueName;

        /// <summary>
        /// The services collection is built for this link name, so a later name change takes effect
        /// only through UpdateValues.
        /// </summary>
        private String logicalLinkName;

        #endregion

        #region IPmECUDiagnosticsFaultreadServiceConfiguration members

        /// <summary>
        /// <A name="FaultreadServices" />
        /// <para>Gets the IPmECUDiagnosticsFaultreadServiceConfiguration.FaultreadServices property.</para>
        /// <para><b>Type:</b> torneTec.PlatformManagement.Automation.IPmECUDiagnosticsFaultreadServices <b>Access:</b> read only</para>
        /// <para>In C++, C#, and IDL the names of the method that implements the
        /// property's read method is <code>get_FaultreadServices()</code>.</para>
        /// <para>With this property a variable is assigned an object that describes a list with all
        /// available fault read services.</para>
        /// <para><b>Errors:</b></para>
        /// <table Cellpadding="0" cellspacing="0" border="0">
        /// <tr><td class="paramname">DSERR_OBJECTINVALID</td><td width="100" />The object is no longer valid (0x80010108)</tr>
        /// </table>
        /// </summary>
        /// <seealso cref="IPmECUDiagnosticsFaultreadServiceConfiguration.FaultreadServices" />
        IPmECUDiagnosticsFaultreadServices IPmECUDiagnosticsFaultreadServiceConfiguration.FaultreadServices
        {
            get
            {
                // Re-enters this member on the invoker's thread when called from another thread.
                if (this.m_STAInvoker.InvokeRequired)
                {
                    return this.m_STAInvoker.Call<IPmECUDiagnosticsFaultreadServices>(new STAInvoker.STACallWrapper<IPmECUDiagnosticsFaultreadServices>(() => ((IPmECUDiagnosticsFaultreadServiceConfiguration)this).FaultreadServices));
                }

                // The automation flag makes IsValid reject a retired object with 0x80010108.
                using (new AutomationFlag(true))
                {
                    return this.FaultreadServices;
                }
            }
        }

        #endregion

        private STAInvoker m_STAInvoker = new STAInvoker();

        /// <summary>
        /// Creates a new instance of <see cref="PmECUDiagnosticsFaultreadServiceConfiguration"/>class.
        /// </summary>
        /// <param name="diagAccess"><see cref="ExtensionDiagDeviceAccess"/> object.</param>
        public PmECUDiagnosticsFaultreadServiceConfiguration(ExtensionDiagDeviceAccess diagAccess)
        {
            this.valid = true;
            this.diagDeviceAccess = diagAccess;
        }

        /// <summary>
        /// The object with a list of all available faultread services.
        /// </summary>
        /// <value>a object of type <see cref="PmECUDiagnosticsFaultreadServices"/>.</value>
        public PmECUDiagnosticsFaultreadServices FaultreadServices
        {
            get
            {
                IsValid();

                // Built on first access, so it uses whatever logicalLinkName is set at that
                // moment.
                if (this.faultreadServices == null)
                {
                    this.faultreadServices = new PmECUDiagnosticsFaultreadServices(this.logicalLinkName, this, this.diagDeviceAccess);
                }

                return this.faultreadServices;
            }
        }

        /// <summary>
        /// Gets the selected faultread service.
        /// </summary>
        /// <returns>The instance that describes the selected faultread service.</returns>
        public PmECUDiagnosticsFaultreadService GetSelectedFaultreadService()
        {
            // Unlike FaultreadServices, this does not create the list, so faultreadServices must
            // already exist through FaultreadServices or UpdateValues.
            IsValid();

            foreach (PmECUDiagnosticsFaultreadService faultreadService in this.faultreadServices)
            {
                if (faultreadService.UniqueName.Equals(this.selectedReadServiceUniqueName))
                {
                    return faultreadService;
                }
            }
            // When no service matches the stored name, the first service becomes the selection and
            // is written to the device. This assumes the list holds at least one entry.
            this.SetSelectedFaultreadService(this.faultreadServices.Item(0).UniqueName);
            return this.faultreadServices.Item(0);
        }

        #region members for PM5 Tasks

        /// <summary>
        /// <A name="Valid" />
        /// <para>Indicates whether the object can still be used.</para>
        /// <para><b>Type:</b> bool <b>Access:</b> read-write</para>
        /// <para>In C++, C#, and IDL the names of the methods that implement the
        /// property's read and write methods are <code>get_Valid()</code> and
        /// <code>set_Valid()</code>.</para>
        /// <remarks>
        /// <para>Setting the property also sets the validity of the fault read services.</para>
        /// <para>When the property is False, any automated access causes the error 0x80010108.</para>
        /// </remarks>
        /// </summary>
        /// <seealso cref="PmECUDiagnosticsFaultreadServiceConfiguration.Valid" />
        public bool Valid
        {
            get
            {
                return this.valid;
            }
            set
            {
                // Validity is pushed down to the services list, so retiring this object also
                // retires the list handed out to clients.
                this.valid = value;
                if (this.faultreadServices != null)
                {
                    this.faultreadServices.Valid = value;
                }
            }
        }

        private void IsValid()
        {
            // Access outside automation is always allowed, even on an invalid object.
            if (!this.valid && AutomationFlag.IsAutomated)
            {
                throw new COMException(Resource.Invalidobject, (int)DiagDeviceExtensionConstants.NativeRPCHResults.RPC_E_DISCONNECTED);
            }
        }

        /// <summary>
        /// Updates the information concerning the faultreads.
        /// </summary>
        /// <remarks>Should only be called, when device is offline and values have changed regarding the faultreads.</remarks>
        /// <param name="logicalLinkName">Logical name of the ecu that is selected.</param>
        /// <param name="selectedReadService">The uniquename of the selected faustread service.</param>
        public void UpdateValues(string logicalLinkName, string selectedReadService)
        {
            this.logicalLinkName = logicalLinkName;
            this.selectedReadServiceUniqueName = selectedReadService;

            if (this.faultreadServices == null)
            {
                this.faultreadServices = new PmECUDiagnosticsFaultreadServices(logicalLinkName, this, this.diagDeviceAccess);
            }
            else
            {
                // The existing list is refreshed in place rather than replaced, so references
                // already handed to clients stay current.
                this.faultreadServices.UpdateValues(this.logicalLinkName);
            }
        }

        /// <summary>
        /// Sets the logicalLinkName of this object.
        /// </summary>
        /// <value>The logical name of the ecu that is selected.</value>
        public string LogicalLinkName
        {
            set
            {
                this.logicalLinkName = value;
            }
        }

        /// <summary>
        /// Sets the selected faultread service.
        /// </summary>
        /// <param name="uniqueName">The uniqueName of the faultread service to set it selected.</param>
        public void SetSelectedFaultreadService(String uniqueName)
        {
            // The device is updated before the local state, so if this call throws, the stored
            // selection and the IsSelected flags stay as they were.
            this.diagDeviceAccess.SetDefaultParametrizedService(this.logicalLinkName, uniqueName);
            this.selectedReadServiceUniqueName = uniqueName;
            // Exactly the matching entry ends up selected; if no name matches, every entry is
            // cleared.
            foreach (PmECUDiagnosticsFaultreadService faultreadService in this.faultreadServices)
            {
                faultreadService.IsSelected = faultreadService.UniqueName.Equals(this.selectedReadServiceUniqueName);
            }
        }

        #endregion
    }
}
