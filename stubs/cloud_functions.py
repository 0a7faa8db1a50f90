#!/usr/bin/env python3
"""A stand-in for the product's cloud functions, which can't be had here.

Serves on 127.0.0.1 at the port given on the command line. POST /api/NAME stores the JSON body
under NAME and answers an AzureResp whose ResponseResult is how many bodies NAME now holds; a
body that is not JSON gets 400. GET /api/NAME answers the JSON list of the bodies stored under
NAME. It checks no licence and serves no other function.
"""
import json
import sys
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer

stored = {}


class CloudFunctions(BaseHTTPRequestHandler):
    def function_name(self):
        path = self.path.split("?", 1)[0]
        if not path.startswith("/api/") or len(path) == len("/api/"):
            self.answer(404, {"ResponseResult": "no such function"})
            return None
        return path[len("/api/"):]

    def answer(self, status, body):
        data = json.dumps(body).encode()
        self.send_response(status)
        self.send_header("Content-Type", "application/json")
        self.send_header("Content-Length", str(len(data)))
        self.end_headers()
        self.wfile.write(data)

    def do_POST(self):
        name = self.function_name()
        if name is None:
            return
        try:
            body = json.loads(self.rfile.read(int(self.headers.get("Content-Length", 0))))
        except ValueError:
            self.answer(400, {"ResponseResult": "body is not JSON"})
            return
        stored.setdefault(name, []).append(body)
        self.answer(200, {"ResponseResult": str(len(stored[name]))})

    def do_GET(self):
        name = self.function_name()
        if name is not None:
            self.answer(200, stored.get(name, []))


if __name__ == "__main__":
    ThreadingHTTPServer(("127.0.0.1", int(sys.argv[1])), CloudFunctions).serve_forever()
