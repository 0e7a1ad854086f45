/*
 * Sends walking-directions and geocoding queries to a maps web service and turns the JSON replies
 * into a list of steps or a {latitude, longitude} pair, and also computes great-circle distance
 * and initial bearing between two points. Both queries go through one generic request helper that
 * reads the base address and optional key from the environment on every call, so a changed
 * MAPS_API takes effect on the next request. Distance uses the haversine formula on a sphere of
 * radius 6371000 m, and bearing is given in degrees clockwise from north.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using GeocodeJsonClasses;
using JsonClasses;
using Newtonsoft.Json;

namespace Main
{
    /// <summary>
    /// Asks the directions and geocoding service; its address is the setting MAPS_API, and MAPS_KEY,
    /// when set, goes along as the key.
    /// </summary>
    public class GoogleMap
    {
        private const double earth_radius = 6371000; // in metres

        /// <summary>
        /// The URL is plain concatenation of base, query and "&amp;key=..." only when MAPS_KEY is
        /// set, so the query must already carry its "?" for the key to attach as a parameter;
        /// network and JSON errors propagate to the caller.
        /// </summary>
        private T request<T>(string query)
        {
            string api = Environment.GetEnvironmentVariable("MAPS_API") ?? "https://maps.googleapis.com/maps/api/";
            string key = Environment.GetEnvironmentVariable("MAPS_KEY");
            using (WebClient client = new WebClient())
            {
                return JsonConvert.DeserializeObject<T>(client.DownloadString(api + query + (key == null ? "" : "&key=" + key)));
            }
        }

        public List<Step> getNavigation(double start_lat, double start_lon, double destination_lat, double destination_lon)
        {
            // InvariantCulture keeps '.' as the decimal point, so under a culture such as de-DE
            // the comma-separated origin and destination pairs stay readable.
            GoogleDirResponse response = request<GoogleDirResponse>(String.Format(CultureInfo.InvariantCulture,
                "directions/json?origin={0},{1}&destination={2},{3}&mode=walking", start_lat, start_lon, destination_lat, destination_lon));
            Route route = response.routes?.FirstOrDefault();
            // Only the first route is used, with the steps of all its legs flattened in order; a
            // null or empty routes array gives an empty list.
            return route == null ? new List<Step>() : route.legs.SelectMany(leg => leg.steps).ToList();
        }

        public double[] convertAddrToGPS(string address)
        {
            // The address is appended unescaped, so the caller passes URL-ready text such as "+"
            // for spaces; results[0] throws when the reply has no results.
            GoogleGeoResponse response = request<GoogleGeoResponse>("geocode/json?address=" + address);
            Location location = response.results[0].geometry.location;
            return new double[] { location.lat, location.lng };
        }

        public double computeDistance(double lat1, double lon1, double lat2, double lon2)
        {
            double dlat = radians(lat2 - lat1);
            double dlon = radians(lon2 - lon1);
            double a = Math.Pow(Math.Sin(dlat / 2), 2)
                + Math.Cos(radians(lat1)) * Math.Cos(radians(lat2)) * Math.Pow(Math.Sin(dlon / 2), 2);
            // Example (0,0) to (0,1): dlat is 0, dlon is 0.0174533, a = sin²(0.0087266) ≈
            // 7.615e-5, and 2·6371000·asin(0.0087266) ≈ 111194.93 m.
            return 2 * earth_radius * Math.Asin(Math.Sqrt(a));
        }

        public double compassBearing(double lat1, double lon1, double lat2, double lon2)
        {
            double dlon = radians(lon2 - lon1);
            double y = Math.Sin(dlon) * Math.Cos(radians(lat2));
            double x = Math.Cos(radians(lat1)) * Math.Sin(radians(lat2))
                - Math.Sin(radians(lat1)) * Math.Cos(radians(lat2)) * Math.Cos(dlon);
            // Atan2 yields -180..180; adding 360 and taking mod 360 maps this into [0, 360). For
            // example, going due west gives y < 0 and x = 0, so -90 becomes 270.
            return (Math.Atan2(y, x) * 180 / Math.PI + 360) % 360;
        }

        private static double radians(double degrees)
        {
            return degrees * Math.PI / 180;
        }
    }
}
