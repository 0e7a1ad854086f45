/*
 * Plain data classes mirror a JSON reply shaped as results, an array of objects each holding
 * geometry.location.lat and lng, plus a status string, so a deserializer can fill them by property
 * name. GoogleGeoResponse and RootObject have the same shape and differ only in holding results as
 * an array or as a List.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
// ReSharper disable InconsistentNaming

namespace GeocodeJsonClasses {
    public class GoogleGeoResponse{
        private Result[] _results;
        private string _status;

        public Result[] results {
            get => _results;
            set => _results = value;
        }
        public string status {
            get => _status;
            set => _status = value;
        }
    }
    public class RootObject {
        private List<Result> _results;
        private string _status;

        public List<Result> results {
            get => _results;
            set => _results = value;
        }
        public string status {
            get => _status;
            set => _status = value;
        }
    }
    public class Result {
        private Geometry _geometry;

        public Geometry geometry {
            get => _geometry;
            set => _geometry = value;
        }
    }
    public class Geometry {
        private Location _location;

        public Location location {
            get => _location;
            set => _location = value;
        }
    }
    public class Location {
        /// <summary>
        /// Latitude and longitude are doubles, so if the JSON lacks either key it stays 0 and
        /// cannot be told apart from a real zero coordinate.
        /// </summary>
        private double _lat;
        private double _lng;

        public double lat {
            get => _lat;
            set => _lat = value;
        }
        public double lng {
            get => _lng;
            set => _lng = value;
        }
    }
}
