// Stand-in for the host program's settings service: IReadSettings/IWriteSettings over one small
// XML file in the user's application data folder.
using System;
using System.Globalization;
using System.IO;
using System.Xml;
using torneTec.Common.Configuration;

namespace torneTec.PlatformObjects
{
    /// <summary>
    /// Keeps integer settings by section and name in an XML file:
    /// &lt;Settings&gt;&lt;Section Name=".."&gt;&lt;Value Name=".."&gt;1&lt;/Value&gt;&lt;/Section&gt;&lt;/Settings&gt;.
    /// </summary>
    public class HostSettingsService : IReadSettings, IWriteSettings
    {
        private readonly object fileLock = new object();

        /// <summary>
        /// Uses DefaultFilePath.
        /// </summary>
        public HostSettingsService()
            : this(DefaultFilePath)
        {
        }

        /// <summary>
        /// Uses the given settings file.
        /// </summary>
        public HostSettingsService(string filePath)
        {
            this.FilePath = filePath;
        }

        /// <summary>
        /// Gets %APPDATA%\torneTec\DiagDeviceExtensionHost\settings.xml.
        /// </summary>
        public static string DefaultFilePath
        {
            get
            {
                return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "torneTec", "DiagDeviceExtensionHost", "settings.xml");
            }
        }

        /// <summary>
        /// Gets the settings file.
        /// </summary>
        public string FilePath { get; private set; }

        /// <summary>
        /// Returns the stored value, or defaultValue if there is none.
        /// </summary>
        public int ReadInt32(string section, string name, int defaultValue)
        {
            lock (this.fileLock)
            {
                XmlElement value = this.FindValue(this.Load(), section, name, false);
                int result;
                if (value != null && int.TryParse(value.InnerText, NumberStyles.Integer, CultureInfo.InvariantCulture, out result))
                {
                    return result;
                }
                return defaultValue;
            }
        }

        /// <summary>
        /// Stores the value and writes the file.
        /// </summary>
        public void WriteInt32(string section, string name, int value)
        {
            lock (this.fileLock)
            {
                XmlDocument document = this.Load();
                this.FindValue(document, section, name, true).InnerText = value.ToString(CultureInfo.InvariantCulture);
                Directory.CreateDirectory(Path.GetDirectoryName(this.FilePath));
                document.Save(this.FilePath);
            }
        }

        private XmlDocument Load()
        {
            XmlDocument document = new XmlDocument();
            if (File.Exists(this.FilePath))
            {
                document.Load(this.FilePath);
            }
            else
            {
                document.AppendChild(document.CreateElement("Settings"));
            }
            return document;
        }

        private XmlElement FindValue(XmlDocument document, string section, string name, bool create)
        {
            XmlElement sectionElement = FindChild(document.DocumentElement, "Section", section);
            if (sectionElement == null)
            {
                if (!create)
                {
                    return null;
                }
                sectionElement = document.CreateElement("Section");
                sectionElement.SetAttribute("Name", section);
                document.DocumentElement.AppendChild(sectionElement);
            }

            XmlElement valueElement = FindChild(sectionElement, "Value", name);
            if (valueElement == null && create)
            {
                valueElement = document.CreateElement("Value");
                valueElement.SetAttribute("Name", name);
                sectionElement.AppendChild(valueElement);
            }
            return valueElement;
        }

        private static XmlElement FindChild(XmlElement parent, string elementName, string name)
        {
            foreach (XmlNode node in parent.ChildNodes)
            {
                XmlElement element = node as XmlElement;
                if (element != null && element.Name == elementName && element.GetAttribute("Name") == name)
                {
                    return element;
                }
            }
            return null;
        }
    }
}
