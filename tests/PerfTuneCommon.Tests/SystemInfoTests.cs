/*
 * A test checks that the system-info model, once initialized, lists one component for each item
 * the registered client reports, with the same fields in the same order.
 */
using System.Linq;

using IronCity.Core.Client;

using Xtu3ServiceLayer;

using Xunit;

namespace PerfTuneCommon.Tests
{
    public class SystemInfoTests
    {
        private readonly ClientLibrary client = Services.Register();

        [Fact]
        public void Initialize_GivesOneComponentForEachItemTheClientReports()
        {
            var systemInfo = new Xtu3SystemInfoModel();

            Assert.True(systemInfo.Initialize());

            // Joining every field into one string per item lets a single sequence comparison check
            // both order and content.
            Assert.Equal(
                client.GetAvailableSystemInfo().Select(i => $"{i.Id}|{i.InstanceId}|{i.Category}|{i.Name}|{i.Description}|{i.Value}"),
                systemInfo.GetSystemComponents().Select(c => $"{c.Id}|{c.InstanceId}|{c.Category}|{c.Name}|{c.Description}|{c.Value}"));
        }
    }
}
