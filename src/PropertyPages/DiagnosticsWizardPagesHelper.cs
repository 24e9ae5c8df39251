using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using torneTec.Common;
using torneTec.DiagDevice.Messages;

using torneTec.Common.MessageHandler.DotNetAdapter;
using torneTec.Common.MessageHandler;
using torneTec.Common.CmnDSBasicDialogsWrapper;


namespace torneTec.PlatformObjects.PropertyPages
{
    /// <summary>
    /// Implements a wrapper class for the diagnostics configuration wizard pages
    /// </summary>
    public class DiagnosticsWizardPagesHelper
    {
        #region " Sorting Logic"
        /// <summary>
        /// List of types for sorting columns
        /// </summary>
        public enum SortingType
        {
            /// <summary>
            /// Sort ascending
            /// </summary>
            ASCENDING = 0,
            /// <summary>
            /// Sort descending
            /// </summary>
            DESCENDING = 1
        }

        /// <summary>
        /// Sorting type value for ascending sorting
        /// </summary>
        public const int SORT_TYPE_ASCENDING = 0;
        /// <summary>
        /// Sorting type value for descending sorting
        /// </summary>
        public const int SORT_TYPE_DESCENDING = 1;
        #endregion

        #region " Configuration Settings "

        /// <summary>
        /// Key for saving the value of the Databasefiles list control
        /// </summary>
        public const string DATABASE_FILES_CONTROL_SHOW_REMOVED_FILES_SETTING = "DatabaseFilesControlShowRemovedFiles";
        /// <summary>
        /// Key for saving the setting of the sorting column
        /// </summary>
        public const string DATABASE_FILES_CONTROL_SORTING_COLUMN_INDEX_SETTING = "DatabaseFilesControlSortingColumnIndex";
        /// <summary>
        /// Key for saving the setting of the sorting type
        /// </summary>
        public const string DATABASE_FILES_CONTROL_SORTING_TYPE_SETTING = "DatabaseFilesControlSortingType";
        /// <summary>
        /// Marks that the tree node should be collapsed
        /// </summary>
        public const string LOGICAL_LINKS_CONTROL_TREE_COLLAPSE_SETTING = "LogicalLinkSelectionControlTreeCollapseSetting";
        /// <summary>
        /// Key string for saving the LogicalLinkSelectionControl options.
        /// </summary>
        public const string LOGICAL_LINKS_CONTROL_CREATE_VAR_DESC_SETTING = "AddVarDescAutomatically";
        /// <summary>
        /// Key string for saving the LogicalLinkSelectionControl options.
        /// </summary>
        public const string LOGICAL_LINKS_CONTROL_HIDE_PR_AND_FG_SETTING = "HidePrAndFgLogicalLinks";

        /// <summary>
        /// List of types for the tree collapse settings
        /// </summary>
        public enum TreeCollapseSetting
        {
            /// <summary>
            /// Do nothing
            /// </summary>
            NONE = 0,
            /// <summary>
            /// Expand the node and all sub nodes
            /// </summary>
            EXPANDALL = 1,
            /// <summary>
            /// Expand the selected node
            /// </summary> 
            EXPAND_SELECTED = 2,
            /// <summary>
            /// collapse the node and if collapseAll is true all sub nodes
            /// </summary>
            COLLAPSE_ALL = 3
        }

        /// <summary>
        /// IDs of the wizard pages, also their help IDs (see DiagDeviceExtensionConstants)
        /// </summary>
        public enum DiagDeviceExtensionWizardPageIDs
        {
            /// <summary>
            /// No page of this extension is active
            /// </summary>
            DIAG_DEVICE_EXTENSION_NO_PAGE_ACTIVE = 0,
            /// <summary>
            /// ODX database files page
            /// </summary>
            DIAG_DEVICE_EXTENSION_DATABASE_FILES_PAGE_ID = 11178,
            /// <summary>
            /// Vehicle selection page
            /// </summary>
            DIAG_DEVICE_EXTENSION_VEHICLE_SELECTION_PAGE_ID = 11179,
            /// <summary>
            /// Logical link selection page
            /// </summary>
            DIAG_DEVICE_EXTENSION_LOGICAL_LINK_SELECTION_PAGE_ID = 11180
        }

        /// <summary>
        /// returns an integer configuration value
        /// </summary>
        /// <param name="name">string, the name of the setting</param>
        /// <param name="defaultValue">int, the default value of the setting, if no setting is stored</param>
        /// <returns>int, the stored value or the defaultvalue</returns>
        public int ReadIntConfigurationValue(string name, int defaultValue)
        {
            // Delegates to the device access, so the value is shared with every other user of that
            // device configuration store.
            return m_diagDeviceAccess.ReadIntConfigurationValue(name, defaultValue);
        }

        /// <summary>
        /// sets an integer configuration value
        /// </summary>
        /// <param name="name">string, the name of the setting</param>
        /// <param name="value">int, the store value</param>
        public void WriteIntConfigurationValue(string name, int value)
        {
            m_diagDeviceAccess.WriteIntConfigurationValue(name, value);
        }

        #endregion

        /// <summary>
        /// Handed to the device on cancel; only the ConfigurationChanged setter and reset change
        /// it.
        /// </summary>
        private bool configurationChanged = false;

        private IMessageHandler m_messageHandler;
        private IMessageGUIHandler m_messageGUI;

        private ExtensionDiagDeviceAccess m_diagDeviceAccess;
        /// <summary>
        /// Set once the user confirms the variable description warning; later calls then return
        /// true without asking again until reset.
        /// </summary>
        private bool m_varDescReloadAccepted;
        /// <summary>
        /// Guards finish and cancel so only the first of them after construction or reset reaches
        /// the device.
        /// </summary>
        private bool m_wizardEndAlreadyCalled;
        private bool wizardStarted = false;
        private int activeWizardPage;
        private bool logicalLinkRelevantChange = false;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="diagDeviceAccess">ExtensionDiagDeviceAccess, used to access the device which shall be configured</param>
        public DiagnosticsWizardPagesHelper(ExtensionDiagDeviceAccess diagDeviceAccess)
        {
            m_diagDeviceAccess = diagDeviceAccess;
            m_varDescReloadAccepted = false;
            // The active page is not cleared by reset, so it survives between wizard runs.
            activeWizardPage = (int)DiagDeviceExtensionWizardPageIDs.DIAG_DEVICE_EXTENSION_NO_PAGE_ACTIVE;

            // If handler setup throws, m_messageHandler is null and m_messageGUI is never
            // assigned, so every show method that checks m_messageGUI throws
            // NullReferenceException.
            try
            {
                m_messageHandler = new MessageHandlerBase();
                IDS_EMPTY_STRING moduleInfo = new IDS_EMPTY_STRING(string.Empty);
                m_messageHandler.InitializeMessageHandler(moduleInfo.MainModuleNumber, moduleInfo.SubModuleNumber, moduleInfo.ModuleName);
                // Null when the handler does not implement IMessageGUIHandler, which has the same
                // effect as a failed setup.
                m_messageGUI = m_messageHandler as IMessageGUIHandler;
            }
            catch
            {
                m_messageHandler = null;
            }
        }

        /// <summary>
        /// resets the helper class
        /// </summary>
        public void reset()
        {
            //reset the private variables
            configurationChanged = false;
            // activeWizardPage is left as it is here.
            m_varDescReloadAccepted = false;
            m_wizardEndAlreadyCalled = false;
            wizardStarted = false;
            //resetting logical link selection
            logicalLinkRelevantChange = false;
        }       

        /// <summary>
        /// calls the command finish of the diagDeviceAccess
        /// </summary>
        public void finishConfiguration(bool varDescRelevantModification)
        {
            // A second finish, or a cancel after a finish, is ignored until reset.
            if (!m_wizardEndAlreadyCalled)
            {
                m_diagDeviceAccess.ExecuteCommandFinish(varDescRelevantModification);
                m_wizardEndAlreadyCalled = true;
            }
        }

        /// <summary>
        /// calls the command cancel of the diagDeviceAccess
        /// </summary>
        public void cancelConfiguration()
        {
            if (!m_wizardEndAlreadyCalled)
            {
                // Tells the device whether anything was altered before the cancel.
                m_diagDeviceAccess.ExecuteCommandCancel(ConfigurationChanged);
                m_wizardEndAlreadyCalled = true;
            }
        }

        /// <summary>
        /// shows an exception
        /// </summary>
        /// <param name="e">Exception, the exception which shall be shown</param>
        /// <param name="functionName">string, the function in which the exception occured</param>
        public void ShowExceptionMessage(Exception e, String functionName)
        {
            // Combines the function name with the exception text and goes through
            // showErrorMessage, so it also throws when no GUI handler exists.
            IDS_EXCEPTION_IN_FUNCTION mess = new IDS_EXCEPTION_IN_FUNCTION(functionName, e.Message);
            showErrorMessage(mess);
        }

        /// <summary>
        /// shows an error message
        /// </summary>
        /// <param name="message">BaseMessage, message which shall be shown</param>
        public void showErrorMessage(BaseMessage message)
        {
            if (m_messageGUI != null)
            {
                // Submitted with no parent, so the message is displayed as a single root message.
                IMessage rootMessage = m_messageHandler.SubmitChildMessage(message.MessageCode, Severity.Error, DialogFormat.ComplexMsgBox, message.Parameters, null);
                m_messageGUI.DisplayMessages(rootMessage, null, null);
            }
            else
            { throw new NullReferenceException(); }
        }

        /// <summary>
        /// shows a warning message
        /// </summary>
        /// <param name="message">BaseMessage, message which shall be shown</param>
        public void showWarningMessage(BaseMessage message)
        {
            if (m_messageGUI != null)
            {
                IMessage rootMessage = m_messageHandler.SubmitChildMessage(message.MessageCode, Severity.Warning, DialogFormat.ComplexMsgBox, message.Parameters, null);
                m_messageGUI.DisplayMessages(rootMessage, null, null);
            }
            else
            { throw new NullReferenceException(); }
        }

        /// <summary>
        /// shows a message with the return code depending on the chosen message dialog format.
        /// </summary>
        /// <param name="messageCode">int, the message code for the message</param>
        /// <param name="severity">Severity, the severity for the message</param>
        /// <param name="dialogFormat">DialogFormat, the dialog format for the message</param>
        /// <param name="parameters">IList&lt;IParameterListItem&gt;, the parameters for the message</param>
        /// <returns>DialogResultCode, the return code depending on the given  dialog format.</returns>
        public DialogResultCode showAnyMessageWithResult(int messageCode, Severity severity, DialogFormat dialogFormat, IList<IParameterListItem> parameters)
        {
            if (m_messageGUI != null)
            {
                IMessage rootMessage = m_messageHandler.SubmitChildMessage(messageCode, severity, dialogFormat, parameters, null);
                // The result code comes from the button the user pressed; which codes are possible
                // depends on dialogFormat.
                return m_messageGUI.DisplayMessages(rootMessage, null, null);
            }
            else
            { throw new NullReferenceException(); }
        }

        /// <summary>
        /// shows a message with the chosen severity and message dialog format.
        /// </summary>
        /// <param name="messageCode">int, the message code for the message</param>
        /// <param name="severity">Severity, the severity for the message</param>
        /// <param name="dialogFormat">DialogFormat, the dialog format for the message</param>
        /// <param name="parameters">IList&lt;IParameterListItem&gt;, the parameters for the message</param>
        /// 
        public void showAnyMessage(int messageCode, Severity severity, DialogFormat dialogFormat, IList<IParameterListItem> parameters)
        {
            if (m_messageGUI != null)
            {
                IMessage rootMessage = m_messageHandler.SubmitChildMessage(messageCode, severity, dialogFormat, parameters, null);
                m_messageGUI.DisplayMessages(rootMessage, null, null);
            }
            else
            { throw new NullReferenceException(); }
        }

        /// <summary>
        /// Shows a message tree from the given parent message with the children.
        /// </summary>
        /// <param name="parentMessage">BaseMessage, the parent message of the message tree which should be shown</param>
        /// <param name="childMessages">List&lt;BaseMessage&gt;, the child messages of the parent message which should be shown</param>
        public void ShowMessageTree(BaseMessage parentMessage, List<BaseMessage> childMessages)
        {
            // The parent is submitted first so each child below can be attached to it.
            IMessage parentMess = m_messageHandler.SubmitChildMessage
                    (parentMessage.MessageCode, 
                     parentMessage.Severity, 
                     parentMessage.DialogFormat,
                     parentMessage.Parameters,
                     null);
            IMessage childMess = null;

            foreach (BaseMessage mess in childMessages)
            {
                childMess = m_messageHandler.SubmitChildMessage
                        (mess.MessageCode, 
                         mess.Severity, 
                         mess.DialogFormat,
                         mess.Parameters, 
                         parentMess);
            }

            // childMess is only a marker that the list was non-empty; with an empty list the
            // parent is displayed alone, without a tree.
            if (childMess != null)
            {
                m_messageGUI.DisplayMessages(parentMess, parentMess, "");
            }
            else
            {
                m_messageGUI.DisplayMessages(parentMess, null, "");
            }
        }
        /// <summary>
        /// displays the given message
        /// </summary>
        /// <param name="message"></param>
        public void showMessage(IMessage message)
        {
            if (m_messageGUI != null)
            {
                IMessage parent = message.Parent;
               
                // A message with no parent or a non-virtual parent is shown with that parent;
                // under a virtual parent with exactly one child, the virtual parent is dropped and
                // the message is shown alone.
                if (parent == null || !parent.IsVirtual || parent.Children.Count == 1)
                {
                    if (parent == null || !parent.IsVirtual)
                    {
                        m_messageGUI.DisplayMessages(message, parent, null);
                    }
                    else
                    {
                        m_messageGUI.DisplayMessages(message, null, null);
                    }
                }
                else
                {
                    // There are some childs and we have no root messages
                    // so find the first not root message and reorder them
                    // For some controls we need to create a message tree
                    IMessage tempMessage = null;
                    // A virtual parent with several children: the siblings are moved under this
                    // message so it becomes the root of a real tree.
                    foreach (IMessage mess in parent.Children)
                    {
                        if (!mess.Equals(message))
                        {
                            message.AddChildMessage(mess);
                            tempMessage = mess;
                        }
                    }
                    // tempMessage stays null only when every child equals the message itself;
                    // otherwise it holds the last sibling added.
                    if (tempMessage == null)
                        m_messageGUI.DisplayMessages(message, null, null);
                    else
                        m_messageGUI.DisplayMessages(tempMessage, message, null);
                }
            }
            else
            { throw new NullReferenceException(); }
        }

        /// <summary>
        /// queries the messahe tree for a vardesc reload
        /// </summary>
        /// <returns>bool, TRUE if a varDesc reload is ok</returns>
        public bool changeValueAlthoughVarDescReloadMayBeNeeded()
        {
            // Asks only when the device has a variable description and the user has not already
            // accepted the reload; without one, true is returned with no dialog.
            if (m_diagDeviceAccess.DeviceHasVariableDescription() && !m_varDescReloadAccepted)
            {
                IDS_WARN_VAR_DESCR_WILL_BE_DELETED_ON_FINISH mess = new IDS_WARN_VAR_DESCR_WILL_BE_DELETED_ON_FINISH();
                DialogResultCode result = showAnyMessageWithResult(mess.MessageCode,
                                                                   Severity.Warning,
                                                                   DialogFormat.OkCancel,
                                                                   mess.Parameters);
                // Any result other than OK leaves the flag unset, so the next relevant file asks
                // again.
                if (result.Equals(DialogResultCode.OK))
                {
                    m_varDescReloadAccepted = true;
                    return true;
                }
                else
                { return false; }
            }
            else
            { return true; }
        }
 
        /// <summary>
        /// opens the file dialog and allows to choose 1..n files.
        /// for each chosen file a database node is created
        /// </summary>
        /// <param name="database">the parent database to which the files shall be added</param>
        /// <returns>true if a new file has been added, false if no file was added</returns>
        public bool addNewDatabaseFiles(PmECUDiagnosticsDatabase database)
        {
            // A zero handle selects the dialog creation without an owner window.
            return addNewDatabaseFiles(database, new IntPtr(0));
        }

        /// <summary>
        /// opens the file dialog and allows to choose 1..n files and parent of file opendialog.
        /// for each chosen file a database node is created
        /// </summary>
        /// <param name="database">the parent database to which the files shall be added</param>
        /// <param name="parentWindowHandle">handle of parent window for the file open dialog</param>
        /// <returns>true if a new file has been added, false if no file was added</returns>
        public bool addNewDatabaseFiles(PmECUDiagnosticsDatabase database, IntPtr parentWindowHandle)
        {
            DSCFileDialogWrapper dialog = new DSCFileDialogWrapper();
            String filefilter = DiagDeviceExtensionResources.ODX_DATABASE_CONTROL_FILE_FILTER;
            // ToInt64 compares the handle the same way in 32-bit and 64-bit processes.
            if (parentWindowHandle.ToInt64() != 0)
            {
                dialog.CreateFileDialog(true, filefilter, true, DiagDeviceExtensionResources.ODX_DATABASE_CONTROL_FILE_DIALOG_TITLE, parentWindowHandle);
            }
            else
            {
                dialog.CreateFileDialog(true, filefilter, true, DiagDeviceExtensionResources.ODX_DATABASE_CONTROL_FILE_DIALOG_TITLE);
            }


            // replaceAll and noAll keep the user's "all" answer across the remaining selected
            // files; cancel stops the loop after the current file.
            bool replaceAll = false;
            bool cancel = false;
            bool noAll = false;

            List<BaseMessage> childMessList = new List<BaseMessage>();
            bool errorOccured = false;

            // Any dialog result other than OK returns false without touching the file list.
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                // switch off the change handler
                database.DatabaseFiles.FireListChangedEvents = false;

                // One dialog instance is reused for every duplicate; list change events stay off
                // until the loop ends, so listeners see a single change.
                FileReplaceDialog replaceDialog = new FileReplaceDialog();
                FileReplaceDialog.eFileReplaceDialogResult result;

                // Files whose extension is variable description relevant need the reload warning
                // accepted first; a declined warning skips the file with no message.
                foreach (String filenamePath in dialog.SelectedFiles)
                {
                    // Check f vardescrelevant
                    // If vardesc is relevant then show Messages warning
                    // only if the file who will change the vardesc
                    // is not the vardesc file
                    if (!DiagDeviceExtensionConstants.IsVarDescRelevantFile(System.IO.Path.GetExtension(filenamePath)) ||
                        changeValueAlthoughVarDescReloadMayBeNeeded())
                    {
                        try
                        {
                            // Duplicate detection compares the full path as selected in the
                            // dialog.
                            if (database.DatabaseFiles.Contains(filenamePath))
                            {
                                if (replaceAll == false)
                                {
                                    if (noAll == true)
                                    {
                                        // With "no to all", later duplicates are skipped before
                                        // reaching the success message.
                                        continue;
                                    }
                                    replaceDialog.setDialogText(System.IO.Path.GetFileName(filenamePath));
                                    replaceDialog.ShowDialog();
                                    result = replaceDialog.getResult();
                                    switch (result)
                                    {
                                        case FileReplaceDialog.eFileReplaceDialogResult.eFileReplaceNo:
                                            continue;

                                        case FileReplaceDialog.eFileReplaceDialogResult.eFileReplaceYes:
                                            // Add is called again with a path already in the list;
                                            // its exceptions are collected by the handlers below.
                                            database.DatabaseFiles.Add(filenamePath);
                                            break;

                                        case FileReplaceDialog.eFileReplaceDialogResult.eFileReplaceYesAll:
                                            replaceAll = true;
                                            database.DatabaseFiles.Add(filenamePath);
                                            break;

                                        case FileReplaceDialog.eFileReplaceDialogResult.eFileReplaceNoAll:
                                            noAll = true;
                                            continue;

                                        // Covers eFileReplaceCancel, the dialog's initial result;
                                        // sets cancel so the loop ends after this file.
                                        default:
                                            cancel = true;
                                            break;
                                    }
                                }
                                else
                                {
                                    database.DatabaseFiles.Add(filenamePath);
                                }
                            }
                            else
                            {
                                // Files not yet in the list are added without asking.
                                database.DatabaseFiles.Add(filenamePath);
                            }
                            //add child message for every successfull added file
                            if (!cancel)
                            {
                                IDS_FILE_ADD_SUCCESSFUL childMess = new IDS_FILE_ADD_SUCCESSFUL(System.IO.Path.GetFileName(filenamePath), filenamePath);
                                childMessList.Add(childMess);
                            }
                        }
                        catch (ArgumentException e)
                        {
                            // Failures are recorded per file and the loop continues; exception
                            // types other than these two are not caught here.
                            IDS_ADD_FILE_FAILED childMess = new IDS_ADD_FILE_FAILED(System.IO.Path.GetFileName(filenamePath), e.Message);
                            childMessList.Add(childMess);
                            errorOccured = true;
                        }
                        catch (System.IO.FileNotFoundException)
                        {
                            IDS_ADD_FILE_FILE_NOT_FOUND childMess = new IDS_ADD_FILE_FILE_NOT_FOUND(System.IO.Path.GetFileName(filenamePath), filenamePath);
                            childMessList.Add(childMess);
                            errorOccured = true;
                        }
                    }                    
                    // Checked after the file is handled; break leaves only the loop, so change
                    // events are still switched back on and fired below.
                    if (cancel)
                    {
                        break;
                    }
                }

                // switch on the change handler
                database.DatabaseFiles.FireListChangedEvents = true;
                // fire change handler
                database.DatabaseFiles.fireListChangedEvent();

                // check if message is thrown
                if (errorOccured)
                {
                    // The tree is shown only when at least one file failed, and it lists the
                    // successful files alongside the failures; with no failure nothing is shown.
                    IDS_FILES_ADD_HAS_ERRORS rootMess = new IDS_FILES_ADD_HAS_ERRORS();
                    ShowMessageTree(rootMess, childMessList);
                }

                // reset dir to root
                System.IO.Directory.SetCurrentDirectory(System.IO.Directory.GetDirectoryRoot(@"."));

                // True whenever the user confirmed the file dialog, even if every file was
                // declined, skipped or failed.
                return true;
            }

            // reset dir to root
            System.IO.Directory.SetCurrentDirectory(System.IO.Directory.GetDirectoryRoot(@"."));


            // no file added
            return false;
        }

        /// <summary>
        /// Checks if the device for the wizardpages is configurable. If not return value is false.
        /// </summary>
        /// <returns>False if diagnostics capaperbilty is in an illegal state. True if not.</returns>
        public bool CheckDeviceIsConfigurableForWizardPages()
        {
            try
            {
                //Show no warning because, existing warning messages will be overwritten if applying the configuration.
                return m_diagDeviceAccess.IsDeviceConfigurable(true);
            }
            catch (Exception e)
            {
                // COMExceptions are swallowed without a message; any other exception is shown as a
                // warning with its text; both paths return false.
                if (!(e is COMException))
                    showWarningMessage(new IDS_EMPTY_STRING(e.Message));
            }
            return false;
        }

        /// <summary>
        /// Gets or sets the configurationChanged of the queries
        /// </summary>
        public bool ConfigurationChanged
        {
            get { return configurationChanged; }
            set { configurationChanged = value; }
        }

        /// <summary>
        /// Used as query function for activation of "Reset All"-Button
        /// </summary>
        /// <returns>bool, TRUE, if device has VarDesc file</returns>
        public bool DeviceHasVarDesc()
        {
            // Same device query that decides whether the reload warning is shown.
            return m_diagDeviceAccess.DeviceHasVariableDescription();
        }

        /// <summary>
        /// Returns wizardStarted
        /// </summary>
        public bool WizardStarted
        {
            get { return wizardStarted; }
            set { wizardStarted = value; }
        }

        /// <summary>
        /// Returns logicalLinkRelevantChange
        /// </summary>
        public bool LogicalLinkRelevantChange
        {
            get { return logicalLinkRelevantChange; }
            set { logicalLinkRelevantChange = value; }
        }


        /// <summary>
        /// Returns the active wizardPageID
        /// </summary>
        public int ActiveWizardPageID
        {
            // Not cleared by reset.
            get { return activeWizardPage; }
            set { activeWizardPage = value; }
        }
    }

}
