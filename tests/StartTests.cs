/*
 * Checks that a new host starts with no database files and that loading the database afterwards
 * exposes its file, both vehicles named in the call, and the links of the selected vehicle.
 */
using Xunit;
using torneTec.PlatformManagement.Automation;

namespace DiagDeviceExtension.Tests
{
    public class StartTests
    {
        [Fact]
        public void PlatformReadsBackDatabaseVehiclesAndLinksOfAnAddedOdxFile()
        {
            using (TestHost host = new TestHost())
            {
                Assert.Equal(0, host.Database.DatabaseFiles.Count);
                IPmECUDiagnosticsDatabase db = host.LoadDatabase("Roadster", "Van");

                Assert.Equal("db.odx", db.DatabaseFiles.Item(0).Name);
                Assert.Equal(2, db.VehicleSelection.Vehicles.Count);
                IPmECUDiagnosticsSelectedVehicle selected = db.VehicleSelection.Vehicles.Item("Van").Select();
                Assert.Equal("Van", selected.ShortName);
                IPmECUDiagnosticsLogicalLinks links = selected.LogicalLinkSelection.LogicalLinks;
                Assert.Equal(4, links.Count);
                // Van_Engine is grouped under Van_Group, its parent in the link tree.
                Assert.Equal("Van_Group", links.Item("Van_Engine").Parent.ShortName);
            }
        }
    }
}
