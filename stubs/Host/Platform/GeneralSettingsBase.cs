// Stand-in for the host program's GeneralSettingsBase: the general settings (reconnect, online
// calibration, status display) the host keeps for each platform.
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using torneTec.PlatformManagement.Automation;

namespace torneTec.PlatformObjects
{
    /// <summary>
    /// General settings of a platform, kept in memory per platform: every settings object of the
    /// same platform sees the same values.
    /// </summary>
    public class GeneralSettingsBase : INotifyPropertyChanged
    {
        private static readonly ConditionalWeakTable<DeviceExtensionBase, Values> PlatformValues = new ConditionalWeakTable<DeviceExtensionBase, Values>();

        private readonly Values values;

        public GeneralSettingsBase(DeviceExtensionBase platform)
        {
            this.values = PlatformValues.GetValue(platform, p => new Values());
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public virtual AutomaticReconnectBehavior AutomaticReconnectBehavior
        {
            get
            {
                return this.values.AutomaticReconnectBehavior;
            }
            set
            {
                this.values.AutomaticReconnectBehavior = value;
            }
        }

        public virtual OnlineCalibrationBehavior StartOnlineCalibrationBehavior
        {
            get
            {
                return this.values.StartOnlineCalibrationBehavior;
            }
            set
            {
                this.values.StartOnlineCalibrationBehavior = value;
            }
        }

        public virtual OnlineCalibrationBehavior ResumeOnlineCalibrationBehavior
        {
            get
            {
                return this.values.ResumeOnlineCalibrationBehavior;
            }
            set
            {
                this.values.ResumeOnlineCalibrationBehavior = value;
            }
        }

        public virtual bool DisplayStatusInformation
        {
            get
            {
                return this.values.DisplayStatusInformation;
            }
            set
            {
                this.values.DisplayStatusInformation = value;
            }
        }

        /// <summary>
        /// Tells the property grid that the property (and what depends on it) changed.
        /// </summary>
        public void UpdateGridProperty(string propertyName)
        {
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Whether the grid offers the enum value for the property: the online calibration
        /// behaviors the platform supports, any defined value otherwise.
        /// </summary>
        public bool IsValidEnumValue(string propertyName, Type enumType, object enumValue)
        {
            if (propertyName == "StartOnlineCalibrationBehavior")
            {
                return this.SupportsStartOnlineCalibrationBehavior((OnlineCalibrationBehavior)enumValue);
            }
            if (propertyName == "ResumeOnlineCalibrationBehavior")
            {
                return this.SupportsResumeOnlineCalibrationBehavior((OnlineCalibrationBehavior)enumValue);
            }
            return Enum.IsDefined(enumType, enumValue);
        }

        public bool SupportsStartOnlineCalibrationBehavior(OnlineCalibrationBehavior behavior)
        {
            return Enum.IsDefined(typeof(OnlineCalibrationBehavior), behavior);
        }

        public bool SupportsResumeOnlineCalibrationBehavior(OnlineCalibrationBehavior behavior)
        {
            return Enum.IsDefined(typeof(OnlineCalibrationBehavior), behavior);
        }

        /// <summary>
        /// The values of one platform.
        /// </summary>
        private sealed class Values
        {
            public AutomaticReconnectBehavior AutomaticReconnectBehavior;

            public OnlineCalibrationBehavior StartOnlineCalibrationBehavior;

            public OnlineCalibrationBehavior ResumeOnlineCalibrationBehavior;

            public bool DisplayStatusInformation;
        }
    }
}
