// Stand-in for the diagnostics device's ODX database reader: reads vehicles, their logical links and the
// links' diagnostic services from .odx files (XML).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using torneTec.PlatformManagement.Automation;

namespace torneTec.DiagDevice.Stub
{
    /// <summary>
    /// Kind of a diagnostic service (attribute KIND of DIAG-SERVICE).
    /// </summary>
    public enum OdxServiceKind
    {
        FaultRead,
        EnvRead,
        FaultClearSingle,
        FaultClearAll
    }

    /// <summary>
    /// An ODX element with SHORT-NAME, LONG-NAME and DESC.
    /// </summary>
    internal class OdxElement
    {
        public OdxElement(XmlElement element)
        {
            this.ShortName = Text(element, "SHORT-NAME");
            this.LongName = Text(element, "LONG-NAME");
            this.Description = Text(element, "DESC");
        }

        public string ShortName { get; private set; }

        public string LongName { get; private set; }

        public string Description { get; private set; }

        /// <summary>
        /// Reads the elements of the given name below the element.
        /// </summary>
        protected static List<T> Children<T>(XmlElement element, string name, Func<XmlElement, T> create)
        {
            return element.GetElementsByTagName(name).Cast<XmlElement>().Select(create).ToList();
        }

        /// <summary>
        /// Parses a required attribute as a member name of the enum.
        /// </summary>
        protected static T Attribute<T>(XmlElement element, string name)
        {
            return (T)Enum.Parse(typeof(T), element.GetAttribute(name));
        }

        private static string Text(XmlElement element, string name)
        {
            XmlElement child = element[name];
            return child != null ? child.InnerText.Trim() : string.Empty;
        }
    }

    /// <summary>
    /// A VEHICLE-INFORMATION.
    /// </summary>
    internal class OdxVehicle : OdxElement
    {
        public OdxVehicle(XmlElement element)
            : base(element)
        {
            this.Links = Children(element, "LOGICAL-LINK", e => new OdxLink(e));
        }

        public List<OdxLink> Links { get; private set; }

        /// <summary>
        /// Reads the vehicles of an .odx file; throws if the file cannot be read.
        /// </summary>
        public static List<OdxVehicle> Read(string path)
        {
            XmlDocument document = new XmlDocument();
            document.Load(path);
            return Children(document.DocumentElement, "VEHICLE-INFORMATION", e => new OdxVehicle(e));
        }
    }

    /// <summary>
    /// A LOGICAL-LINK with the attributes TYPE, PARENT (optional), PROTOCOL and PHYSICAL-CONNECTION.
    /// </summary>
    internal class OdxLink : OdxElement
    {
        public OdxLink(XmlElement element)
            : base(element)
        {
            this.Type = Attribute<ECUDiagnosticsLogicalLinkType>(element, "TYPE");
            this.Parent = element.GetAttribute("PARENT");
            this.Protocol = Attribute<ECUDiagnosticsProtocol>(element, "PROTOCOL");
            this.PhysicalConnection = Attribute<ECUDiagnosticsPhysicalConnection>(element, "PHYSICAL-CONNECTION");
            this.Services = Children(element, "DIAG-SERVICE", e => new OdxService(e));
        }

        public ECUDiagnosticsLogicalLinkType Type { get; private set; }

        public string Parent { get; private set; }

        public ECUDiagnosticsProtocol Protocol { get; private set; }

        public ECUDiagnosticsPhysicalConnection PhysicalConnection { get; private set; }

        public List<OdxService> Services { get; private set; }
    }

    /// <summary>
    /// A DIAG-SERVICE with the attribute KIND.
    /// </summary>
    internal class OdxService : OdxElement
    {
        public OdxService(XmlElement element)
            : base(element)
        {
            this.Kind = Attribute<OdxServiceKind>(element, "KIND");
        }

        public OdxServiceKind Kind { get; private set; }
    }
}
