using System;
using System.Globalization;
using System.IO.Ports;

namespace Main
{
    /// <summary>
    /// The compass and GPS unit on a serial port, which sends NMEA sentences. The port is opened at
    /// the first reading.
    /// </summary>
    public class compassgps
    {
        private SerialPort port;

        public compassgps(string port_name)
        {
            port = new SerialPort(port_name, 9600, Parity.None, 8, StopBits.One);
        }

        /// <summary>
        /// Returns {latitude, longitude} in decimal degrees from the next $GPGGA sentence, or {0, 0}
        /// while the unit has no fix.
        /// </summary>
        public double[] get_gps_reading()
        {
            if (!port.IsOpen)
            {
                port.Open();
            }
            string[] fields;
            do
            {
                fields = port.ReadLine().Trim().Split(',');
            } while (fields[0] != "$GPGGA");

            // $GPGGA,time,ddmm.mmmm,N|S,dddmm.mmmm,E|W,quality,...
            if (fields[6] == "0" || fields[2] == "" || fields[4] == "")
            {
                return new double[] { 0, 0 };
            }
            return new double[] { degrees(fields[2], 2, fields[3] == "S"), degrees(fields[4], 3, fields[5] == "W") };
        }

        private static double degrees(string value, int degree_digits, bool negative)
        {
            double result = Double.Parse(value.Substring(0, degree_digits), CultureInfo.InvariantCulture)
                + Double.Parse(value.Substring(degree_digits), CultureInfo.InvariantCulture) / 60;
            return negative ? -result : result;
        }
    }
}
