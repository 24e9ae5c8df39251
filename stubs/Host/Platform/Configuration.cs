// Stand-in for the host program's configuration library: the settings services and the
// attribute by which a platform class states whether the host may configure it.
using System;
using System.Runtime.InteropServices;

namespace torneTec.Common.Configuration
{
    /// <summary>
    /// Host service reading the user's settings.
    /// </summary>
    [Guid("b89b6410-1ee6-4bda-bcec-77c5bd8647c4")]
    public interface IReadSettings
    {
        int ReadInt32(string section, string name, int defaultValue);
    }

    /// <summary>
    /// Host service writing the user's settings.
    /// </summary>
    [Guid("d21552b5-02c8-4a11-945e-a92c7ce002d2")]
    public interface IWriteSettings
    {
        void WriteInt32(string section, string name, int value);
    }

    /// <summary>
    /// States whether the host's generic configuration applies to a platform class.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ConfigureAttribute : Attribute
    {
        public ConfigureAttribute(bool configurable)
        {
            this.Configurable = configurable;
        }

        /// <summary>
        /// Gets whether the platform is configured by the host.
        /// </summary>
        public bool Configurable { get; private set; }
    }
}
