/*
 * Defines the DiagDevice message types. Each class is a BaseMessage whose constructor passes a
 * fixed severity to the base. It then sets the same module name and module numbers (6 and 160),
 * its own message code and a dialog format, and adds its constructor arguments as parameters in
 * their declared order. The codes are 1012, 1013 and 1100 to 1116, with no repeats, so a new
 * message needs the next free code and the same module fields. Nothing here shows or records a
 * message; these classes only build them.
 */
using System;
using torneTec.PlatformObjects;
using torneTec.Common.MessageHandler;

namespace torneTec.DiagDevice.Messages
{
    /// <summary>
    /// Warning with two object parameters. It is the only message here with DialogFormat.OkCancel;
    /// apart from IDS_NO_LOGICAL_LINKS, every other message uses NoDialog.
    /// </summary>
    public class IDS_SERVICE_CREATION_SUBSERVICE_INCOMPLETE : BaseMessage
    {
        public IDS_SERVICE_CREATION_SUBSERVICE_INCOMPLETE(Object param1, Object param2)
            : base(Severity.Warning)
        {
            this.ModuleName = "DiagDevice";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 160;
            this.MessageCode = 1012;
            this.DialogFormat = DialogFormat.OkCancel;
            this.AddParameter(param1);
            this.AddParameter(param2);
        }
    }
	
	/// <summary>
	/// Warning with code 1013, one object parameter and no dialog.
	/// </summary>
	public class IDS_RECONNECT_CHECK_DISABLED : BaseMessage
    {
        public IDS_RECONNECT_CHECK_DISABLED(Object param1)
            : base(Severity.Warning)
        {
            this.ModuleName = "DiagDevice";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 160;
            this.MessageCode = 1013;
            this.DialogFormat = DialogFormat.NoDialog;
            this.AddParameter(param1);
        }
    }

    /// <summary>
    /// Error with no parameters; it starts the 1100 code range that the rest of this file
    /// continues.
    /// </summary>
    public class IDS_END_DIAG_DEVICE_ERRORS : BaseMessage
    {
        public IDS_END_DIAG_DEVICE_ERRORS()
            : base(Severity.Error)
        {
            this.ModuleName = "DiagDevice";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 160;
            this.MessageCode = 1100;
            this.DialogFormat = DialogFormat.NoDialog;
        }
    }

    /// <summary>
    /// Info message with the file name as its only parameter.
    /// </summary>
    public class IDS_FILE_RELOAD_SUCCESSFUL : BaseMessage
    {
        public IDS_FILE_RELOAD_SUCCESSFUL(string FileName)
            : base(Severity.Info)
        {
            this.ModuleName = "DiagDevice";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 160;
            this.MessageCode = 1101;
            this.DialogFormat = DialogFormat.NoDialog;
            this.AddParameter(FileName);
        }
    }

    /// <summary>
    /// Warning with the file name first and the file path second.
    /// </summary>
    public class IDS_FILE_RELOAD_FAILED : BaseMessage
    {
        public IDS_FILE_RELOAD_FAILED(string FileName, string FilePath)
            : base(Severity.Warning)
        {
            this.ModuleName = "DiagDevice";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 160;
            this.MessageCode = 1102;
            this.DialogFormat = DialogFormat.NoDialog;
            this.AddParameter(FileName);
            this.AddParameter(FilePath);
        }
    }

    /// <summary>
    /// Info with the successful count first and the total second; for example, 4 of 5 files gives
    /// the parameters 4 and 5.
    /// </summary>
    public class IDS_FILE_RELOAD_SUMMARY : BaseMessage
    {
        public IDS_FILE_RELOAD_SUMMARY(int countSuccessfulReloads, int numberOfFiles)
            : base(Severity.Info)
        {
            this.ModuleName = "DiagDevice";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 160;
            this.MessageCode = 1103;
            this.DialogFormat = DialogFormat.NoDialog;
            this.AddParameter(countSuccessfulReloads);
            this.AddParameter(numberOfFiles);
        }
    }

    /// <summary>
    /// Takes the same two counts in the same order as IDS_FILE_RELOAD_SUMMARY, but with Warning
    /// severity and code 1104.
    /// </summary>
    public class IDS_FILE_RELOAD_FAILED_SUMMARY : BaseMessage
    {
        public IDS_FILE_RELOAD_FAILED_SUMMARY(int countSuccessfulReloads, int numberOfFiles)
            : base(Severity.Warning)
        {
            this.ModuleName = "DiagDevice";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 160;
            this.MessageCode = 1104;
            this.DialogFormat = DialogFormat.NoDialog;
            this.AddParameter(countSuccessfulReloads);
            this.AddParameter(numberOfFiles);
        }
    }

    /// <summary>
    /// Error with the file name first and the error text second.
    /// </summary>
    public class IDS_ADD_FILE_FAILED : BaseMessage
    {
        public IDS_ADD_FILE_FAILED(string fileName, string errorText)
            : base(Severity.Error)
        {
            this.ModuleName = "DiagDevice";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 160;
            this.MessageCode = 1105;
            this.DialogFormat = DialogFormat.NoDialog;
            this.AddParameter(fileName);
            this.AddParameter(errorText);
        }
    }

    /// <summary>
    /// Same argument pair as IDS_ADD_FILE_FAILED, but with Warning severity and code 1106.
    /// </summary>
    public class IDS_FILE_RELOAD_FAILED_BECAUSE_OF_ERROR : BaseMessage
    {
        public IDS_FILE_RELOAD_FAILED_BECAUSE_OF_ERROR(string fileName, string errorText)
            : base(Severity.Warning)
        {
            this.ModuleName = "DiagDevice";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 160;
            this.MessageCode = 1106;
            this.DialogFormat = DialogFormat.NoDialog;
            this.AddParameter(fileName);
            this.AddParameter(errorText);
        }
    }

    /// <summary>
    /// Error whose parameters are the file name and then the path.
    /// </summary>
    public class IDS_ADD_FILE_FILE_NOT_FOUND : BaseMessage
    {
        public IDS_ADD_FILE_FILE_NOT_FOUND(string fileName, string filePath)
            : base(Severity.Error)
        {
            this.ModuleName = "DiagDevice";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 160;
            this.MessageCode = 1107;
            this.DialogFormat = DialogFormat.NoDialog;
            this.AddParameter(fileName);
            this.AddParameter(filePath);
        }
    }
	
	/// <summary>
	/// Error with no parameters and no dialog.
	/// </summary>
	public class IDS_FILES_ADD_HAS_ERRORS : BaseMessage
    {
        public IDS_FILES_ADD_HAS_ERRORS()
            : base(Severity.Error)
        {
            this.ModuleName = "DiagDevice";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 160;
            this.MessageCode = 1108;
            this.DialogFormat = DialogFormat.NoDialog;
        }
    }

    /// <summary>
    /// Info with the file name first and the path second.
    /// </summary>
    public class IDS_FILE_ADD_SUCCESSFUL : BaseMessage
    {
        public IDS_FILE_ADD_SUCCESSFUL(string FileName, string FilePath)
            : base(Severity.Info)
        {
            this.ModuleName = "DiagDevice";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 160;
            this.MessageCode = 1109;
            this.DialogFormat = DialogFormat.NoDialog;
            this.AddParameter(FileName);
            this.AddParameter(FilePath);
        }
    }
	
	/// <summary>
	/// Info with no parameters, code 1110.
	/// </summary>
	public class IDS_EXECUTE_STARTCOMM_DISABLED : BaseMessage
    {
        public IDS_EXECUTE_STARTCOMM_DISABLED()
            : base(Severity.Info)
        {
            this.ModuleName = "DiagDevice";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 160;
            this.MessageCode = 1110;
            this.DialogFormat = DialogFormat.NoDialog;
        }
    }
    
	/// <summary>
	/// Info with no parameters, code 1111.
	/// </summary>
	public class IDS_EXECUTE_TESTERPRESENT_DISABLED : BaseMessage
    {
        public IDS_EXECUTE_TESTERPRESENT_DISABLED()
            : base(Severity.Info)
        {
            this.ModuleName = "DiagDevice";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 160;
            this.MessageCode = 1111;
            this.DialogFormat = DialogFormat.NoDialog;
        }
    }

    /// <summary>
    /// Info with no parameters, code 1112.
    /// </summary>
    public class IDS_CYCLIC_STATUS_DETECTION_DISABLED : BaseMessage
    {
        public IDS_CYCLIC_STATUS_DETECTION_DISABLED()
            : base(Severity.Info)
        {
            this.ModuleName = "DiagDevice";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 160;
            this.MessageCode = 1112;
            this.DialogFormat = DialogFormat.NoDialog;
        }
    }
	
	/// <summary>
	/// Error severity with no parameters and no dialog.
	/// </summary>
	public class IDS_LOG_VALID_DIAG_RUNTIME_LICENCE_EXPIRES_TODAY : BaseMessage
    {
        public IDS_LOG_VALID_DIAG_RUNTIME_LICENCE_EXPIRES_TODAY()
            : base(Severity.Error)
        {
            this.ModuleName = "DiagDevice";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 160;
            this.MessageCode = 1113;
            this.DialogFormat = DialogFormat.NoDialog;
        }
    }

    /// <summary>
    /// Error whose single parameter is passed as a String, not a number.
    /// </summary>
    public class IDS_LOG_VALID_DIAG_RUNTIME_LICENCE_EXPIRES_IN_DAYS : BaseMessage
    {
        public IDS_LOG_VALID_DIAG_RUNTIME_LICENCE_EXPIRES_IN_DAYS(String param1)
            : base(Severity.Error)
        {
            this.ModuleName = "DiagDevice";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 160;
            this.MessageCode = 1114;
            this.DialogFormat = DialogFormat.NoDialog;
            this.AddParameter(param1);
        }
    }
	
	/// <summary>
	/// Error with the function name first and the additional information second.
	/// </summary>
	public class IDS_EXCEPTION_IN_FUNCTION : BaseMessage
    {
        public IDS_EXCEPTION_IN_FUNCTION(String functionName, String additionalInfo)
            : base(Severity.Error)
        {
            this.ModuleName = "DiagDevice";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 160;
            this.MessageCode = 1115;
            this.DialogFormat = DialogFormat.NoDialog;
            this.AddParameter(functionName);
            this.AddParameter(additionalInfo);
        }
    }

    /// <summary>
    /// Shown by the logical link page when Next is pressed while the logical links cannot be
    /// updated; it carries no parameters.
    /// </summary>
    public class IDS_NO_LOGICAL_LINKS : BaseMessage
    {
        public IDS_NO_LOGICAL_LINKS()
            : base(Severity.Error)
        {
            this.ModuleName = "DiagDevice";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 160;
            this.MessageCode = 1116;
            // This is the only message here that requests a dialog with a single OK button.
            this.DialogFormat = DialogFormat.Ok;
        }
    }
}
