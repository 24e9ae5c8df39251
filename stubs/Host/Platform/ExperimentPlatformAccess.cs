// Stand-in for the host program's experiment platform access service: lists the platforms the
// host registered in its project stage and its experiment stage.
using System.Collections.Generic;
using torneTec.InterfaceDefinitions.PlatformManagement;

namespace torneTec.PlatformObjects
{
    /// <summary>
    /// The platforms the host registered, per stage.
    /// </summary>
    public class ExperimentPlatformAccess : IExperimentPlatformAccess
    {
        private readonly Dictionary<ExperimentPlatformAccessScope, List<IPlatformObject>> platforms = new Dictionary<ExperimentPlatformAccessScope, List<IPlatformObject>>();

        /// <summary>
        /// Registers a platform in a stage.
        /// </summary>
        public void AddPlatform(ExperimentPlatformAccessScope scope, IPlatformObject platform)
        {
            lock (this.platforms)
            {
                List<IPlatformObject> list;
                if (!this.platforms.TryGetValue(scope, out list))
                {
                    list = new List<IPlatformObject>();
                    this.platforms.Add(scope, list);
                }
                list.Add(platform);
            }
        }

        /// <summary>
        /// Returns a copy of the platforms registered in the stage.
        /// </summary>
        public IEnumerable<IPlatformObject> GetPlatforms(ExperimentPlatformAccessScope scope)
        {
            lock (this.platforms)
            {
                List<IPlatformObject> list;
                if (this.platforms.TryGetValue(scope, out list))
                {
                    return list.ToArray();
                }
                return new IPlatformObject[0];
            }
        }
    }
}
