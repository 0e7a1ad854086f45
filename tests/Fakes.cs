/*
 * Provides test doubles for outside endpoints: an HTTP listener on loopback standing in for the
 * maps service, and a Python script on a pseudo-terminal standing in for a serial device. FakeMaps
 * answers every request with its Reply field on a background thread and records the decoded path
 * and query of the latest one. SerialDevice starts the script, waits for its "ready" line, then
 * queues every later stdout line as a received byte value for Next to take. Disposing stops the
 * listener thread or kills the script.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Xunit;

// The tests share the MAPS_API setting, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// The directions service on 127.0.0.1, answering every request with Reply; MAPS_API points at it.
    /// </summary>
    public class FakeMaps : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        /// <summary>
        /// Read on the serving thread at each request, so a test sets it before calling the code
        /// under test.
        /// </summary>
        public string Reply;
        public string LastRequest;

        public FakeMaps()
        {
            // Binding port 0 lets the operating system choose a free port; the port is read and
            // then released so HttpListener can take it.
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            string api = "http://127.0.0.1:" + ((IPEndPoint)free.LocalEndpoint).Port + "/";
            free.Stop();
            listener.Prefixes.Add(api);
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
            Environment.SetEnvironmentVariable("MAPS_API", api);
        }

        private void Serve()
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    // Close in Dispose makes GetContext throw, which ends this loop and the
                    // thread.
                    return;
                }
                // Percent-escapes are decoded so tests can compare the path and query as readable
                // text.
                LastRequest = Uri.UnescapeDataString(context.Request.Url.PathAndQuery);
                byte[] body = Encoding.UTF8.GetBytes(Reply);
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        }

        public void Dispose()
        {
            listener.Close();
        }
    }

    /// <summary>
    /// stubs/serial_device.py on a pseudo-terminal at Port, sending the given lines and collecting
    /// the bytes it receives.
    /// </summary>
    public class SerialDevice : IDisposable
    {
        /// <summary>
        /// A fresh temporary path for each instance, given to the script as the port name and
        /// deleted in Dispose.
        /// </summary>
        public readonly string Port = Path.Combine(Path.GetTempPath(), "serial-" + Guid.NewGuid().ToString("N"));
        private readonly BlockingCollection<int> received = new BlockingCollection<int>();
        private readonly Process process;

        public SerialDevice(params string[] lines)
        {
            // Goes four levels up from the test output folder to reach the stubs folder.
            string script = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../stubs/serial_device.py"));
            ManualResetEvent ready = new ManualResetEvent(false);
            process = new Process
            {
                StartInfo = new ProcessStartInfo("python3", string.Join(" ", new[] { script, Port }.Concat(lines).Select(a => "\"" + a + "\"")))
                {
                    UseShellExecute = false,
                    RedirectStandardOutput = true
                }
            };
            process.OutputDataReceived += (sender, e) =>
            {
                // The first "ready" line signals setup is done; every other non-null line is
                // parsed as one received byte, and null marks the end of output.
                if (e.Data == "ready")
                {
                    ready.Set();
                }
                else if (e.Data != null)
                {
                    received.Add(int.Parse(e.Data));
                }
            };
            process.Start();
            process.BeginOutputReadLine();
            // Fails the test if the script has not reported ready within 10 seconds.
            Assert.True(ready.WaitOne(10000), "serial_device.py did not start");
        }

        /// <summary>The next count bytes the device received, waiting up to 5 seconds for each.</summary>
        public int[] Next(int count)
        {
            // A byte that does not arrive within 5 seconds shows as -1, so an assertion reports a
            // mismatch instead of hanging.
            return Enumerable.Range(0, count).Select(n => received.TryTake(out int b, 5000) ? b : -1).ToArray();
        }

        public void Dispose()
        {
            process.Kill();
            File.Delete(Port);
        }
    }
}
