#!/usr/bin/env python3
"""Plain stand-in for the remote ad-settings server: answers every GET with settings.json beside it.
Usage: settings-server.py PORT (listens on 127.0.0.1; point http_proxy at it)."""
import http.server
import pathlib
import sys

BODY = (pathlib.Path(__file__).parent / "settings.json").read_bytes()


class Handler(http.server.BaseHTTPRequestHandler):
    def do_GET(self):
        self.send_response(200)
        self.send_header("Content-Type", "application/json")
        self.send_header("Content-Length", str(len(BODY)))
        self.end_headers()
        self.wfile.write(BODY)


http.server.ThreadingHTTPServer(("127.0.0.1", int(sys.argv[1])), Handler).serve_forever()
