# Stand-in for the wallet site's login API (a separate web application, not in this repository).
# Start as root: python3 stubs/login_api.py [BODY]   (BODY defaults to UPC-200)
import sys
from http.server import BaseHTTPRequestHandler, HTTPServer

body = (sys.argv[1] if len(sys.argv) > 1 else "UPC-200").encode()


class Handler(BaseHTTPRequestHandler):
    def do_GET(self):
        if self.path != "/_system/api/login.php":
            self.send_error(404)
            return
        self.send_response(200)
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)


HTTPServer(("127.0.0.1", 80), Handler).serve_forever()
