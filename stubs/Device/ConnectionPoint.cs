// Stand-in for a connection point of the diagnostics device (COM event source): keeps the advised sinks of
// one event interface.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices.ComTypes;

namespace torneTec.DiagDevice.Stub
{
    /// <summary>
    /// The sinks advised for one event interface.
    /// </summary>
    internal class ConnectionPoint : IConnectionPoint
    {
        private readonly IConnectionPointContainer container;
        private readonly Guid interfaceId;
        private readonly Dictionary<int, object> sinks = new Dictionary<int, object>();
        private int lastCookie;

        public ConnectionPoint(IConnectionPointContainer container, Guid interfaceId)
        {
            this.container = container;
            this.interfaceId = interfaceId;
        }

        /// <summary>
        /// The advised sinks as the event interface.
        /// </summary>
        public IEnumerable<T> Sinks<T>()
        {
            return this.sinks.Values.OfType<T>().ToList();
        }

        public void GetConnectionInterface(out Guid pIID)
        {
            pIID = this.interfaceId;
        }

        public void GetConnectionPointContainer(out IConnectionPointContainer ppCPC)
        {
            ppCPC = this.container;
        }

        public void Advise(object pUnkSink, out int pdwCookie)
        {
            pdwCookie = ++this.lastCookie;
            this.sinks.Add(pdwCookie, pUnkSink);
        }

        public void Unadvise(int dwCookie)
        {
            this.sinks.Remove(dwCookie);
        }

        /// <summary>
        /// Not called by the plug-in.
        /// </summary>
        public void EnumConnections(out IEnumConnections ppEnum)
        {
            throw new NotImplementedException();
        }
    }
}
