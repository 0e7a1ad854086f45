"""Stand-in for the directions service, not part of the program.

Usage: google_maps.py [PORT]   (default 8765), served on 127.0.0.1; point MAPS_API at
http://127.0.0.1:PORT/maps/api/. GET /maps/api/directions/json?origin=LAT,LNG&destination=LAT,LNG
answers a walking route: one step along the latitude, then one along the longitude, a zero-length
step left out; ZERO_RESULTS when no step remains, INVALID_REQUEST when origin or destination is not
two numbers.
"""
import json
import sys
from http.server import BaseHTTPRequestHandler, HTTPServer
from urllib.parse import parse_qs, urlparse


def point(text):
    lat, lng = (float(part) for part in text.split(","))
    return {"lat": lat, "lng": lng}


def directions(query):
    try:
        origin, destination = point(query["origin"][0]), point(query["destination"][0])
    except (KeyError, ValueError):
        return {"status": "INVALID_REQUEST", "routes": []}
    corner = {"lat": destination["lat"], "lng": origin["lng"]}
    steps = [{"start_location": start, "end_location": end}
             for start, end in ((origin, corner), (corner, destination)) if start != end]
    if not steps:
        return {"status": "ZERO_RESULTS", "routes": []}
    return {"status": "OK", "routes": [{"legs": [{"start_location": origin, "end_location": destination, "steps": steps}]}]}


class Handler(BaseHTTPRequestHandler):
    def do_GET(self):
        url = urlparse(self.path)
        if url.path != "/maps/api/directions/json":
            self.send_error(404)
            return
        body = json.dumps(directions(parse_qs(url.query))).encode()
        self.send_response(200)
        self.send_header("Content-Type", "application/json")
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)


HTTPServer(("127.0.0.1", int(sys.argv[1]) if len(sys.argv) > 1 else 8765), Handler).serve_forever()
