/*
 * Drives a robot toward a fixed list of GPS waypoints from a Windows form. Pressing Start fetches
 * a route, then for each row of gps_locations moves a simulated position south, asks the user for
 * a compass reading, waits until the pipe thread has stored 1 in detection_result, and prints a
 * turn and a distance. A background thread serves a named pipe and writes each character it
 * receives into the shared static detection_result. A one-second form timer reloads the embedded
 * map at the current position, and the Forward button sends init, start and goforward to the robot
 * object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using System.IO.Ports;
using System.Timers;
using Newtonsoft.Json;
using System.IO.Pipes;
using System.Threading;
using System.Globalization;
using JsonClasses;

namespace Main
{
    public partial class Main : Form
    {

        // Private variables
        private double start_lat = 0;
        private double start_lon = 0;
        private double destination_lat = 0;
        private double destination_lon = 0;
        private double current_lat = 0;
        private double current_lon = 0;
        private double prevous_lat = 0;
        private double prevous_lon = 0;
        private List<Step> navigation_steps = null;
        public static System.Timers.Timer aTimer;
        /// <summary>
        /// Keys match the combo box texts. A selected text with no key here makes
        /// get_destination_latlon print an error and leave the destination unchanged.
        /// </summary>
        private Dictionary<String, String> addresses = new Dictionary<String, String>
        {
            {"Clough","266+Fourth+St.+NW,+Atlanta,+GA"},
            {"CRC","750 Ferst Dr, Atlanta, GA, 30332"},
            {"CoC","817-839 Atlantic Drive Northwest, Georgia Institute of Technology, Atlanta, GA 30332, USA"},
        };
        /// <summary>
        /// Written only by the pipe thread and read by the Start loop. It holds the character code
        /// of the last character read from the pipe.
        /// </summary>
        public static int detection_result = 0;
        /// <summary>
        /// Index 0 is the latitude and index 1 the longitude of the current waypoint, filled by
        /// get_next_step.
        /// </summary>
        double[] nextStep = new double[2];

        GoogleMap gm = new GoogleMap();
        compassgps compassgps = new compassgps("COM12");
        robot myrobot = new robot();
        public int i = 0;
        /// <summary>
        /// Index of the next gps_locations row to load. Reaching the row count, which is 2 here,
        /// ends the walk.
        /// </summary>
        public int current_step = 0;

        /// <summary>
        /// Each row is {latitude, longitude} of one waypoint, visited in row order.
        /// </summary>
        public double[,] gps_locations = new double[,]{{33.775715,-84.397774},
                                                       {33.775162,-84.396614}};

        /// <summary>
        /// While this is 1 the outer Start loop takes another waypoint, and while it is 0 the inner
        /// compass loop runs. get_next_step sets 0 past the last row, which exits both loops.
        /// </summary>
        public int go_next_step = 1;

        public System.Windows.Forms.Timer webbrowser_timer = new System.Windows.Forms.Timer();

        private Thread follower_detector_thread = new Thread(FollowerDetectionThread);

        public Main()
        {
            InitializeComponent();
            webbrowser_timer.Interval = 1000; // in millsecond
            webbrowser_timer.Tick += new EventHandler(webbrowser_update);

            // A background thread does not keep the process alive after the form closes.
            follower_detector_thread.IsBackground = true;
            follower_detector_thread.Start();

            // The robot is initialized and started during construction, before the form is shown.
            myrobot.init();
            myrobot.start();
        }

        private void button_start_Click(object sender, EventArgs e)
        {

            // Ticks are handled on the UI thread, so the map refreshes only while a message loop
            // runs, such as inside the modal prompt.
            webbrowser_timer.Start();
            
            get_navigation();
            if(navigation_steps.Count == 0){
                Console.WriteLine("Cannot Find a path from Google Map"); 
            }
            else
            { 
                // A fixed start position is used here instead of a GPS reading.
                current_lat = 33.775230; 
                current_lon = -84.397774;
                // The first call loads row 0 and leaves current_step at 1.
                get_next_step();

                // With two rows: pass one uses row 0, then get_next_step loads row 1. Pass two
                // uses row 1, then get_next_step finds current_step equal to 2, sets go_next_step
                // to 0, and the loop ends.
                while (go_next_step == 1)
                {
                    
                    go_next_step = 0;

                    Console.WriteLine("endPoint lat:{0} lon:{1}",nextStep[0],nextStep[1]);
            
                    // The body always runs once, and it repeats only while a coordinate is exactly
                    // zero. Each pass moves the position 0.00005 degrees south.
                    do
                    {
                        current_lat =  current_lat-0.00005;
                    } while (current_lat == 0 || current_lon == 0);
                    Console.WriteLine("current_lat:{0}; current_lon:{1}",current_lat,current_lon);
                    
                    double dist = gm.computeDistance(current_lat,current_lon,nextStep[0], nextStep[1]);
                    
                    Console.WriteLine("Distance to the end:{0}",dist);
                    
                    while (go_next_step == 0)
                    {
                        
                        double bearingAngle = gm.compassBearing(current_lat, current_lon, nextStep[0], nextStep[1]);
                        Console.WriteLine("bearingAngle:{0}",bearingAngle);
                        
                        string input = Prompt.ShowDialog("Compass Value", "Compass Value");
                        // Uses the current culture. Empty or non-numeric text asks again.
                        Double compass_value;
                        if (!Double.TryParse(input, out compass_value)) continue;
                        
                        Console.WriteLine("Compass value:{0}", compass_value);
                        
                        // Spins on the UI thread until the pipe thread stores 1, so the form does
                        // not respond meanwhile. The character '1' reads as 49; only the character
                        // with code 1 ends the wait.
                        while (detection_result != 1)
                        {
                        }
                        
                        // For example, compass 100 and bearing 80.3 print "Turn left:20", since
                        // the ceiling of 19.7 is 20. Compass 80 and bearing 100.5 print "Turn
                        // Right:21".
                        if (compass_value > bearingAngle)
                        {
                            Console.WriteLine("Turn left:{0}",(int)Math.Ceiling(compass_value-bearingAngle));
                        }
                        else
                        {
                            Console.WriteLine("Turn Right:{0}",(int)Math.Ceiling(bearingAngle-compass_value));
                        }
                            
                        do
                        {
                            current_lat = current_lat - 0.00005;
                        } while (current_lat == 0 || current_lon == 0);
                        Console.WriteLine("current_lat:{0}; current_lon:{1}",current_lat,current_lon);

                        Console.WriteLine("end_lat:{0}; end_lon:{1}",nextStep[0],nextStep[1]);
                    
                        dist = gm.computeDistance(current_lat,current_lon,nextStep[0], nextStep[1]);
                    
                        Console.WriteLine("Distance to the end:{0}",dist);
                        
                        // Ends the inner loop after a single successful compass reading.
                        go_next_step = 1;

                        Console.WriteLine("Detection Result: {0}",detection_result);

                    } //end of while to deal with compass

                    // Loads the next waypoint, or sets go_next_step to 0 after the last one.
                    get_next_step();
                }
            }
                       
        }
        
        /// <summary>
        /// Expects the reading to hold latitude at index 0 and longitude at index 1.
        /// </summary>
        private void get_current_latlon()
        {
            double[] latlon = compassgps.get_gps_reading();
            current_lat = latlon[0];
            current_lon = latlon[1];
        }

        private void get_destination_latlon()
        {
            // Needs an item to be selected. With none, SelectedItem is null and the ToString call
            // throws a NullReferenceException.
            String value = combox_address.SelectedItem.ToString();

            String address_string;

            if (addresses.TryGetValue(value, out address_string))
            {
                double[] latlon = gm.convertAddrToGPS(address_string);
                destination_lat = latlon[0];
                destination_lon = latlon[1];
            }else{
                Console.WriteLine("Cannot Convert Address to Lat and Lon");
            }
        }

        /// <summary>
        /// Both ends of the route are fixed coordinates, and the combo box selection is not
        /// consulted.
        /// </summary>
        private void get_navigation()
        {
            // Clough Main Entrance
            start_lat  = 33.7774084;
            start_lon = -84.397509;

            // Destination Location latlon

            // south endof clough
            destination_lat = 33.774655;
            destination_lon = -84.396407;

            navigation_steps = gm.getNavigation(start_lat, start_lon, destination_lat, destination_lon);
        }
        private void get_next_step()
        {
            if (current_step == gps_locations.GetLength(0)) { go_next_step = 0; return; }
            nextStep[0] = gps_locations[current_step,0];
            nextStep[1] = gps_locations[current_step,1];
            // Rows are read before the increment, so the first call takes row 0. A call past the
            // last row ends the walk.
            current_step++;
        }

        private void Main_Load(object sender, EventArgs e)
        {

        }

        private void button_forward_Click(object sender, EventArgs e)
        {
            // The 200 ms pauses space out the robot calls and block the UI thread for 400 ms in
            // all.
            myrobot.init();
            Thread.Sleep(200);
            myrobot.start();
            Thread.Sleep(200);
            myrobot.goforward(1);
        }

        /// <summary>
        /// Each tick reloads the whole page with the position as query parameters.
        /// </summary>
        private void webbrowser_update(object sender, EventArgs e)
        {
            // The doubles are written in the invariant culture. For example, 33.77518 gives
            // "lat=33.77518".
            webBrowser1.Navigate("http://robot-map.example/ece4180?lat="+current_lat.ToString(CultureInfo.InvariantCulture)+"&lon="+current_lon.ToString(CultureInfo.InvariantCulture));
        }

        public static void FollowerDetectionThread()
        {
            using (NamedPipeServerStream serverStream = new NamedPipeServerStream("testpipe", PipeDirection.InOut))
            {
                Console.WriteLine("NamedPipeServerStream object created.");

                // Wait for a client to connect
                Console.WriteLine("Waiting for client connection...");
                // Blocks this thread until one client connects. Only that one client is ever
                // served.
                serverStream.WaitForConnection();

                Console.WriteLine("Client connected.");
                // Never exits. Each pass wraps the stream in a new reader and drains what it can
                // peek.
                while (true)
                {
                    try
                    {
                        // Read client data
                        StreamReader reader = new StreamReader(serverStream);

                        // Read the incoming message
                        while (reader.Peek() >= 0)
                        {
                            // Every character overwrites the previous value, so only the last
                            // character of a burst counts.
                            detection_result = reader.Read();
                        }
                    }
                    // Catch the IOException that is raised if the pipe is broken
                    // or disconnected.
                    catch (IOException e)
                    {
                        // The error is printed and the loop tries to read again.
                        Console.WriteLine("ERROR: {0}", e.Message);
                    }
                }
            }
        }

        /// <summary>
        /// Builds a modal input box with a label, a text box and an OK button that closes it.
        /// </summary>
        public static class Prompt
        {
            public static string ShowDialog(string text, string caption)
            {
                Form prompt = new Form()
                {
                    Width = 500,
                    Height = 150,
                    Text = caption
                };
                Label textLabel = new Label()
                {
                    Left = 50,
                    Top = 20,
                    Text = text
                };
                TextBox textBox = new TextBox()
                {
                    Left = 50,
                    Top = 50,
                    Width = 400
                };
                Button confirmation = new Button()
                {
                    Text = "Ok",
                    Left = 350,
                    Width = 100,
                    Top = 70
                };
                confirmation.Click += (sender, e) =>
                {
                    prompt.Close();
                };
                prompt.Controls.Add(confirmation);
                prompt.Controls.Add(textLabel);
                prompt.Controls.Add(textBox);
                // The text is read before the using block disposes the form. Closing from the
                // title bar also returns whatever the box holds.
                using (prompt)
                {
                    prompt.ShowDialog();
                    return textBox.Text;
                }
            }
        }

    }
}
