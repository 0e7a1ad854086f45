using System;
using System.IO.Ports;
using System.Threading;

namespace Main
{
    /// <summary>
    /// An iRobot Create driven through its Open Interface on the serial port named by the setting
    /// ROBOT_PORT.
    /// </summary>
    public class robot
    {
        private SerialPort port = new SerialPort(Environment.GetEnvironmentVariable("ROBOT_PORT") ?? "COM3", 57600, Parity.None, 8, StopBits.One);

        public void init()
        {
            if (!port.IsOpen)
            {
                port.Open();
            }
            send(128); // Start
        }

        public void start()
        {
            send(131); // Safe mode
        }

        public void goforward(int seconds)
        {
            drive(200, 32768); // 200 mm/s, straight
            Thread.Sleep(seconds * 1000);
            drive(0, 0);
        }

        private void drive(int velocity, int radius)
        {
            send(137, (byte)(velocity >> 8), (byte)velocity, (byte)(radius >> 8), (byte)radius);
        }

        private void send(params byte[] bytes)
        {
            port.Write(bytes, 0, bytes.Length);
        }
    }
}
