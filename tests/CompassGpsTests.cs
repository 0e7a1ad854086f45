/*
 * Feeds scripted NMEA lines through a fake serial device and checks the decimal-degree conversion
 * for a southern-western fix and the zero result for a sentence without a fix.
 */
using Main;
using Xunit;

namespace Tests
{
    public class CompassGpsTests
    {
        [Fact]
        public void SouthernAndWesternFixGivesNegativeDecimalDegrees()
        {
            // The $GPRMC line comes first, so the reader has to skip sentences that are not GGA.
            using (SerialDevice gps = new SerialDevice("$GPRMC,123519,A,4807.038,N,01131.000,E,022.4,084.4,230394,003.1,W*6A",
                "$GPGGA,123519,3346.5430,S,08423.8460,W,1,08,0.9,545.4,M,46.9,M,,*47"))
            {
                double[] reading = new compassgps(gps.Port).get_gps_reading();
                // 3346.5430 S gives -(33 + 46.5430/60) = -33.7757167, checked to six places.
                Assert.Equal(-33.7757167, reading[0], 6);
                Assert.Equal(-84.3974333, reading[1], 6);
            }
        }

        [Fact]
        public void SentenceWithoutAFixGivesZeros()
        {
            using (SerialDevice gps = new SerialDevice("$GPGGA,123519,,,,,0,00,,,M,,M,,*66"))
            {
                Assert.Equal(new double[] { 0, 0 }, new compassgps(gps.Port).get_gps_reading());
            }
        }
    }
}
