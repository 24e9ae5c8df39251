/*
 * Defines one message type per diagnostic-device event, each a BaseMessage subclass whose
 * constructor only fills in identifying fields and parameters. Every constructor passes a severity
 * to the base, sets the module name "DiagDevice", main module number 0x06, sub module number 0xa0,
 * a message code and a dialog format, then hands its arguments to AddParameter in argument order.
 * The classes share no state and call nothing except base members, so a caller simply constructs
 * the one it needs with the required arguments. Message codes rise by one in the order the classes
 * appear, from 0x3b9 up to 0x3f3, skipping 0x3e7 and 0x3f1.
 */
using torneTec.Common.MessageHandler;

namespace torneTec.DiagDevice.Messages
{
    public class IDS_LOG_DESELECT_PROJECT_SUCCESSFULLY : BaseMessage
	{
		/// <summary>
		/// Takes no arguments and never calls AddParameter, so the message carries only the fixed
		/// fields set below.
		/// </summary>
		public IDS_LOG_DESELECT_PROJECT_SUCCESSFULLY()
			: base(Severity.Info)
		{
			ModuleName = "DiagDevice";
			this.MainModuleNumber = 0x06;
			this.SubModuleNumber = 0xa0;
			// 0x3b9 is 953 in decimal and is the lowest code in this file; a new class in this
			// group needs a code not already taken by another class here.
			this.MessageCode = 0x3b9;
			// UserDefinedDialog is the format most classes here use; Ok appears only from
			// IDS_PARAMETER_WITH_IDENTIFICATION_NOT_FOUND onward, and not for every class there.
			this.DialogFormat = torneTec.Common.MessageHandler.DialogFormat.UserDefinedDialog;
		}
    }

    public class IDS_LOG_SELECT_VI_SUCCESSFULLY : BaseMessage
    {
        /// <summary>
        /// The single argument is typed object, so any value, including null, is accepted and
        /// passed through unchanged, with no check or conversion here.
        /// </summary>
        public IDS_LOG_SELECT_VI_SUCCESSFULLY(object param1)
            : base(Severity.Info)
        {
            ModuleName = "DiagDevice";
            this.MainModuleNumber = 0x06;
            this.SubModuleNumber = 0xa0;
            // 0x3ba is 954, one above the previous class, following the sequential numbering.
            this.MessageCode = 0x3ba;
            this.DialogFormat = torneTec.Common.MessageHandler.DialogFormat.UserDefinedDialog;
            // Called after the fixed fields are set, so the parameter is attached to a fully
            // identified message.
            AddParameter(param1);
        }
    }

    public class IDS_LOG_DESELECT_VI_SUCCESSFULLY : BaseMessage
    {
        /// <summary>
        /// Same shape as the select message above: one object argument, Info severity and the next
        /// code in sequence.
        /// </summary>
        public IDS_LOG_DESELECT_VI_SUCCESSFULLY(object param1)
            : base(Severity.Info)
        {
            ModuleName = "DiagDevice";
            this.MainModuleNumber = 0x06;
            this.SubModuleNumber = 0xa0;
            // 0x3bb is 955 in decimal.
            this.MessageCode = 0x3bb;
            this.DialogFormat = torneTec.Common.MessageHandler.DialogFormat.UserDefinedDialog;
            AddParameter(param1);
        }
    }

    public class IDS_QUERY_FLASHJOB_REGKEY_FAILED : BaseMessage
    {
        /// <summary>
        /// No arguments, so nothing is added with AddParameter; the message is fully described by
        /// its code 0x3bc.
        /// </summary>
        public IDS_QUERY_FLASHJOB_REGKEY_FAILED()
            : base(Severity.Info)
        {
            ModuleName = "DiagDevice";
            this.MainModuleNumber = 0x06;
            this.SubModuleNumber = 0xa0;
            this.MessageCode = 0x3bc;
            this.DialogFormat = torneTec.Common.MessageHandler.DialogFormat.UserDefinedDialog;
        }
    }

    public class IDS_STOP_COMMUNICATION_BEFORE_FLASH_FAILED : BaseMessage
    {
        /// <summary>
        /// One object argument, forwarded as is; the code 0x3bd is 957.
        /// </summary>
        public IDS_STOP_COMMUNICATION_BEFORE_FLASH_FAILED(object param1)
            : base(Severity.Info)
        {
            ModuleName = "DiagDevice";
            this.MainModuleNumber = 0x06;
            this.SubModuleNumber = 0xa0;
            this.MessageCode = 0x3bd;
            this.DialogFormat = torneTec.Common.MessageHandler.DialogFormat.UserDefinedDialog;
            AddParameter(param1);
        }
    }

    public class IDS_START_COMMUNICATION_BEFORE_FLASH_FAILED : BaseMessage
    {
        /// <summary>
        /// Mirrors the stop variant above with the next code, 0x3be; both take exactly one
        /// argument.
        /// </summary>
        public IDS_START_COMMUNICATION_BEFORE_FLASH_FAILED(object param1)
            : base(Severity.Info)
        {
            ModuleName = "DiagDevice";
            this.MainModuleNumber = 0x06;
            this.SubModuleNumber = 0xa0;
            this.MessageCode = 0x3be;
            this.DialogFormat = torneTec.Common.MessageHandler.DialogFormat.UserDefinedDialog;
            AddParameter(param1);
        }
    }

    public class IDS_LOG_STOP_COMM_BEFORE_FLASHING : BaseMessage
    {
        /// <summary>
        /// Codes 0x3bf through 0x3c2 form four consecutive one-argument log messages that differ
        /// only in class name and code.
        /// </summary>
        public IDS_LOG_STOP_COMM_BEFORE_FLASHING(object param1)
            : base(Severity.Info)
        {
            ModuleName = "DiagDevice";
            this.MainModuleNumber = 0x06;
            this.SubModuleNumber = 0xa0;
            // 0x3bf is 959 in decimal.
            this.MessageCode = 0x3bf;
            this.DialogFormat = torneTec.Common.MessageHandler.DialogFormat.UserDefinedDialog;
            AddParameter(param1);
        }
    }

    public class IDS_LOG_START_COMM_BEFORE_FLASHING : BaseMessage
    {
        /// <summary>
        /// Follows the pattern of the class above, with code 0x3c0, or 960.
        /// </summary>
        public IDS_LOG_START_COMM_BEFORE_FLASHING(object param1)
            : base(Severity.Info)
        {
            ModuleName = "DiagDevice";
            this.MainModuleNumber = 0x06;
            this.SubModuleNumber = 0xa0;
            this.MessageCode = 0x3c0;
            this.DialogFormat = torneTec.Common.MessageHandler.DialogFormat.UserDefinedDialog;
            AddParameter(param1);
        }
    }

    public class IDS_LOG_STOP_COMM_AFTER_FLASHING : BaseMessage
    {
        /// <summary>
        /// Third of the four consecutive one-argument messages; code 0x3c1 is 961.
        /// </summary>
        public IDS_LOG_STOP_COMM_AFTER_FLASHING(object param1)
            : base(Severity.Info)
        {
            ModuleName = "DiagDevice";
            this.MainModuleNumber = 0x06;
            this.SubModuleNumber = 0xa0;
            this.MessageCode = 0x3c1;
            this.DialogFormat = torneTec.Common.MessageHandler.DialogFormat.UserDefinedDialog;
            AddParameter(param1);
        }
    }

    public class IDS_LOG_START_COMM_AFTER_FLASHING : BaseMessage
    {
        /// <summary>
        /// Last of the four; code 0x3c2 is 962.
        /// </summary>
        public IDS_LOG_START_COMM_AFTER_FLASHING(object param1)
            : base(Severity.Info)
        {
            ModuleName = "DiagDevice";
            this.MainModuleNumber = 0x06;
            this.SubModuleNumber = 0xa0;
            this.MessageCode = 0x3c2;
            this.DialogFormat = torneTec.Common.MessageHandler.DialogFormat.UserDefinedDialog;
            AddParameter(param1);
        }
    }

    public class IDS_STOP_COMMUNICATION_AFTER_FLASH_FAILED : BaseMessage
    {
        /// <summary>
        /// Uses code 0x3c3 and one object argument, like the before-flash failure message that uses
        /// 0x3bd.
        /// </summary>
        public IDS_STOP_COMMUNICATION_AFTER_FLASH_FAILED(object param1)
            : base(Severity.Info)
        {
            ModuleName = "DiagDevice";
            this.MainModuleNumber = 0x06;
            this.SubModuleNumber = 0xa0;
            this.MessageCode = 0x3c3;
            this.DialogFormat = torneTec.Common.MessageHandler.DialogFormat.UserDefinedDialog;
            AddParameter(param1);
        }
    }

    public class IDS_START_COMMUNICATION_AFTER_FLASH_FAILED : BaseMessage
    {
        /// <summary>
        /// Code 0x3c4, one argument; it pairs with the class above as the start counterpart.
        /// </summary>
        public IDS_START_COMMUNICATION_AFTER_FLASH_FAILED(object param1)
            : base(Severity.Info)
        {
            ModuleName = "DiagDevice";
            this.MainModuleNumber = 0x06;
            this.SubModuleNumber = 0xa0;
            this.MessageCode = 0x3c4;
            this.DialogFormat = torneTec.Common.MessageHandler.DialogFormat.UserDefinedDialog;
            AddParameter(param1);
        }
    }

    public class IDS_LOG_NEGATIVE_SERVICE_RESPONSE : BaseMessage
    {
        /// <summary>
        /// The first constructor in this file with two arguments; they are added as param1 and then
        /// param2, so swapping the arguments at a call site swaps their order in the message.
        /// </summary>
        public IDS_LOG_NEGATIVE_SERVICE_RESPONSE(object param1, object param2)
            : base(Severity.Info)
        {
            ModuleName = "DiagDevice";
            this.MainModuleNumber = 0x06;
            this.SubModuleNumber = 0xa0;
            // 0x3c5 is 965 in decimal.
            this.MessageCode = 0x3c5;
            this.DialogFormat = torneTec.Common.MessageHandler.DialogFormat.UserDefinedDialog;
            AddParameter(param1);
            AddParameter(param2);
        }
    }

    public class IDS_BUFFER_OVERFLOW_DURING_REPETITION : BaseMessage
    {
        /// <summary>
        /// Two object arguments, added in declaration order.
        /// </summary>
        public IDS_BUFFER_OVERFLOW_DURING_REPETITION(object param1, object param2)
            : base(Severity.Info)
        {
            ModuleName = "DiagDevice";
            this.MainModuleNumber = 0x06;
            this.SubModuleNumber = 0xa0;
            // 0x3c6 is 966, continuing the sequence without a gap.
            this.MessageCode = 0x3c6;
            this.DialogFormat = torneTec.Common.MessageHandler.DialogFormat.UserDefinedDialog;
            AddParameter(param1);
            AddParameter(param2);
        }
    }

    public class IDS_LOG_NO_START_COMM_TYPE_DEFINED : BaseMessage
    {
        /// <summary>
        /// One argument; severity stays Info, as for every class up to IDS_SEM_XML_FAILED.
        /// </summary>
        public IDS_LOG_NO_START_COMM_TYPE_DEFINED(object param1)
            : base(Severity.Info)
        {
            ModuleName = "DiagDevice";
            this.MainModuleNumber = 0x06;
            this.SubModuleNumber = 0xa0;
            this.MessageCode = 0x3c7;
            this.DialogFormat = torneTec.Common.MessageHandler.DialogFormat.UserDefinedDialog;
            AddParameter(param1);
        }
    }

    public class IDS_LOG_NO_STOP_COMM_TYPE_DEFINED : BaseMessage
    {
        /// <summary>
        /// Counterpart to the start-comm class above, with the next code, 0x3c8, and the same
        /// single-argument shape.
        /// </summary>
        public IDS_LOG_NO_STOP_COMM_TYPE_DEFINED(object param1)
            : base(Severity.Info)
        {
            ModuleName = "DiagDevice";
            this.MainModuleNumber = 0x06;
            this.SubModuleNumber = 0xa0;
            this.MessageCode = 0x3c8;
            this.DialogFormat = torneTec.Common.MessageHandler.DialogFormat.UserDefinedDialog;
            AddParameter(param1);
        }
    }

    public class IDS_NO_TESTER_PRESENT : BaseMessage
    {
        /// <summary>
        /// One object argument; code 0x3c9 is 969.
        /// </summary>
        public IDS_NO_TESTER_PRESENT(object param1)
            : base(Severity.Info)
        {
            ModuleName = "DiagDevice";
            this.MainModuleNumber = 0x06;
            this.SubModuleNumber = 0xa0;
            this.MessageCode = 0x3c9;
            this.DialogFormat = torneTec.Common.MessageHandler.DialogFormat.UserDefinedDialog;
            AddParameter(param1);
        }
    }

    public class IDS_CHECK_COMM_TESTER_PRESENT_FAILED : BaseMessage
    {
        /// <summary>
        /// Code 0x3ca, one argument passed through without any check.
        /// </summary>
        public IDS_CHECK_COMM_TESTER_PRESENT_FAILED(object param1)
            : base(Severity.Info)
        {
            ModuleName = "DiagDevice";
            this.MainModuleNumber = 0x06;
            this.SubModuleNumber = 0xa0;
            this.MessageCode = 0x3ca;
            this.DialogFormat = torneTec.Common.MessageHandler.DialogFormat.UserDefinedDialog;
            AddParameter(param1);
        }
    }

    public class IDS_CHECK_ODX_DATABASE_FAILED : BaseMessage
    {
        /// <summary>
        /// Code 0x3cb is 971; like the others it sets DialogFormat through the fully qualified enum
        /// name.
        /// </summary>
        public IDS_CHECK_ODX_DATABASE_FAILED(object param1)
            : base(Severity.Info)
        {
            ModuleName = "DiagDevice";
            this.MainModuleNumber = 0x06;
            this.SubModuleNumber = 0xa0;
            this.MessageCode = 0x3cb;
            this.DialogFormat = torneTec.Common.MessageHandler.DialogFormat.UserDefinedDialog;
            AddParameter(param1);
        }
    }
    public class IDS_ERROR_REGISTER_INTERFACE : BaseMessage
    {
        /// <summary>
        /// The first of four consecutive constructors with no arguments, codes 0x3cc to 0x3cf.
        /// </summary>
        public IDS_ERROR_REGISTER_INTERFACE()
            : base(Severity.Info)
        {
            ModuleName = "DiagDevice";
            this.MainModuleNumber = 0x06;
            this.SubModuleNumber = 0xa0;
            this.MessageCode = 0x3cc;
            this.DialogFormat = torneTec.Common.MessageHandler.DialogFormat.UserDefinedDialog;
        }
    }
    public class IDS_ERROR_INIT_INTERFACE : BaseMessage
    {
        /// <summary>
        /// No arguments; code 0x3cd is 973.
        /// </summary>
        public IDS_ERROR_INIT_INTERFACE()
            : base(Severity.Info)
        {
            ModuleName = "DiagDevice";
            this.MainModuleNumber = 0x06;
            this.SubModuleNumber = 0xa0;
            this.MessageCode = 0x3cd;
            this.DialogFormat = torneTec.Common.MessageHandler.DialogFormat.UserDefinedDialog;
        }
    }
    public class IDS_SET_USER_STRING_FAILED : BaseMessage
    {
        /// <summary>
        /// No arguments; code 0x3ce is 974.
        /// </summary>
        public IDS_SET_USER_STRING_FAILED()
            : base(Severity.Info)
        {
            ModuleName = "DiagDevice";
            this.MainModuleNumber = 0x06;
            this.SubModuleNumber = 0xa0;
            this.MessageCode = 0x3ce;
            this.DialogFormat = torneTec.Common.MessageHandler.DialogFormat.UserDefinedDialog;
        }
    }
    public class IDS_ERROR_UNREGISTER_INTERFACE : BaseMessage
    {
        /// <summary>
        /// Last of the four argument-free messages, with code 0x3cf, or 975.
        /// </summary>
        public IDS_ERROR_UNREGISTER_INTERFACE()
            : base(Severity.Info)
        {
            ModuleName = "DiagDevice";
            this.MainModuleNumber = 0x06;
            this.SubModuleNumber = 0xa0;
            this.MessageCode = 0x3cf;
            this.DialogFormat = torneTec.Common.MessageHandler.DialogFormat.UserDefinedDialog;
        }
    }
    public class IDS_LOG_VALID_DIAG_RUNTIME_LICENCE : BaseMessage
    {
        /// <summary>
        /// Codes 0x3d0 to 0x3d6 are a run of seven messages; this one and the next three take no
        /// arguments.
        /// </summary>
        public IDS_LOG_VALID_DIAG_RUNTIME_LICENCE()
            : base(Severity.Info)
        {
            ModuleName = "DiagDevice";
            this.MainModuleNumber = 0x06;
            this.SubModuleNumber = 0xa0;
            this.MessageCode = 0x3d0;
            this.DialogFormat = torneTec.Common.MessageHandler.DialogFormat.UserDefinedDialog;
        }
    }
    public class IDS_LOG_DIAG_RUNTIME_NO_LICENCE_FILE : BaseMessage
    {
        /// <summary>
        /// No arguments; code 0x3d1 is 977.
        /// </summary>
        public IDS_LOG_DIAG_RUNTIME_NO_LICENCE_FILE()
            : base(Severity.Info)
        {
            ModuleName = "DiagDevice";
            this.MainModuleNumber = 0x06;
            this.SubModuleNumber = 0xa0;
            this.MessageCode = 0x3d1;
            this.DialogFormat = torneTec.Common.MessageHandler.DialogFormat.UserDefinedDialog;
        }
    }
    public class IDS_LOG_DIAG_RUNTIME_INVALID_LICENCE : BaseMessage
    {
        /// <summary>
        /// No arguments; code 0x3d2 is 978.
        /// </summary>
        public IDS_LOG_DIAG_RUNTIME_INVALID_LICENCE()
            : base(Severity.Info)
        {
            ModuleName = "DiagDevice";
            this.MainModuleNumber = 0x06;
            this.SubModuleNumber = 0xa0;
            this.MessageCode = 0x3d2;
            this.DialogFormat = torneTec.Common.MessageHandler.DialogFormat.UserDefinedDialog;
        }
    }

    public class IDS_LOG_DIAG_RUNTIME_LICENCE_EXPIRED : BaseMessage
    {
        /// <summary>
        /// No arguments; code 0x3d3 is 979.
        /// </summary>
        public IDS_LOG_DIAG_RUNTIME_LICENCE_EXPIRED()
            : base(Severity.Info)
        {
            ModuleName = "DiagDevice";
            this.MainModuleNumber = 0x06;
            this.SubModuleNumber = 0xa0;
            this.MessageCode = 0x3d3;
            this.DialogFormat = torneTec.Common.MessageHandler.DialogFormat.UserDefinedDialog;
        }
    }
    public class IDS_LOG_DIAG_RUNTIME_DEMO_LICENCE : BaseMessage
    {
        /// <summary>
        /// The first class in that seven-code run to take an argument, forwarded as an object to
        /// AddParameter.
        /// </summary>
        public IDS_LOG_DIAG_RUNTIME_DEMO_LICENCE(object param1)
            : base(Severity.Info)
        {
            ModuleName = "DiagDevice";
            this.MainModuleNumber = 0x06;
            this.SubModuleNumber = 0xa0;
            this.MessageCode = 0x3d4;
            this.DialogFormat = torneTec.Common.MessageHandler.DialogFormat.UserDefinedDialog;
            AddParameter(param1);
        }
    }

    public class IDS_LOG_DIAG_RUNTIME_LICENCE_FAILED : BaseMessage
    {
        /// <summary>
        /// One argument; code 0x3d5 is 981.
        /// </summary>
        public IDS_LOG_DIAG_RUNTIME_LICENCE_FAILED(object param1)
            : base(Severity.Info)
        {
            ModuleName = "DiagDevice";
            this.MainModuleNumber = 0x06;
            this.SubModuleNumber = 0xa0;
            this.MessageCode = 0x3d5;
            this.DialogFormat = torneTec.Common.MessageHandler.DialogFormat.UserDefinedDialog;
            AddParameter(param1);
        }
    }
    public class IDS_LOG_DIAG_RUNTIME_PRODUCT_LICENCE_FAILED : BaseMessage
    {
        /// <summary>
        /// Closes that run with code 0x3d6 and no arguments.
        /// </summary>
        public IDS_LOG_DIAG_RUNTIME_PRODUCT_LICENCE_FAILED()
            : base(Severity.Info)
        {
            ModuleName = "DiagDevice";
            this.MainModuleNumber = 0x06;
            this.SubModuleNumber = 0xa0;
            this.MessageCode = 0x3d6;
            this.DialogFormat = torneTec.Common.MessageHandler.DialogFormat.UserDefinedDialog;
        }
    }
    public class IDS_LOG_LL_HW_SETTINGS : BaseMessage
    {
        /// <summary>
        /// Two arguments, added param1 first; code 0x3d7 is 983.
        /// </summary>
        public IDS_LOG_LL_HW_SETTINGS(object param1, object param2)
            : base(Severity.Info)
        {
            ModuleName = "DiagDevice";
            this.MainModuleNumber = 0x06;
            this.SubModuleNumber = 0xa0;
            this.MessageCode = 0x3d7;
            this.DialogFormat = torneTec.Common.MessageHandler.DialogFormat.UserDefinedDialog;
            AddParameter(param1);
            AddParameter(param2);
        }
    }
    public class IDS_ERROR_DTC_NOT_IN_DATABASE : BaseMessage
    {
        /// <summary>
        /// One argument; code 0x3d8 is 984.
        /// </summary>
        public IDS_ERROR_DTC_NOT_IN_DATABASE(object param1)
            : base(Severity.Info)
        {
            ModuleName = "DiagDevice";
            this.MainModuleNumber = 0x06;
            this.SubModuleNumber = 0xa0;
            this.MessageCode = 0x3d8;
            this.DialogFormat = torneTec.Common.MessageHandler.DialogFormat.UserDefinedDialog;
            AddParameter(param1);
        }
    }
    public class IDS_ON_PRIMITIVE_ERROR_SERVICE : BaseMessage
    {
        /// <summary>
        /// Two arguments in order; this class and the next share the same shape and differ only in
        /// code, 0x3d9 versus 0x3da.
        /// </summary>
        public IDS_ON_PRIMITIVE_ERROR_SERVICE(object param1, object param2)
            : base(Severity.Info)
        {
            ModuleName = "DiagDevice";
            this.MainModuleNumber = 0x06;
            this.SubModuleNumber = 0xa0;
            this.MessageCode = 0x3d9;
            this.DialogFormat = torneTec.Common.MessageHandler.DialogFormat.UserDefinedDialog;
            AddParameter(param1);
            AddParameter(param2);
        }
    }
    public class IDS_ON_PRIMITIVE_ERROR_JOB : BaseMessage
    {
        /// <summary>
        /// Same two-argument shape as the class above, with the next code, 0x3da.
        /// </summary>
        public IDS_ON_PRIMITIVE_ERROR_JOB(object param1, object param2)
            : base(Severity.Info)
        {
            ModuleName = "DiagDevice";
            this.MainModuleNumber = 0x06;
            this.SubModuleNumber = 0xa0;
            this.MessageCode = 0x3da;
            this.DialogFormat = torneTec.Common.MessageHandler.DialogFormat.UserDefinedDialog;
            AddParameter(param1);
            AddParameter(param2);
        }
    }
    public class IDS_ERROR_NO_DCI_KLINE1_CONNECTED : BaseMessage
    {
        /// <summary>
        /// No arguments; code 0x3db is 987.
        /// </summary>
        public IDS_ERROR_NO_DCI_KLINE1_CONNECTED()
            : base(Severity.Info)
        {
            ModuleName = "DiagDevice";
            this.MainModuleNumber = 0x06;
            this.SubModuleNumber = 0xa0;
            this.MessageCode = 0x3db;
            this.DialogFormat = torneTec.Common.MessageHandler.DialogFormat.UserDefinedDialog;
        }
    }
    public class IDS_ERROR_COMPORT_DOES_NOT_EXIST : BaseMessage
    {
        /// <summary>
        /// One argument, passed through as an object; code 0x3dc.
        /// </summary>
        public IDS_ERROR_COMPORT_DOES_NOT_EXIST(object param1)
            : base(Severity.Info)
        {
            ModuleName = "DiagDevice";
            this.MainModuleNumber = 0x06;
            this.SubModuleNumber = 0xa0;
            this.MessageCode = 0x3dc;
            this.DialogFormat = torneTec.Common.MessageHandler.DialogFormat.UserDefinedDialog;
            AddParameter(param1);
        }
    }
    public class IDS_WARNING_DISPLAY_TC_NOT_IN_DATABASE : BaseMessage
    {
        /// <summary>
        /// Two arguments added in order; still Info severity and a user-defined dialog.
        /// </summary>
        public IDS_WARNING_DISPLAY_TC_NOT_IN_DATABASE(object param1, object param2)
            : base(Severity.Info)
        {
            ModuleName = "DiagDevice";
            this.MainModuleNumber = 0x06;
            this.SubModuleNumber = 0xa0;
            this.MessageCode = 0x3dd;
            this.DialogFormat = torneTec.Common.MessageHandler.DialogFormat.UserDefinedDialog;
            AddParameter(param1);
            AddParameter(param2);
        }
    }
    public class IDS_ERROR_DCI_KLINE_DOES_NOT_EXIST : BaseMessage
    {
        /// <summary>
        /// One argument; code 0x3de is 990.
        /// </summary>
        public IDS_ERROR_DCI_KLINE_DOES_NOT_EXIST(object param1)
            : base(Severity.Info)
        {
            ModuleName = "DiagDevice";
            this.MainModuleNumber = 0x06;
            this.SubModuleNumber = 0xa0;
            this.MessageCode = 0x3de;
            this.DialogFormat = torneTec.Common.MessageHandler.DialogFormat.UserDefinedDialog;
            AddParameter(param1);
        }
    }
    public class IDS_QUERY_DCI_KLINE1_REGKEY_FAILED : BaseMessage
    {
        /// <summary>
        /// No arguments; code 0x3df is 991.
        /// </summary>
        public IDS_QUERY_DCI_KLINE1_REGKEY_FAILED()
            : base(Severity.Info)
        {
            ModuleName = "DiagDevice";
            this.MainModuleNumber = 0x06;
            this.SubModuleNumber = 0xa0;
            this.MessageCode = 0x3df;
            this.DialogFormat = torneTec.Common.MessageHandler.DialogFormat.UserDefinedDialog;
        }
    }
    public class IDS_QUERY_CALDESK_OPTIONS_REGVALUE_FAILED : BaseMessage
    {
        /// <summary>
        /// No arguments; code 0x3e0 is 992.
        /// </summary>
        public IDS_QUERY_CALDESK_OPTIONS_REGVALUE_FAILED()
            : base(Severity.Info)
        {
            ModuleName = "DiagDevice";
            this.MainModuleNumber = 0x06;
            this.SubModuleNumber = 0xa0;
            this.MessageCode = 0x3e0;
            this.DialogFormat = torneTec.Common.MessageHandler.DialogFormat.UserDefinedDialog;
        }
    }
    public class IDS_LOG_REGKEY_TESTERPRESENT_RESULT : BaseMessage
    {
        /// <summary>
        /// One argument; code 0x3e1 is 993.
        /// </summary>
        public IDS_LOG_REGKEY_TESTERPRESENT_RESULT(object param1)
            : base(Severity.Info)
        {
            ModuleName = "DiagDevice";
            this.MainModuleNumber = 0x06;
            this.SubModuleNumber = 0xa0;
            this.MessageCode = 0x3e1;
            this.DialogFormat = torneTec.Common.MessageHandler.DialogFormat.UserDefinedDialog;
            AddParameter(param1);
        }
    }
    public class IDS_LOG_REGKEY_TP20_RESULT : BaseMessage
    {
        /// <summary>
        /// Same single-argument shape as the class above, with the next code, 0x3e2.
        /// </summary>
        public IDS_LOG_REGKEY_TP20_RESULT(object param1)
            : base(Severity.Info)
        {
            ModuleName = "DiagDevice";
            this.MainModuleNumber = 0x06;
            this.SubModuleNumber = 0xa0;
            this.MessageCode = 0x3e2;
            this.DialogFormat = torneTec.Common.MessageHandler.DialogFormat.UserDefinedDialog;
            AddParameter(param1);
        }
    }
    public class IDS_PARAMETER_WITH_SEMANTIC_NOT_FOUND : BaseMessage
    {
        /// <summary>
        /// One argument; code 0x3e3 is 995.
        /// </summary>
        public IDS_PARAMETER_WITH_SEMANTIC_NOT_FOUND(object param1)
            : base(Severity.Info)
        {
            ModuleName = "DiagDevice";
            this.MainModuleNumber = 0x06;
            this.SubModuleNumber = 0xa0;
            this.MessageCode = 0x3e3;
            this.DialogFormat = torneTec.Common.MessageHandler.DialogFormat.UserDefinedDialog;
            AddParameter(param1);
        }
    }
    public class IDS_PARAMETER_WITH_TYPE_NOT_FOUND : BaseMessage
    {
        /// <summary>
        /// One argument; code 0x3e4 is 996.
        /// </summary>
        public IDS_PARAMETER_WITH_TYPE_NOT_FOUND(object param1)
            : base(Severity.Info)
        {
            ModuleName = "DiagDevice";
            this.MainModuleNumber = 0x06;
            this.SubModuleNumber = 0xa0;
            this.MessageCode = 0x3e4;
            this.DialogFormat = torneTec.Common.MessageHandler.DialogFormat.UserDefinedDialog;
            AddParameter(param1);
        }
    }
    public class IDS_PARAMETER_WITH_IDENTIFICATION_NOT_FOUND : BaseMessage
    {
        /// <summary>
        /// Two arguments added in order; this is the first class here that sets DialogFormat.Ok
        /// instead of UserDefinedDialog.
        /// </summary>
        public IDS_PARAMETER_WITH_IDENTIFICATION_NOT_FOUND(object param1, object param2)
            : base(Severity.Info)
        {
            ModuleName = "DiagDevice";
            this.MainModuleNumber = 0x06;
            this.SubModuleNumber = 0xa0;
            this.MessageCode = 0x3e5;
            // Ok is used from this class onward except in IDS_SEM_XML_FAILED and
            // IDS_SEM_VALIDATION_FAILED, which keep UserDefinedDialog.
            this.DialogFormat = torneTec.Common.MessageHandler.DialogFormat.Ok;
            AddParameter(param1);
            AddParameter(param2);
        }
    }

    public class IDS_PARAMETER_DATATYPE_NOT_SUPPORTED : BaseMessage
    {
        /// <summary>
        /// Two arguments and the Ok format, like the class above; code 0x3e6 is 998.
        /// </summary>
        public IDS_PARAMETER_DATATYPE_NOT_SUPPORTED(object param1, object param2)
            : base(Severity.Info)
        {
            ModuleName = "DiagDevice";
            this.MainModuleNumber = 0x06;
            this.SubModuleNumber = 0xa0;
            // The next class jumps to 0x3e8, so no class in this file uses 0x3e7.
            this.MessageCode = 0x3e6;
            this.DialogFormat = torneTec.Common.MessageHandler.DialogFormat.Ok;
            AddParameter(param1);
            AddParameter(param2);
        }
    }

    public class IDS_SEM_XML_FAILED : BaseMessage
    {
        /// <summary>
        /// The first class here to pass Severity.Warning to the base instead of Info.
        /// </summary>
        public IDS_SEM_XML_FAILED(object param1)
            : base(Severity.Warning)
        {
            ModuleName = "DiagDevice";
            this.MainModuleNumber = 0x06;
            this.SubModuleNumber = 0xa0;
            // 0x3e8 is 1000 in decimal.
            this.MessageCode = 0x3e8;
            // Keeps UserDefinedDialog even though the classes around it use Ok.
            this.DialogFormat = torneTec.Common.MessageHandler.DialogFormat.UserDefinedDialog;
            AddParameter(param1);
        }
    }
    public class IDS_SEM_XML_SUCCESS : BaseMessage
    {
        /// <summary>
        /// Warning severity with the Ok format and one argument; code 0x3e9 is 1001.
        /// </summary>
        public IDS_SEM_XML_SUCCESS(object param1)
            : base(Severity.Warning)
        {
            ModuleName = "DiagDevice";
            this.MainModuleNumber = 0x06;
            this.SubModuleNumber = 0xa0;
            this.MessageCode = 0x3e9;
            this.DialogFormat = torneTec.Common.MessageHandler.DialogFormat.Ok;
            AddParameter(param1);
        }
    }
    public class IDS_SEM_XSD_FAILED : BaseMessage
    {
        /// <summary>
        /// Warning severity, Ok format and one argument; code 0x3ea is 1002.
        /// </summary>
        public IDS_SEM_XSD_FAILED(object param1)
            : base(Severity.Warning)
        {
            ModuleName = "DiagDevice";
            this.MainModuleNumber = 0x06;
            this.SubModuleNumber = 0xa0;
            this.MessageCode = 0x3ea;
            this.DialogFormat = torneTec.Common.MessageHandler.DialogFormat.Ok;
            AddParameter(param1);
        }
    }
    public class IDS_SEM_VALIDATION_FAILED : BaseMessage
    {
        /// <summary>
        /// The first class here to pass Severity.Error; it takes no arguments.
        /// </summary>
        public IDS_SEM_VALIDATION_FAILED()
            : base(Severity.Error)
        {
            ModuleName = "DiagDevice";
            this.MainModuleNumber = 0x06;
            this.SubModuleNumber = 0xa0;
            this.MessageCode = 0x3eb;
            // Keeps UserDefinedDialog, unlike the Error-severity classes that follow it, which use
            // Ok.
            this.DialogFormat = torneTec.Common.MessageHandler.DialogFormat.UserDefinedDialog;
        }
    }
    public class IDS_SEM_VALIDATION_SUCCESS : BaseMessage
    {
        /// <summary>
        /// No arguments, Warning severity and the Ok format; code 0x3ec is 1004.
        /// </summary>
        public IDS_SEM_VALIDATION_SUCCESS()
            : base(Severity.Warning)
        {
            ModuleName = "DiagDevice";
            this.MainModuleNumber = 0x06;
            this.SubModuleNumber = 0xa0;
            this.MessageCode = 0x3ec;
            this.DialogFormat = torneTec.Common.MessageHandler.DialogFormat.Ok;
        }
    }
    public class IDS_SEM_VALIDATION_VALUE_FAILED : BaseMessage
    {
        /// <summary>
        /// Error severity, no arguments and the Ok format; code 0x3ed is 1005.
        /// </summary>
        public IDS_SEM_VALIDATION_VALUE_FAILED()
            : base(Severity.Error)
        {
            ModuleName = "DiagDevice";
            this.MainModuleNumber = 0x06;
            this.SubModuleNumber = 0xa0;
            this.MessageCode = 0x3ed;
            this.DialogFormat = torneTec.Common.MessageHandler.DialogFormat.Ok;
        }
    }
    public class IDS_SEM_VALIDATION_VALUE_RANGE : BaseMessage
    {
        /// <summary>
        /// Error severity, no arguments and the Ok format; code 0x3ee is 1006.
        /// </summary>
        public IDS_SEM_VALIDATION_VALUE_RANGE()
            : base(Severity.Error)
        {
            ModuleName = "DiagDevice";
            this.MainModuleNumber = 0x06;
            this.SubModuleNumber = 0xa0;
            this.MessageCode = 0x3ee;
            this.DialogFormat = torneTec.Common.MessageHandler.DialogFormat.Ok;
        }
    }
    public class IDS_SEM_NO_XML : BaseMessage
    {
        /// <summary>
        /// Warning severity with no arguments; code 0x3ef is 1007.
        /// </summary>
        public IDS_SEM_NO_XML()
            : base(Severity.Warning)
        {
            ModuleName = "DiagDevice";
            this.MainModuleNumber = 0x06;
            this.SubModuleNumber = 0xa0;
            this.MessageCode = 0x3ef;
            this.DialogFormat = torneTec.Common.MessageHandler.DialogFormat.Ok;
        }
    }
    public class IDS_SEM_NO_IDENT_TYPE: BaseMessage
    {
        /// <summary>
        /// Error severity with one object argument; code 0x3f0 is 1008.
        /// </summary>
        public IDS_SEM_NO_IDENT_TYPE(object param1)
            : base(Severity.Error)
        {
            ModuleName = "DiagDevice";
            this.MainModuleNumber = 0x06;
            this.SubModuleNumber = 0xa0;
            this.MessageCode = 0x3f0;
            this.DialogFormat = torneTec.Common.MessageHandler.DialogFormat.Ok;
            AddParameter(param1);
        }
    }
    public class IDS_SERVICE_CREATION_FAILED : BaseMessage
    {
        /// <summary>
        /// The only constructor here whose argument is typed string rather than object, so callers
        /// must pass a string or null; the value is still forwarded to AddParameter unchanged.
        /// </summary>
        public IDS_SERVICE_CREATION_FAILED(string param1)
            : base(Severity.Info)
        {
            ModuleName = "DiagDevice";
            this.MainModuleNumber = 0x06;
            this.SubModuleNumber = 0xa0;
            // The code jumps from 0x3f0 to 0x3f2, so 0x3f1 is not used by any class in this file.
            this.MessageCode = 0x3f2;
            this.DialogFormat = torneTec.Common.MessageHandler.DialogFormat.Ok;
            AddParameter(param1);
        }
    }
    public class IDS_SERVICE_CREATION_INCOMPLETE : BaseMessage
    {
        /// <summary>
        /// Error severity with two arguments added in order; its code 0x3f3, or 1011, is the
        /// highest in this file.
        /// </summary>
        public IDS_SERVICE_CREATION_INCOMPLETE(object param1, object param2)
            : base(Severity.Error)
        {
            ModuleName = "DiagDevice";
            this.MainModuleNumber = 0x06;
            this.SubModuleNumber = 0xa0;
            this.MessageCode = 0x3f3;
            this.DialogFormat = torneTec.Common.MessageHandler.DialogFormat.Ok;
            AddParameter(param1);
            AddParameter(param2);
        }
    }
}
