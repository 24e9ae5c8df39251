// Stand-in for the diagnostics device's runtime logical links: the selected links with their parametrized
// (fault read) services and the env read and fault clear services that go with them.
using System.Collections.Generic;
using System.Linq;
using torneTec.Common.InterfaceDefinitions.Diagnostics;

namespace torneTec.DiagDevice.Stub
{
    /// <summary>
    /// The runtime logical links.
    /// </summary>
    internal class RuntimeLinks : List<RuntimeLink>, IDSLogicalLinks
    {
    }

    /// <summary>
    /// A selected logical link with the parametrized services made from its fault read services.
    /// </summary>
    internal class RuntimeLink : IDSLogicalLink
    {
        public RuntimeLink(DiagDeviceStub device, OdxLink link)
        {
            this.ShortName = link.ShortName;
            ParameterizedServices services = new ParameterizedServices();
            foreach (OdxService service in link.Services.Where(s => s.Kind == OdxServiceKind.FaultRead))
            {
                services.Add(new ParameterizedService(device, link, service, services));
            }
            services.DefaultItem = services.Count > 0 ? services[0].UniqueName : string.Empty;
            this.ParameterizedServices = services;
        }

        public string ShortName { get; private set; }

        public IDSParameterizedServices ParameterizedServices { get; private set; }
    }

    /// <summary>
    /// The parametrized services of a link; the default item is the selected one.
    /// </summary>
    internal class ParameterizedServices : List<ParameterizedService>, IDSParameterizedServices
    {
        public string DefaultItem { get; set; }
    }

    /// <summary>
    /// A service of a link as the device hands it out; its unique name is "link.service".
    /// </summary>
    internal class NamedService
    {
        private readonly DiagDeviceStub device;
        private readonly OdxService service;

        public NamedService(DiagDeviceStub device, OdxLink link, OdxService service)
        {
            this.device = device;
            this.service = service;
            this.UniqueName = link.ShortName + "." + service.ShortName;
        }

        public string ShortName
        {
            get { return this.service.ShortName; }
        }

        public string LongName
        {
            get { return this.service.LongName; }
        }

        public string Description
        {
            get { return this.service.Description; }
        }

        public string DisplayName
        {
            get { return this.device.DisplayNameOf(this.service); }
        }

        public string UniqueName { get; private set; }
    }

    /// <summary>
    /// A parametrized fault read service with the env read and fault clear services of its link, the
    /// first of each kind selected.
    /// </summary>
    internal class ParameterizedService : NamedService, IDSParameterizedService
    {
        private readonly ParameterizedServices owner;

        public ParameterizedService(DiagDeviceStub device, OdxLink link, OdxService service, ParameterizedServices owner)
            : base(device, link, service)
        {
            this.owner = owner;
            this.ParameterizedEnvreads = ParameterizedItem.Create(device, link, OdxServiceKind.EnvRead);
            this.ParameterizedFaultclearSingles = ParameterizedItem.Create(device, link, OdxServiceKind.FaultClearSingle);
            this.ParameterizedFaultclearAlls = ParameterizedItem.Create(device, link, OdxServiceKind.FaultClearAll);
        }

        public string ParameterizedServiceUniqueName
        {
            get { return this.UniqueName; }
        }

        public int Selected
        {
            get { return this.UniqueName == this.owner.DefaultItem ? 1 : 0; }
        }

        public System.Collections.IEnumerable ParameterizedEnvreads { get; private set; }

        public System.Collections.IEnumerable ParameterizedFaultclearSingles { get; private set; }

        public System.Collections.IEnumerable ParameterizedFaultclearAlls { get; private set; }
    }

    /// <summary>
    /// An env read or fault clear service of a parametrized service; one of its collection is selected.
    /// </summary>
    internal class ParameterizedItem : NamedService, IDSParameterizedEnvread, IDSParameterizedFaultclearSingle, IDSParameterizedFaultclearAll
    {
        private readonly List<ParameterizedItem> collection;
        private bool selected;

        private ParameterizedItem(DiagDeviceStub device, OdxLink link, OdxService service, List<ParameterizedItem> collection)
            : base(device, link, service)
        {
            this.collection = collection;
        }

        public int Selected
        {
            get { return this.selected ? 1 : 0; }
        }

        public void Select()
        {
            foreach (ParameterizedItem item in this.collection)
            {
                item.selected = item == this;
            }
        }

        /// <summary>
        /// The services of the kind of the link, the first one selected.
        /// </summary>
        public static List<ParameterizedItem> Create(DiagDeviceStub device, OdxLink link, OdxServiceKind kind)
        {
            List<ParameterizedItem> items = new List<ParameterizedItem>();
            foreach (OdxService service in link.Services.Where(s => s.Kind == kind))
            {
                items.Add(new ParameterizedItem(device, link, service, items));
            }
            if (items.Count > 0)
            {
                items[0].Select();
            }
            return items;
        }
    }
}
