/*
 * Defines one message type per condition for the DiagDevice module, each a BaseMessage subclass
 * with a single constructor. Every constructor passes Severity.Error to the base, then sets the
 * same ModuleName, MainModuleNumber 6, SubModuleNumber 160 and DialogFormat.Default, so within
 * this file only MessageCode and the number and type of parameters tell the classes apart. Callers
 * build a message with zero, one or two arguments, and the constructor hands them to AddParameter
 * in argument order. The codes rise in file order from 133 to 508, and no two classes share one.
 */
using System.Windows.Forms;

using torneTec.Common.MessageHandler;

namespace torneTec.DiagDevice.Messages
{
    /// <summary>
    /// Message class IDS_DSYSTEM_EXECUTE_FLASH_JOB_FAILED
    /// </summary>
     public class IDS_DSYSTEM_EXECUTE_FLASH_JOB_FAILED : BaseMessage
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public IDS_DSYSTEM_EXECUTE_FLASH_JOB_FAILED (object param1, object param2)         : base (Severity.Error)
        {
            // The base constructor, called with Severity.Error, has already run when these
            // assignments execute, so it cannot see the module name or codes set here; they are in
            // place only once this body finishes.
            ModuleName = "DiagDevice";
            MainModuleNumber = 6;
            SubModuleNumber = 160;
            // MessageCode is the only identity value that differs between classes in this file,
            // and 133 here is the lowest. Codes climb with each class below, so any new class
            // needs a code that no other class here uses.
            MessageCode = 133;
            DialogFormat = DialogFormat.Default;

            // Parameters are added in the order the caller supplied them: new
            // IDS_DSYSTEM_EXECUTE_FLASH_JOB_FAILED(a, b) hands over a first and b second, so
            // swapping these two calls swaps the order in which BaseMessage receives them.
            AddParameter (param1);               
           // Nothing checks param2 before this call, so a null argument goes straight on to
           // AddParameter, and how that method treats null decides the outcome.
           AddParameter (param2);               
        }
    }

    /// <summary>
    /// Message class IDS_DSYSTEM_NEGATIVE_RESPONSE
    /// </summary>
     public class IDS_DSYSTEM_NEGATIVE_RESPONSE : BaseMessage
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public IDS_DSYSTEM_NEGATIVE_RESPONSE (object param1, object param2)         : base (Severity.Error)
        {
            // Every class in this file uses this same module name, so changing the literal in one
            // class alone would set that message apart from the rest while its numbers stayed the
            // same.
            ModuleName = "DiagDevice";
            MainModuleNumber = 6;
            SubModuleNumber = 160;
            // Traced example: new IDS_DSYSTEM_NEGATIVE_RESPONSE(x, y) ends with Severity.Error,
            // module number 6, submodule 160, MessageCode 134, and the parameters x then y.
            MessageCode = 134;
            DialogFormat = DialogFormat.Default;

            AddParameter (param1);               
           AddParameter (param2);               
        }
    }

    /// <summary>
    /// Message class IDS_CREATE_SERVICE_FOR_DTC_HANDLING_FAILED
    /// </summary>
     public class IDS_CREATE_SERVICE_FOR_DTC_HANDLING_FAILED : BaseMessage
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public IDS_CREATE_SERVICE_FOR_DTC_HANDLING_FAILED (object param1, object param2)         : base (Severity.Error)
        {
            ModuleName = "DiagDevice";
            MainModuleNumber = 6;
            SubModuleNumber = 160;
            // Code 135 directly follows the negative-response code 134, keeping the one-step
            // sequence unbroken for the first five classes (133 to 137).
            MessageCode = 135;
            DialogFormat = DialogFormat.Default;

            // Both parameters are typed object, so the constructor accepts any argument type, and
            // a value-type argument such as an int is boxed when it is passed.
            AddParameter (param1);               
           AddParameter (param2);               
        }
    }

    /// <summary>
    /// Message class IDS_ERROR_WHILE_LOAD_ODX_DATABASE
    /// </summary>
     public class IDS_ERROR_WHILE_LOAD_ODX_DATABASE : BaseMessage
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public IDS_ERROR_WHILE_LOAD_ODX_DATABASE (object param1)         : base (Severity.Error)
        {
            ModuleName = "DiagDevice";
            MainModuleNumber = 6;
            SubModuleNumber = 160;
            // The constructor takes one argument, so only one AddParameter call follows. A caller
            // with more detail than fits in param1 has no second slot in this class.
            MessageCode = 136;
            DialogFormat = DialogFormat.Default;

            AddParameter (param1);               
        }
    }

    /// <summary>
    /// Message class IDS_DSYSTEM_CONST_VALUE
    /// </summary>
     public class IDS_DSYSTEM_CONST_VALUE : BaseMessage
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public IDS_DSYSTEM_CONST_VALUE ()         : base (Severity.Error)
        {
            // This constructor takes no arguments and makes no AddParameter call, so the message
            // carries only the severity and the identity values assigned in this body.
            ModuleName = "DiagDevice";
            MainModuleNumber = 6;
            SubModuleNumber = 160;
            // Code 137 is followed by 139 in the next class; no class in this file sets 138.
            MessageCode = 137;
            DialogFormat = DialogFormat.Default;

        }
    }

    /// <summary>
    /// Message class IDS_DSYSTEM_RESULT_HAS_ERROR
    /// </summary>
     public class IDS_DSYSTEM_RESULT_HAS_ERROR : BaseMessage
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public IDS_DSYSTEM_RESULT_HAS_ERROR (object param1, object param2)         : base (Severity.Error)
        {
            ModuleName = "DiagDevice";
            MainModuleNumber = 6;
            SubModuleNumber = 160;
            // Code 139 belongs to this class. The class with the CYCLIC_FAULTREAD suffix further
            // down has the same two-object constructor shape but code 161, so MessageCode alone
            // distinguishes the two.
            MessageCode = 139;
            DialogFormat = DialogFormat.Default;

            // Example: new IDS_DSYSTEM_RESULT_HAS_ERROR(first, second) calls AddParameter(first)
            // and then AddParameter(second); nothing here names or reorders the values, so passing
            // them the other way round reverses them.
            AddParameter (param1);               
           AddParameter (param2);               
        }
    }

    /// <summary>
    /// Message class IDS_DSYSTEM_CREATE_DIAG_SERVICE_BY_NAME_FAILED
    /// </summary>
     public class IDS_DSYSTEM_CREATE_DIAG_SERVICE_BY_NAME_FAILED : BaseMessage
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public IDS_DSYSTEM_CREATE_DIAG_SERVICE_BY_NAME_FAILED (object param1)         : base (Severity.Error)
        {
            ModuleName = "DiagDevice";
            MainModuleNumber = 6;
            SubModuleNumber = 160;
            // Code 140 with one parameter. Like every constructor here, it fixes the severity at
            // Error through the base call, and a caller cannot choose another severity through
            // this constructor.
            MessageCode = 140;
            DialogFormat = DialogFormat.Default;

            AddParameter (param1);               
        }
    }

    /// <summary>
    /// Message class IDS_DSYSTEM_WRONG_REQUEST_PARAMTER_COUNT_FOR_SERVICE
    /// </summary>
     public class IDS_DSYSTEM_WRONG_REQUEST_PARAMTER_COUNT_FOR_SERVICE : BaseMessage
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public IDS_DSYSTEM_WRONG_REQUEST_PARAMTER_COUNT_FOR_SERVICE (object param1, object param2)         : base (Severity.Error)
        {
            ModuleName = "DiagDevice";
            MainModuleNumber = 6;
            SubModuleNumber = 160;
            // Code 141 takes two parameters. Each constructor here needs the exact argument count
            // it declares, so the compiler rejects a call with one or three arguments.
            MessageCode = 141;
            DialogFormat = DialogFormat.Default;

            // param1 is added before param2; these two calls are the only thing that sets the
            // order.
            AddParameter (param1);               
           AddParameter (param2);               
        }
    }

    /// <summary>
    /// Message class IDS_DSYSTEM_LOGICAL_LINK_ONLINE_STATE_FAILED
    /// </summary>
     public class IDS_DSYSTEM_LOGICAL_LINK_ONLINE_STATE_FAILED : BaseMessage
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public IDS_DSYSTEM_LOGICAL_LINK_ONLINE_STATE_FAILED (object param1)         : base (Severity.Error)
        {
            ModuleName = "DiagDevice";
            MainModuleNumber = 6;
            SubModuleNumber = 160;
            // Code 142 is the first single-parameter class after the two-parameter class above;
            // the parameter count does not follow the order of the codes.
            MessageCode = 142;
            DialogFormat = DialogFormat.Default;

            // A single AddParameter call, so BaseMessage receives exactly one value from this
            // constructor.
            AddParameter (param1);               
        }
    }

    /// <summary>
    /// Message class IDS_GET_DB_REQ_PARAM_OBJECT_FOR_OPTIONS_FAILED
    /// </summary>
     public class IDS_GET_DB_REQ_PARAM_OBJECT_FOR_OPTIONS_FAILED : BaseMessage
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public IDS_GET_DB_REQ_PARAM_OBJECT_FOR_OPTIONS_FAILED (object param1)         : base (Severity.Error)
        {
            ModuleName = "DiagDevice";
            MainModuleNumber = 6;
            SubModuleNumber = 160;
            // Code 143, with the same module, submodule and dialog format as its neighbours, so
            // only this number sets it apart from the class above.
            MessageCode = 143;
            DialogFormat = DialogFormat.Default;

            AddParameter (param1);               
        }
    }

    /// <summary>
    /// Message class IDS_DSYSTEM_CREATE_CONTROL_PRIMITIVE_BY_NAME_FAILED
    /// </summary>
     public class IDS_DSYSTEM_CREATE_CONTROL_PRIMITIVE_BY_NAME_FAILED : BaseMessage
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public IDS_DSYSTEM_CREATE_CONTROL_PRIMITIVE_BY_NAME_FAILED (object param1)         : base (Severity.Error)
        {
            ModuleName = "DiagDevice";
            MainModuleNumber = 6;
            SubModuleNumber = 160;
            // Code 144. The class is public and not sealed, so a derived class's constructor body
            // would run after this one and could overwrite any of these values.
            MessageCode = 144;
            DialogFormat = DialogFormat.Default;

            AddParameter (param1);               
        }
    }

    /// <summary>
    /// Message class IDS_DSYSTEM_CREATE_JOB_BY_NAME_FAILED
    /// </summary>
     public class IDS_DSYSTEM_CREATE_JOB_BY_NAME_FAILED : BaseMessage
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public IDS_DSYSTEM_CREATE_JOB_BY_NAME_FAILED (object param1)         : base (Severity.Error)
        {
            ModuleName = "DiagDevice";
            MainModuleNumber = 6;
            SubModuleNumber = 160;
            // Code 145 sits between the control-primitive class (144) and the reset class (146);
            // their constructors are identical apart from this value.
            MessageCode = 145;
            DialogFormat = DialogFormat.Default;

            AddParameter (param1);               
        }
    }

    /// <summary>
    /// Message class IDS_DSYSTEM_RESET_LL_FAILED
    /// </summary>
     public class IDS_DSYSTEM_RESET_LL_FAILED : BaseMessage
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public IDS_DSYSTEM_RESET_LL_FAILED (object param1)         : base (Severity.Error)
        {
            ModuleName = "DiagDevice";
            MainModuleNumber = 6;
            SubModuleNumber = 160;
            // Code 146, a single object parameter, which may be any value, including null, because
            // nothing here validates it.
            MessageCode = 146;
            DialogFormat = DialogFormat.Default;

            AddParameter (param1);               
        }
    }

    /// <summary>
    /// Message class IDS_DSYSTEM_LL_STATE_CHANGE_FAILED
    /// </summary>
     public class IDS_DSYSTEM_LL_STATE_CHANGE_FAILED : BaseMessage
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public IDS_DSYSTEM_LL_STATE_CHANGE_FAILED (object param1, object param2)         : base (Severity.Error)
        {
            ModuleName = "DiagDevice";
            MainModuleNumber = 6;
            SubModuleNumber = 160;
            // Code 147, two parameters; the second call below runs only after the first returns,
            // so an exception thrown from the first AddParameter stops the second.
            MessageCode = 147;
            DialogFormat = DialogFormat.Default;

            AddParameter (param1);               
           AddParameter (param2);               
        }
    }

    /// <summary>
    /// Message class IDS_WARNING_SERVICES_WITH_SEMANTICS
    /// </summary>
     public class IDS_WARNING_SERVICES_WITH_SEMANTICS : BaseMessage
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public IDS_WARNING_SERVICES_WITH_SEMANTICS (object param1, object param2)         : base (Severity.Error)
        {
            ModuleName = "DiagDevice";
            MainModuleNumber = 6;
            SubModuleNumber = 160;
            // Code 148. Despite the warning in its name, this class passes Severity.Error to the
            // base like the others; the severity comes only from that base call.
            MessageCode = 148;
            DialogFormat = DialogFormat.Default;

            // First of two values handed to BaseMessage, in the same caller-defined order as the
            // two-parameter classes above.
            AddParameter (param1);               
           AddParameter (param2);               
        }
    }

    /// <summary>
    /// Message class IDS_SET_LATEBOUND_FILE_FAILED
    /// </summary>
     public class IDS_SET_LATEBOUND_FILE_FAILED : BaseMessage
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public IDS_SET_LATEBOUND_FILE_FAILED (object param1)         : base (Severity.Error)
        {
            ModuleName = "DiagDevice";
            MainModuleNumber = 6;
            SubModuleNumber = 160;
            // Code 149, one parameter. The five assignments above touch only inherited members,
            // and this class adds no fields of its own.
            MessageCode = 149;
            DialogFormat = DialogFormat.Default;

            AddParameter (param1);               
        }
    }

    /// <summary>
    /// Message class IDS_GET_INTERVAL_FAILED
    /// </summary>
     public class IDS_GET_INTERVAL_FAILED : BaseMessage
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public IDS_GET_INTERVAL_FAILED (object param1)         : base (Severity.Error)
        {
            ModuleName = "DiagDevice";
            MainModuleNumber = 6;
            SubModuleNumber = 160;
            // Code 150 opens a run of single-parameter classes (150 to 152) whose constructors
            // differ only in this number.
            MessageCode = 150;
            DialogFormat = DialogFormat.Default;

            AddParameter (param1);               
        }
    }

    /// <summary>
    /// Message class IDS_GET_MAX_LENGHT_FAILED
    /// </summary>
     public class IDS_GET_MAX_LENGHT_FAILED : BaseMessage
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public IDS_GET_MAX_LENGHT_FAILED (object param1)         : base (Severity.Error)
        {
            ModuleName = "DiagDevice";
            MainModuleNumber = 6;
            SubModuleNumber = 160;
            // Code 151, one step after the interval class and one before the min-length class.
            MessageCode = 151;
            DialogFormat = DialogFormat.Default;

            AddParameter (param1);               
        }
    }

    /// <summary>
    /// Message class IDS_GET_MIN_LENGHT_FAILED
    /// </summary>
     public class IDS_GET_MIN_LENGHT_FAILED : BaseMessage
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public IDS_GET_MIN_LENGHT_FAILED (object param1)         : base (Severity.Error)
        {
            ModuleName = "DiagDevice";
            MainModuleNumber = 6;
            SubModuleNumber = 160;
            // Code 152, last of the three single-parameter codes before the two-parameter class at
            // 153.
            MessageCode = 152;
            DialogFormat = DialogFormat.Default;

            AddParameter (param1);               
        }
    }

    /// <summary>
    /// Message class IDS_DSYSTEM_DESELECT_FAILED_PROJECT_WRONG_STATE
    /// </summary>
     public class IDS_DSYSTEM_DESELECT_FAILED_PROJECT_WRONG_STATE : BaseMessage
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public IDS_DSYSTEM_DESELECT_FAILED_PROJECT_WRONG_STATE (object param1, object param2)         : base (Severity.Error)
        {
            ModuleName = "DiagDevice";
            MainModuleNumber = 6;
            SubModuleNumber = 160;
            // Code 153, two object parameters, each passed on to AddParameter unchanged.
            MessageCode = 153;
            DialogFormat = DialogFormat.Default;

            AddParameter (param1);               
           // Added second, after param1.
           AddParameter (param2);               
        }
    }

    /// <summary>
    /// Message class IDS_GET_LOWER_LIMIT_FAILED
    /// </summary>
     public class IDS_GET_LOWER_LIMIT_FAILED : BaseMessage
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public IDS_GET_LOWER_LIMIT_FAILED (object param1)         : base (Severity.Error)
        {
            ModuleName = "DiagDevice";
            MainModuleNumber = 6;
            SubModuleNumber = 160;
            // Code 154. With 155 in the next class, these two make a pair with identical
            // constructor shapes, told apart only by code.
            MessageCode = 154;
            DialogFormat = DialogFormat.Default;

            AddParameter (param1);               
        }
    }

    /// <summary>
    /// Message class IDS_GET_UPPER_LIMIT_FAILED
    /// </summary>
     public class IDS_GET_UPPER_LIMIT_FAILED : BaseMessage
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public IDS_GET_UPPER_LIMIT_FAILED (object param1)         : base (Severity.Error)
        {
            ModuleName = "DiagDevice";
            MainModuleNumber = 6;
            SubModuleNumber = 160;
            // Code 155 is the partner of 154 above.
            MessageCode = 155;
            DialogFormat = DialogFormat.Default;

            AddParameter (param1);               
        }
    }

    /// <summary>
    /// Message class IDS_PRIORITY_OF_RTS_CHANGED
    /// </summary>
     public class IDS_PRIORITY_OF_RTS_CHANGED : BaseMessage
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public IDS_PRIORITY_OF_RTS_CHANGED (object param1)         : base (Severity.Error)
        {
            ModuleName = "DiagDevice";
            MainModuleNumber = 6;
            SubModuleNumber = 160;
            // Code 156, one parameter, so exactly one AddParameter call.
            MessageCode = 156;
            DialogFormat = DialogFormat.Default;

            AddParameter (param1);               
        }
    }

    /// <summary>
    /// Message class IDS_PRIORITY_WAS_NOT_CHANGED
    /// </summary>
     public class IDS_PRIORITY_WAS_NOT_CHANGED : BaseMessage
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public IDS_PRIORITY_WAS_NOT_CHANGED ()         : base (Severity.Error)
        {
            // Parameterless constructor, so no AddParameter call; the class differs from 156 above
            // in both code and parameter count.
            ModuleName = "DiagDevice";
            MainModuleNumber = 6;
            SubModuleNumber = 160;
            // Code 157.
            MessageCode = 157;
            DialogFormat = DialogFormat.Default;

        }
    }

    /// <summary>
    /// Message class IDS_REJECTED_SERVICES
    /// </summary>
     public class IDS_REJECTED_SERVICES : BaseMessage
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public IDS_REJECTED_SERVICES (object param1)         : base (Severity.Error)
        {
            ModuleName = "DiagDevice";
            MainModuleNumber = 6;
            SubModuleNumber = 160;
            // Code 158 starts three consecutive single-parameter classes (158, 159, 160) with
            // identical bodies apart from MessageCode.
            MessageCode = 158;
            DialogFormat = DialogFormat.Default;

            AddParameter (param1);               
        }
    }

    /// <summary>
    /// Message class IDS_REJECTED_CONTROLPRIMITIVES
    /// </summary>
     public class IDS_REJECTED_CONTROLPRIMITIVES : BaseMessage
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public IDS_REJECTED_CONTROLPRIMITIVES (object param1)         : base (Severity.Error)
        {
            ModuleName = "DiagDevice";
            MainModuleNumber = 6;
            SubModuleNumber = 160;
            // Code 159, the middle one of those three.
            MessageCode = 159;
            DialogFormat = DialogFormat.Default;

            AddParameter (param1);               
        }
    }

    /// <summary>
    /// Message class IDS_REJECTED_JOBS
    /// </summary>
     public class IDS_REJECTED_JOBS : BaseMessage
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public IDS_REJECTED_JOBS (object param1)         : base (Severity.Error)
        {
            ModuleName = "DiagDevice";
            MainModuleNumber = 6;
            SubModuleNumber = 160;
            // MessageCode 160 equals SubModuleNumber 160 only numerically; the two are set through
            // separate properties, so changing one leaves the other as it is.
            MessageCode = 160;
            DialogFormat = DialogFormat.Default;

            AddParameter (param1);               
        }
    }

    /// <summary>
    /// Message class IDS_DSYSTEM_RESULT_HAS_ERROR_CYCLIC_FAULTREAD
    /// </summary>
     public class IDS_DSYSTEM_RESULT_HAS_ERROR_CYCLIC_FAULTREAD : BaseMessage
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public IDS_DSYSTEM_RESULT_HAS_ERROR_CYCLIC_FAULTREAD (object param1, object param2)         : base (Severity.Error)
        {
            ModuleName = "DiagDevice";
            MainModuleNumber = 6;
            SubModuleNumber = 160;
            // Code 161, the cyclic counterpart that shares its constructor shape with the class at
            // 139.
            MessageCode = 161;
            DialogFormat = DialogFormat.Default;

            // The two values arrive in the caller's order, just as in the class at 139.
            AddParameter (param1);               
           AddParameter (param2);               
        }
    }

    /// <summary>
    /// Message class IDS_CREATE_SERVICE_FOR_DTC_HANDLING_FAILED_CYCLIC
    /// </summary>
     public class IDS_CREATE_SERVICE_FOR_DTC_HANDLING_FAILED_CYCLIC : BaseMessage
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public IDS_CREATE_SERVICE_FOR_DTC_HANDLING_FAILED_CYCLIC (object param1, object param2)         : base (Severity.Error)
        {
            ModuleName = "DiagDevice";
            MainModuleNumber = 6;
            SubModuleNumber = 160;
            // Code 162 pairs with the class at 135 in the same way that 161 pairs with 139: same
            // two-object signature, different code.
            MessageCode = 162;
            DialogFormat = DialogFormat.Default;

            AddParameter (param1);               
           AddParameter (param2);               
        }
    }

    /// <summary>
    /// Message class IDS_DSYSTEM_LICENSE_INVALID
    /// </summary>
     public class IDS_DSYSTEM_LICENSE_INVALID : BaseMessage
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public IDS_DSYSTEM_LICENSE_INVALID ()         : base (Severity.Error)
        {
            // No parameters. Code 163, set below, is the highest in the unbroken run that began at
            // 139.
            ModuleName = "DiagDevice";
            MainModuleNumber = 6;
            SubModuleNumber = 160;
            MessageCode = 163;
            DialogFormat = DialogFormat.Default;

        }
    }

    /// <summary>
    /// Message class IDS_EMPTY_STRING
    /// </summary>
     public class IDS_EMPTY_STRING : BaseMessage
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public IDS_EMPTY_STRING (string param1)         : base (Severity.Error)
        {
            ModuleName = "DiagDevice";
            MainModuleNumber = 6;
            SubModuleNumber = 160;
            // Code 201 is the first code after a jump from 163. This constructor takes a string,
            // not an object.
            MessageCode = 201;
            DialogFormat = DialogFormat.Default;

            // Because param1 is typed string, the compiler accepts only a string or null here. A
            // null string is not checked and still reaches AddParameter.
            AddParameter (param1);               
        }
    }

    /// <summary>
    /// Message class IDS_STRING108
    /// </summary>
     public class IDS_STRING108 : BaseMessage
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public IDS_STRING108 (string param1)         : base (Severity.Error)
        {
            ModuleName = "DiagDevice";
            MainModuleNumber = 6;
            SubModuleNumber = 160;
            // Code 208, with a string parameter like the class at 201.
            MessageCode = 208;
            DialogFormat = DialogFormat.Default;

            // The string argument is passed on unchanged.
            AddParameter (param1);               
        }
    }

    /// <summary>
    /// Message class IDS_ERROR_NO_VIS_SELECTED
    /// </summary>
     public class IDS_ERROR_NO_VIS_SELECTED : BaseMessage
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public IDS_ERROR_NO_VIS_SELECTED ()         : base (Severity.Error)
        {
            ModuleName = "DiagDevice";
            MainModuleNumber = 6;
            SubModuleNumber = 160;
            // Code 209, no parameters.
            MessageCode = 209;
            DialogFormat = DialogFormat.Default;

        }
    }

    /// <summary>
    /// Message class IDS_ERROR_COMPONENT_NOT_RETRIEVEABBLE
    /// </summary>
     public class IDS_ERROR_COMPONENT_NOT_RETRIEVEABBLE : BaseMessage
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public IDS_ERROR_COMPONENT_NOT_RETRIEVEABBLE ()         : base (Severity.Error)
        {
            ModuleName = "DiagDevice";
            MainModuleNumber = 6;
            SubModuleNumber = 160;
            // Code 212, no parameters; 210 and 211 are not set by any class in this file.
            MessageCode = 212;
            DialogFormat = DialogFormat.Default;

        }
    }

    /// <summary>
    /// Message class IDS_ERROR_ODX_DATABASE_NAME_INVALID
    /// </summary>
     public class IDS_ERROR_ODX_DATABASE_NAME_INVALID : BaseMessage
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public IDS_ERROR_ODX_DATABASE_NAME_INVALID (string param1)         : base (Severity.Error)
        {
            ModuleName = "DiagDevice";
            MainModuleNumber = 6;
            SubModuleNumber = 160;
            // Code 213, with a string parameter, so callers must supply text or null, not an
            // arbitrary object.
            MessageCode = 213;
            DialogFormat = DialogFormat.Default;

            AddParameter (param1);               
        }
    }

    /// <summary>
    /// Message class IDS_ERROR_NO_COM_PORTS_EXISTS
    /// </summary>
     public class IDS_ERROR_NO_COM_PORTS_EXISTS : BaseMessage
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public IDS_ERROR_NO_COM_PORTS_EXISTS ()         : base (Severity.Error)
        {
            ModuleName = "DiagDevice";
            MainModuleNumber = 6;
            SubModuleNumber = 160;
            // Code 214, no parameters.
            MessageCode = 214;
            DialogFormat = DialogFormat.Default;

        }
    }

    /// <summary>
    /// Message class IDS_WARNING_CLASS_FILE_IMPORT
    /// </summary>
     public class IDS_WARNING_CLASS_FILE_IMPORT : BaseMessage
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public IDS_WARNING_CLASS_FILE_IMPORT ()         : base (Severity.Error)
        {
            ModuleName = "DiagDevice";
            MainModuleNumber = 6;
            SubModuleNumber = 160;
            // Code 215. The name says warning, but the base call still fixes Severity.Error.
            MessageCode = 215;
            DialogFormat = DialogFormat.Default;

        }
    }

    /// <summary>
    /// Message class IDS_ERROR_PROTOCOL_TYPE_OF_LL_NOT_DEFINED
    /// </summary>
     public class IDS_ERROR_PROTOCOL_TYPE_OF_LL_NOT_DEFINED : BaseMessage
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public IDS_ERROR_PROTOCOL_TYPE_OF_LL_NOT_DEFINED (string param1)         : base (Severity.Error)
        {
            ModuleName = "DiagDevice";
            MainModuleNumber = 6;
            SubModuleNumber = 160;
            // Code 216, with a string parameter.
            MessageCode = 216;
            DialogFormat = DialogFormat.Default;

            // The only value this message carries comes through this call.
            AddParameter (param1);               
        }
    }

    /// <summary>
    /// Message class IDS_ERROR_NO_LL_FOR_VEHICLE
    /// </summary>
     public class IDS_ERROR_NO_LL_FOR_VEHICLE : BaseMessage
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public IDS_ERROR_NO_LL_FOR_VEHICLE ()         : base (Severity.Error)
        {
            ModuleName = "DiagDevice";
            MainModuleNumber = 6;
            SubModuleNumber = 160;
            // Code 217, no parameters; the next class uses 219, and no class here sets 218.
            MessageCode = 217;
            DialogFormat = DialogFormat.Default;

        }
    }

    /// <summary>
    /// Message class IDS_ERROR_NO_VI_FOR_ODX
    /// </summary>
     public class IDS_ERROR_NO_VI_FOR_ODX : BaseMessage
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public IDS_ERROR_NO_VI_FOR_ODX ()         : base (Severity.Error)
        {
            ModuleName = "DiagDevice";
            MainModuleNumber = 6;
            SubModuleNumber = 160;
            // Code 219, no parameters.
            MessageCode = 219;
            DialogFormat = DialogFormat.Default;

        }
    }

    /// <summary>
    /// Message class IDS_WARN_VAR_DESCR_WILL_BE_DELETED
    /// </summary>
     public class IDS_WARN_VAR_DESCR_WILL_BE_DELETED : BaseMessage
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public IDS_WARN_VAR_DESCR_WILL_BE_DELETED ()         : base (Severity.Error)
        {
            ModuleName = "DiagDevice";
            MainModuleNumber = 6;
            SubModuleNumber = 160;
            // Code 220 starts a run of three parameterless classes (220 to 222).
            MessageCode = 220;
            DialogFormat = DialogFormat.Default;

        }
    }

    /// <summary>
    /// Message class IDS_WARN_VAR_DESCR_WILL_BE_DELETED_ON_FINISH
    /// </summary>
     public class IDS_WARN_VAR_DESCR_WILL_BE_DELETED_ON_FINISH : BaseMessage
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public IDS_WARN_VAR_DESCR_WILL_BE_DELETED_ON_FINISH ()         : base (Severity.Error)
        {
            ModuleName = "DiagDevice";
            MainModuleNumber = 6;
            SubModuleNumber = 160;
            // Code 221, one above the class before it; the two constructors are otherwise
            // identical.
            MessageCode = 221;
            DialogFormat = DialogFormat.Default;

        }
    }

    /// <summary>
    /// Message class IDS_WARN_PR_AND_FG_WILL_BE_DESELECTED
    /// </summary>
     public class IDS_WARN_PR_AND_FG_WILL_BE_DESELECTED : BaseMessage
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public IDS_WARN_PR_AND_FG_WILL_BE_DESELECTED ()         : base (Severity.Error)
        {
            ModuleName = "DiagDevice";
            MainModuleNumber = 6;
            SubModuleNumber = 160;
            // Code 222, the last of that run.
            MessageCode = 222;
            DialogFormat = DialogFormat.Default;

        }
    }

    /// <summary>
    /// Message class IDS_END_DSYSTEM_ERRORS
    /// </summary>
     public class IDS_END_DSYSTEM_ERRORS : BaseMessage
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public IDS_END_DSYSTEM_ERRORS ()         : base (Severity.Error)
        {
            ModuleName = "DiagDevice";
            MainModuleNumber = 6;
            SubModuleNumber = 160;
            // Code 300 stands alone between 222 and 400, and like the others, this class carries
            // no parameters.
            MessageCode = 300;
            DialogFormat = DialogFormat.Default;

        }
    }

    /// <summary>
    /// Message class IDS_START_PROPERTY_ERRORS
    /// </summary>
     public class IDS_START_PROPERTY_ERRORS : BaseMessage
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public IDS_START_PROPERTY_ERRORS ()         : base (Severity.Error)
        {
            ModuleName = "DiagDevice";
            MainModuleNumber = 6;
            SubModuleNumber = 160;
            // Code 400, followed directly by 401 in the next class.
            MessageCode = 400;
            DialogFormat = DialogFormat.Default;

        }
    }

    /// <summary>
    /// Message class IDS_GET_PROPERTY_OBJECT_FAILED
    /// </summary>
     public class IDS_GET_PROPERTY_OBJECT_FAILED : BaseMessage
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public IDS_GET_PROPERTY_OBJECT_FAILED ()         : base (Severity.Error)
        {
            ModuleName = "DiagDevice";
            MainModuleNumber = 6;
            SubModuleNumber = 160;
            // Code 401, no parameters.
            MessageCode = 401;
            DialogFormat = DialogFormat.Default;

        }
    }

    /// <summary>
    /// Message class IDS_END_PROPERTY_ERRORS
    /// </summary>
     public class IDS_END_PROPERTY_ERRORS : BaseMessage
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public IDS_END_PROPERTY_ERRORS ()         : base (Severity.Error)
        {
            ModuleName = "DiagDevice";
            MainModuleNumber = 6;
            SubModuleNumber = 160;
            // Code 499, the highest code below 500 in this file.
            MessageCode = 499;
            DialogFormat = DialogFormat.Default;

        }
    }

    /// <summary>
    /// Message class IDS_START_VARDESC
    /// </summary>
     public class IDS_START_VARDESC : BaseMessage
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public IDS_START_VARDESC ()         : base (Severity.Error)
        {
            ModuleName = "DiagDevice";
            MainModuleNumber = 6;
            SubModuleNumber = 160;
            // Code 500 begins the final run, which climbs one step per class up to 508.
            MessageCode = 500;
            DialogFormat = DialogFormat.Default;

        }
    }

    /// <summary>
    /// Message class IDS_COULD_NOT_ADD_SCALING
    /// </summary>
     public class IDS_COULD_NOT_ADD_SCALING : BaseMessage
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public IDS_COULD_NOT_ADD_SCALING ()         : base (Severity.Error)
        {
            ModuleName = "DiagDevice";
            MainModuleNumber = 6;
            SubModuleNumber = 160;
            // Code 501, no parameters; every class from 502 onward takes at least one.
            MessageCode = 501;
            DialogFormat = DialogFormat.Default;

        }
    }

    /// <summary>
    /// Message class IDS_ERROR_WHILE_GETTING_VARIABLES
    /// </summary>
     public class IDS_ERROR_WHILE_GETTING_VARIABLES : BaseMessage
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public IDS_ERROR_WHILE_GETTING_VARIABLES (object param1)         : base (Severity.Error)
        {
            ModuleName = "DiagDevice";
            MainModuleNumber = 6;
            SubModuleNumber = 160;
            // Code 502, one object parameter.
            MessageCode = 502;
            DialogFormat = DialogFormat.Default;

            // The single value for this message, added unchanged.
            AddParameter (param1);               
        }
    }

    /// <summary>
    /// Message class IDS_EXCEPTION_WHILE_GETTING_MEASUREMENTS
    /// </summary>
     public class IDS_EXCEPTION_WHILE_GETTING_MEASUREMENTS : BaseMessage
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public IDS_EXCEPTION_WHILE_GETTING_MEASUREMENTS (object param1)         : base (Severity.Error)
        {
            ModuleName = "DiagDevice";
            MainModuleNumber = 6;
            SubModuleNumber = 160;
            // Code 503, same single-parameter shape as 502 and 504.
            MessageCode = 503;
            DialogFormat = DialogFormat.Default;

            AddParameter (param1);               
        }
    }

    /// <summary>
    /// Message class IDS_EXCEPTION_WHILE_GETTING_COMPLEX_DATA_TYPE_INFO
    /// </summary>
     public class IDS_EXCEPTION_WHILE_GETTING_COMPLEX_DATA_TYPE_INFO : BaseMessage
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public IDS_EXCEPTION_WHILE_GETTING_COMPLEX_DATA_TYPE_INFO (object param1)         : base (Severity.Error)
        {
            ModuleName = "DiagDevice";
            MainModuleNumber = 6;
            SubModuleNumber = 160;
            // Code 504.
            MessageCode = 504;
            DialogFormat = DialogFormat.Default;

            AddParameter (param1);               
        }
    }

    /// <summary>
    /// Message class IDS_EXCEPTION_WHILE_GETTING_COMPLEX_DATA_TYPE_INFO_FROM_DBPARAMETERS
    /// </summary>
     public class IDS_EXCEPTION_WHILE_GETTING_COMPLEX_DATA_TYPE_INFO_FROM_DBPARAMETERS : BaseMessage
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public IDS_EXCEPTION_WHILE_GETTING_COMPLEX_DATA_TYPE_INFO_FROM_DBPARAMETERS (object param1)         : base (Severity.Error)
        {
            ModuleName = "DiagDevice";
            MainModuleNumber = 6;
            SubModuleNumber = 160;
            // Code 505; its constructor is identical to 504 apart from this number.
            MessageCode = 505;
            DialogFormat = DialogFormat.Default;

            AddParameter (param1);               
        }
    }

    /// <summary>
    /// Message class IDS_LOG_REQUEST_HAS_MORE_THEN_ONE_KEY
    /// </summary>
     public class IDS_LOG_REQUEST_HAS_MORE_THEN_ONE_KEY : BaseMessage
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public IDS_LOG_REQUEST_HAS_MORE_THEN_ONE_KEY (object param1)         : base (Severity.Error)
        {
            ModuleName = "DiagDevice";
            MainModuleNumber = 6;
            SubModuleNumber = 160;
            // Code 506 pairs with 507 in the next class, with identical single-parameter
            // constructors.
            MessageCode = 506;
            DialogFormat = DialogFormat.Default;

            AddParameter (param1);               
        }
    }

    /// <summary>
    /// Message class IDS_LOG_RESPONSE_HAS_MORE_THEN_ONE_KEY
    /// </summary>
     public class IDS_LOG_RESPONSE_HAS_MORE_THEN_ONE_KEY : BaseMessage
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public IDS_LOG_RESPONSE_HAS_MORE_THEN_ONE_KEY (object param1)         : base (Severity.Error)
        {
            ModuleName = "DiagDevice";
            MainModuleNumber = 6;
            SubModuleNumber = 160;
            // Code 507.
            MessageCode = 507;
            DialogFormat = DialogFormat.Default;

            AddParameter (param1);               
        }
    }

    /// <summary>
    /// Message class IDS_COULD_NOT_CREATE_VARDESC_OBJECT_IN_FUNCTION
    /// </summary>
     public class IDS_COULD_NOT_CREATE_VARDESC_OBJECT_IN_FUNCTION : BaseMessage
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public IDS_COULD_NOT_CREATE_VARDESC_OBJECT_IN_FUNCTION (object param1, object param2)         : base (Severity.Error)
        {
            ModuleName = "DiagDevice";
            MainModuleNumber = 6;
            SubModuleNumber = 160;
            // Code 508 is the highest code in this file, and this is the last two-parameter class.
            MessageCode = 508;
            DialogFormat = DialogFormat.Default;

            // Example: new IDS_COULD_NOT_CREATE_VARDESC_OBJECT_IN_FUNCTION(p, q) leaves
            // MessageCode 508 with p added first and q second.
            AddParameter (param1);               
           AddParameter (param2);               
        }
    }
}
