/*
 * Runs GoogleMap against a fresh FakeMaps, checking both the parsed results and the exact request
 * path sent, and checks distance and bearing against known values on the equator.
 */
using System.Globalization;
using System.Threading;
using Main;
using Xunit;

namespace Tests
{
    public class GoogleMapTests : System.IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own listener and
        /// MAPS_API value, and Dispose closes them.
        /// </summary>
        private readonly FakeMaps maps = new FakeMaps();
        private readonly GoogleMap gm = new GoogleMap();

        [Fact]
        public void NavigationGivesTheStepsOfEveryLegAndAsksForAWalkingRouteInInvariantForm()
        {
            // The first route has legs of 2 and 1 steps, giving 3; the single step of the second
            // route must be ignored.
            maps.Reply = "{\"status\":\"OK\",\"routes\":[{\"legs\":[{\"steps\":[{},{}]},{\"steps\":[{}]}]},{\"legs\":[{\"steps\":[{}]}]}]}";
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            // de-DE writes decimals with a comma, so the request path checked below proves the
            // coordinates were formatted invariantly.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                Assert.Equal(3, gm.getNavigation(33.7774084, -84.397509, 33.774655, -84.396407).Count);
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
            Assert.Equal("/directions/json?origin=33.7774084,-84.397509&destination=33.774655,-84.396407&mode=walking", maps.LastRequest);
        }

        [Fact]
        public void AddressGivesLatitudeThenLongitude()
        {
            maps.Reply = "{\"status\":\"OK\",\"results\":[{\"geometry\":{\"location\":{\"lat\":33.7749,\"lng\":-84.3964}}}]}";
            Assert.Equal(new[] { 33.7749, -84.3964 }, gm.convertAddrToGPS("266+Fourth+St.+NW,+Atlanta,+GA"));
            Assert.Equal("/geocode/json?address=266+Fourth+St.+NW,+Atlanta,+GA", maps.LastRequest);
        }

        [Fact]
        public void DistanceIsInMetresAndBearingRunsClockwiseFromNorth()
        {
            // One degree of longitude on the equator is 2π·6371000/360 ≈ 111194.93 m.
            Assert.Equal(111194.93, gm.computeDistance(0, 0, 0, 1), 2);
            Assert.Equal(90, gm.compassBearing(0, 0, 0, 1), 6);
            Assert.Equal(180, gm.compassBearing(1, 0, 0, 0), 6);
            Assert.Equal(270, gm.compassBearing(0, 1, 0, 0), 6);
        }

        public void Dispose()
        {
            maps.Dispose();
        }
    }
}
