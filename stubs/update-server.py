#!/usr/bin/env python3
# Stand-in for the maker's update server, which can't be had here. It answers every GET with
# the version held in its data file (default stubs/update-version.txt). The program reaches it
# through the http_proxy setting (Mono's WebRequest honours it), so the code's address stays
# as written:  python3 stubs/update-server.py 8111 &  then start with http_proxy=http://127.0.0.1:8111
import http.server, os, sys

DATA = os.environ.get("UPDATE_VERSION_FILE", os.path.join(os.path.dirname(os.path.abspath(__file__)), "update-version.txt"))

class Handler(http.server.BaseHTTPRequestHandler):
    def do_GET(self):
        with open(DATA, "rb") as f:
            body = f.read().strip()
        self.send_response(200)
        self.send_header("Content-Type", "text/plain")
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)

http.server.HTTPServer(("127.0.0.1", int(sys.argv[1]) if len(sys.argv) > 1 else 8111), Handler).serve_forever()
