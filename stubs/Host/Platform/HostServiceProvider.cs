// Stand-in for the host program's service container, handed to a platform when the host creates it.
using System;
using System.Collections.Generic;

namespace torneTec.PlatformObjects
{
    /// <summary>
    /// Holds the host's services by interface GUID.
    /// </summary>
    public class HostServiceProvider
    {
        private readonly Dictionary<Guid, object> services = new Dictionary<Guid, object>();

        /// <summary>
        /// Registers a service under an interface GUID (e.g. typeof(IReadSettings).GUID).
        /// </summary>
        public void AddService(Guid serviceGuid, object service)
        {
            lock (this.services)
            {
                this.services[serviceGuid] = service;
            }
        }

        /// <summary>
        /// Returns the service registered under the GUID, or null.
        /// </summary>
        public object GetService(Guid serviceGuid)
        {
            lock (this.services)
            {
                object service;
                this.services.TryGetValue(serviceGuid, out service);
                return service;
            }
        }
    }
}
