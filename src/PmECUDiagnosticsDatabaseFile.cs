/*
 * Describes one diagnostic database file by its path and date, for a property grid and for COM
 * automation clients. The path-and-date constructor makes a valid file whose ModificationType is
 * Nothing; the parameterless one makes an invalid object marked Invalid. The public getters call
 * IsValid, which throws only when the object is invalid and an automation call is in progress, so
 * GUI reads of an invalid object still return the stored values. The explicit interface members
 * first move the call to the STA thread through STAInvoker when needed, then read the public
 * property inside an AutomationFlag scope so that the check applies.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.IO;
using torneTec.Common.InterfaceDefinitions.Diagnostics;
using torneTec.Common.ManagedResources;
using torneTec.Common.Automation;

using torneTec.Visualization;
using torneTec.Visualization.PropertyGrid;

namespace torneTec.PlatformObjects
{
    [ClassInterface(ClassInterfaceType.AutoDispatch)]
    [ComVisible(true)]
    [TypeConverter(typeof(ExpandableObjectConverter))]

    [ComDefaultInterface(typeof(torneTec.PlatformManagement.Automation.IPmECUDiagnosticsDatabaseFile))]
    public class PmECUDiagnosticsDatabaseFile : torneTec.PlatformManagement.Automation.IPmECUDiagnosticsDatabaseFile
    {
        private String path;
        /// <summary>
        /// Set to Nothing or Invalid by the constructors; after that it changes only through the
        /// ModificationType setter.
        /// </summary>
        private ModifyOdxFileFlag modificationType;

        /// <summary>
        /// Set by the constructors and the Valid setter; IsValid reads it to decide whether
        /// automation reads fail.
        /// </summary>
        private Boolean valid;
        private DateTime date;

        /// <summary>
        /// Each explicit interface getter uses this to forward the call to the STA thread when the
        /// calling thread is not that thread.
        /// </summary>
        private STAInvoker m_STAInvoker = new STAInvoker();

        public PmECUDiagnosticsDatabaseFile(String path, DateTime fileDate)
        {
            // Reuses UpdateValues, so construction and later refreshes assign path and date the
            // same way.
            this.UpdateValues(path, fileDate);
            this.modificationType = ModifyOdxFileFlag.Nothing;
            this.valid = true;
        }

        public PmECUDiagnosticsDatabaseFile()
        {
            this.modificationType = ModifyOdxFileFlag.Invalid;
            this.path = "";
            // new DateTime() is DateTime.MinValue, which Date and Date4GUI then report for this
            // invalid object.
            this.date = new DateTime();
            this.valid = false;
        }

        /// <summary>
        /// Gets th date of this database file.
        /// </summary>
        /// <value>Date of this database file.</value>
        /// <exception cref="COMException"></exception>
        [Browsable(false)]
        public DateTime Date
        {
            get
            {
                this.IsValid();
                return this.date;
            }
        }

        /// <summary>
        /// Gets the path of this database file.
        /// </summary>
        /// <value>Path of this database file.</value>
        /// <exception cref="COMException"></exception>
        [LocalizableDescription("PROPERTY_DIAG_DATABASE_FILE_FILE_SOURCE_PATH",
                        "torneTec.PlatformObjects.DiagDeviceExtensionResources",
                        "torneTec.Platform.DiagDeviceExtension")]
        [LocalizableDisplayName("ODX_DATABASE_CONTROL_DETAILS_FILEPATH",
                        "torneTec.PlatformObjects.DiagDeviceExtensionResources",
                        "torneTec.Platform.DiagDeviceExtension")]
        [Browsable(true)]
        [HelpID(50409474)]
        [SortOrder(60)]
        public String SourcePath
        {
            get
            {
                this.IsValid();
                return this.path;
            }
        }

        /// <summary>
        /// Gets the name of ODX file.
        /// </summary>
        /// <value>Name of ODX file.</value>
        /// <exception cref="COMException"></exception>
        [Browsable(false)]
        public String Name
        {
            get
            {
                this.IsValid();
                // Returns the last path segment, for example "C:\odx\ecu.pdx" gives "ecu.pdx".
                return System.IO.Path.GetFileName(path);
            }
        }

        /// <summary>
        /// Gets the extension of this database file.
        /// </summary>
        /// <value>Extension of this database file.</value>
        /// <exception cref="COMException"></exception>
        [LocalizableDisplayName("ODX_DATABASE_CONTROL_DETAILS_FILETYPE",
                        "torneTec.PlatformObjects.DiagDeviceExtensionResources",
                        "torneTec.Platform.DiagDeviceExtension")]
        [HelpID(50409475)]
        [SortOrder(100)]
        [Browsable(true)]
        [LocalizableDescription("PROPERTY_DIAG_DATABASE_FILE_FILE_EXTENSION_DESCRIPTION",
                        "torneTec.PlatformObjects.DiagDeviceExtensionResources",
                        "torneTec.Platform.DiagDeviceExtension")]
        public String Extension
        {
            get
            {
                this.IsValid();
                // The result includes the leading dot, for example ".pdx"; a path without an
                // extension gives an empty string.
                return Path.GetExtension(path);
            }
        }

        /// <summary>
        /// Returns the name of this database file object.
        /// </summary>
        /// <returns>string: nem</returns>
        public override String ToString()
        {
            // Does not call IsValid, so displaying an invalid object never throws.
            return Path.GetFileName(path);
        }

        public void SetParentFilesCollection(PmECUDiagnosticsDatabaseFiles parent)
        {
            // Only stored here; nothing in this class reads the parent collection.
            this.parentFilesCollection = parent;
        }

        [SortOrder(80)]
        [HelpID(50409476)]
        [LocalizableDescription("PROPERTY_DIAG_DATABASE_FILE_FILE_DATE_DESCRIPTION",
                        "torneTec.PlatformObjects.DiagDeviceExtensionResources",
                        "torneTec.Platform.DiagDeviceExtension")]
        [LocalizableDisplayName("ODX_DATABASE_CONTROL_DETAILS_FILEDATE",
                        "torneTec.PlatformObjects.DiagDeviceExtensionResources",
                        "torneTec.Platform.DiagDeviceExtension")]
        [Browsable(true)]
        public String Date4GUI
        {
            get
            {
                // Skips IsValid, so the grid can show the date of an invalid object; the text
                // format comes from CreateStringFromDateTime.
                return DiagDeviceExtensionConstants.CreateStringFromDateTime(this.date);
            }
        }

        [Browsable(false)]
        public ModifyOdxFileFlag ModificationType
        {
            get { return this.modificationType; }
            // No validation: any flag, including Invalid, can be assigned, and the Valid flag is
            // not changed with it.
            set { this.modificationType = value; }
        }

        private void IsValid()
        {
            // Both conditions are needed: an invalid object read outside an AutomationFlag scope,
            // such as by the grid, passes silently, and a valid object never throws.
            if (!valid && AutomationFlag.IsAutomated)
                throw new COMException(Resource.Invalidobject, (int)DiagDeviceExtensionConstants.NativeRPCHResults.RPC_E_DISCONNECTED);
        }

        #region IVariant_Configurable Members

        [Browsable(false)]
        public bool Valid
        {
            get
            {
                return this.valid;
            }
            set
            {
                this.valid = value;
            }
        }

        #endregion

        #region Parent updating
        PmECUDiagnosticsDatabaseFiles parentFilesCollection;

        /// <summary>
        /// Changes only path and date; the valid flag and the modification type keep their values.
        /// </summary>
        public void UpdateValues(String newPath, DateTime newDate)
        {
            this.path = newPath;
            this.date = newDate;
        }
        #endregion

        #region IPmECUDiagnosticsDatabaseFile Members

        string torneTec.PlatformManagement.Automation.IPmECUDiagnosticsDatabaseFile.SourcePath
        {
            get
            {
                // The delegate calls this same getter again on the STA thread, where
                // InvokeRequired is false, so the second pass takes the AutomationFlag branch
                // below.
                if (m_STAInvoker.InvokeRequired == true)
                {
                    STAInvoker.STACallWrapper<string> del = delegate() { return (this as torneTec.PlatformManagement.Automation.IPmECUDiagnosticsDatabaseFile).SourcePath; };
                    return m_STAInvoker.Call<string>(del);
                }
                // While this AutomationFlag scope is open, IsValid inside SourcePath throws a
                // COMException with RPC_E_DISCONNECTED for an invalid object; disposing it ends
                // the scope.
                using (AutomationFlag isAutomated = new AutomationFlag(true))
                {
                    return SourcePath;
                }
            }
        }

        string torneTec.PlatformManagement.Automation.IPmECUDiagnosticsDatabaseFile.Name
        {
            get
            {
                if (m_STAInvoker.InvokeRequired == true)
                {
                    // Same two-pass pattern as SourcePath, so an invalid object fails here as
                    // well.
                    STAInvoker.STACallWrapper<string> del = delegate() { return (this as torneTec.PlatformManagement.Automation.IPmECUDiagnosticsDatabaseFile).Name; };
                    return m_STAInvoker.Call<string>(del);
                }
                using (AutomationFlag isAutomated = new AutomationFlag(true))
                {
                    return Name;
                }
            }
        }

        string torneTec.PlatformManagement.Automation.IPmECUDiagnosticsDatabaseFile.Extension
        {
            get
            {
                if (m_STAInvoker.InvokeRequired == true)
                {
                    // Same two-pass pattern; the value comes from Extension, including its leading
                    // dot.
                    STAInvoker.STACallWrapper<string> del = delegate() { return (this as torneTec.PlatformManagement.Automation.IPmECUDiagnosticsDatabaseFile).Extension; };
                    return m_STAInvoker.Call<string>(del);
                }
                using (AutomationFlag isAutomated = new AutomationFlag(true))
                {
                    return Extension;
                }
            }
        }

        System.DateTime torneTec.PlatformManagement.Automation.IPmECUDiagnosticsDatabaseFile.Date
        {
            get
            {
                if (m_STAInvoker.InvokeRequired == true)
                {
                    // Same two-pass pattern, typed for DateTime so the date crosses the thread
                    // switch without conversion.
                    STAInvoker.STACallWrapper<System.DateTime> del = delegate() { return (this as torneTec.PlatformManagement.Automation.IPmECUDiagnosticsDatabaseFile).Date; };
                    return m_STAInvoker.Call<System.DateTime>(del);
                }
                using (AutomationFlag isAutomated = new AutomationFlag(true))
                {
                    return Date;
                }
            }
        }

        #endregion
    }
}
