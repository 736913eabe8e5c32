#!/usr/bin/env python3
"""Stand-in for the program's update server, which cannot be had here.

Answers a request for .../version.txt with the contents of the file it is given.
The program asks http://updates.example/version.txt; Mono's WebClient honours
http_proxy, so start the program with http_proxy=http://127.0.0.1:PORT.

    python3 update_server.py PORT VERSIONFILE
"""
import sys
from http.server import BaseHTTPRequestHandler, HTTPServer


class Handler(BaseHTTPRequestHandler):
    def do_GET(self):
        if not self.path.endswith("/version.txt"):
            self.send_error(404)
            return
        with open(sys.argv[2], "rb") as f:
            body = f.read()
        self.send_response(200)
        self.send_header("Content-Type", "text/plain")
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)


HTTPServer(("127.0.0.1", int(sys.argv[1])), Handler).serve_forever()
