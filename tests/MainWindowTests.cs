/*
 * Drives the application's main form end to end against a fake robot serial port and a fake maps
 * service, shared by all these tests as one xUnit class fixture. The fixture points ROBOT_PORT at
 * the fake device before the form is built and records the first two bytes the robot sends. Tests
 * press buttons by control name, capture console output around the click, and read request paths
 * and bytes back from the fakes. Because the fixture is shared, each Robot.Next call takes bytes
 * in the order they were sent after any earlier reads.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.IO.Pipes;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace Tests
{
    /// <summary>
    /// One main window, shown as Program shows it, with the robot stand-in on ROBOT_PORT; it serves
    /// the one pipe "testpipe".
    /// </summary>
    public class MainWindow : IDisposable
    {
        public readonly SerialDevice Robot = new SerialDevice();
        public readonly FakeMaps Maps = new FakeMaps();
        public readonly global::Main.Main Window;
        public readonly int[] StartUp;

        public MainWindow()
        {
            // The robot class reads ROBOT_PORT when it is constructed, so this must be set before
            // the window is created.
            Environment.SetEnvironmentVariable("ROBOT_PORT", Robot.Port);
            Window = new global::Main.Main();
            Window.Show();
            // Expected values are 128 (Start) and 131 (Safe mode); any byte missing after 5
            // seconds reads as -1.
            StartUp = Robot.Next(2);
        }

        /// <summary>
        /// Finds the control by its Name; this throws if the control is missing or is not a Button.
        /// </summary>
        public void Click(string button)
        {
            ((Button)Window.Controls[button]).PerformClick();
        }

        public void Dispose()
        {
            Window.Dispose();
            Robot.Dispose();
            Maps.Dispose();
        }
    }

    public class MainWindowTests : IClassFixture<MainWindow>
    {
        private readonly MainWindow main;

        public MainWindowTests(MainWindow main)
        {
            this.main = main;
        }

        [Fact]
        public void StartUpPutsTheRobotInSafeMode()
        {
            Assert.Equal(new[] { 128, 131 }, main.StartUp);
        }

        [Fact]
        public void PipeThreadDoesNotKeepTheProcessAliveAfterTheWindowCloses()
        {
            // Reads the private field by reflection; a background thread does not stop the process
            // from exiting.
            FieldInfo thread = typeof(global::Main.Main).GetField("follower_detector_thread", BindingFlags.NonPublic | BindingFlags.Instance);
            Assert.True(((Thread)thread.GetValue(main.Window)).IsBackground);
        }

        /// <summary>Presses Start with the directions service answering reply; gives what it printed.</summary>
        private string Start(string reply)
        {
            main.Maps.Reply = reply;
            StringWriter console = new StringWriter();
            TextWriter stdout = Console.Out;
            // The console is redirected only around the click and restored in finally, even if the
            // click throws.
            Console.SetOut(console);
            try
            {
                main.Click("button_start");
            }
            finally
            {
                Console.SetOut(stdout);
            }
            return console.ToString();
        }

        [Fact]
        public void StartWithoutARouteSaysSoAfterAskingFromTheEntranceToTheSouthEnd()
        {
            Assert.Contains("Cannot Find a path from Google Map", Start("{\"status\":\"ZERO_RESULTS\",\"routes\":[]}"));
            // Same entrance and south-end coordinates as the navigation request in GoogleMapTests.
            Assert.Equal("/directions/json?origin=33.7774084,-84.397509&destination=33.774655,-84.396407&mode=walking", main.Maps.LastRequest);
        }

        [Fact]
        public void StartWithARouteTurnsTowardsEachWaypointOnceTheFollowerIsSeen()
        {
            using (NamedPipeClientStream pipe = new NamedPipeClientStream("testpipe"))
            {
                pipe.Connect(5000);
                pipe.WriteByte(1);
                pipe.Flush();
                // Waits up to 5 seconds for the static detection_result to reflect the byte
                // written to the pipe.
                Assert.True(SpinWait.SpinUntil(() => global::Main.Main.detection_result == 1, 5000));
            }
            // The user first closes the prompt with the box empty, then gives 90 at each waypoint.
            Queue<string> answers = new Queue<string>(new[] { "", "90", "90" });
            // A Forms timer ticks on the UI thread whenever messages are pumped, such as while a
            // dialog is open, so it can fill in and close the "Compass Value" prompt while Start
            // is still running.
            using (System.Windows.Forms.Timer user = new System.Windows.Forms.Timer { Interval = 100 })
            {
                user.Tick += (sender, e) =>
                {
                    Form prompt = Application.OpenForms.Cast<Form>().FirstOrDefault(form => form.Text == "Compass Value");
                    if (prompt != null)
                    {
                        // Answers are taken in order, so the first prompt gets an empty box and
                        // later prompts get "90".
                        prompt.Controls.OfType<TextBox>().Single().Text = answers.Dequeue();
                        prompt.Close();
                    }
                };
                user.Start();
                string console = Start("{\"status\":\"OK\",\"routes\":[{\"legs\":[{\"steps\":[{}]}]}]}");
                // Only lines beginning with "Turn" are compared, trimmed of any trailing '\r'.
                Assert.Equal(new[] { "Turn left:90", "Turn left:5" }, console.Split('\n').Where(line => line.StartsWith("Turn")).Select(line => line.Trim()));
            }
        }

        [Fact]
        public void ForwardDrivesTheRobotStraightForASecond()
        {
            Stopwatch clock = Stopwatch.StartNew();
            main.Click("button_forward");
            // goforward sleeps between its two drive commands, so a one-second drive keeps the
            // click busy for at least 1000 ms.
            Assert.InRange(clock.ElapsedMilliseconds, 1000, 5000);
            // Command 137 sends its values high byte first: velocity 200 becomes 0,200 and the
            // straight radius 32768 becomes 128,0. A second 137 with all zeros then stops the
            // robot.
            Assert.Equal(new[] { 128, 131, 137, 0, 200, 128, 0, 137, 0, 0, 0, 0 }, main.Robot.Next(12));
        }
    }
}
