#!/usr/bin/env python3
# Stand-in for the download servers that the setup program names (www.kornblum-web.example and
# the maker's download page), which can't be reached from here. The program reaches it as its
# HTTP proxy (http_proxy): a GET for http://HOST/PATH is answered with the file web/HOST/PATH
# beside this script, and 404 where there is none. Prints its port, then serves until ended.
import http.server, os, urllib.parse

WEB = os.path.join(os.path.dirname(os.path.abspath(__file__)), "web")


class Handler(http.server.BaseHTTPRequestHandler):
    def do_GET(self):
        url = urllib.parse.urlsplit(self.path)
        path = os.path.join(WEB, url.netloc, url.path.lstrip("/"))
        if not os.path.isfile(path):
            self.send_error(404)
            return
        with open(path, "rb") as f:
            data = f.read()
        self.send_response(200)
        self.send_header("Content-Type", "application/octet-stream")
        self.send_header("Content-Length", str(len(data)))
        self.end_headers()
        self.wfile.write(data)


server = http.server.ThreadingHTTPServer(("127.0.0.1", 0), Handler)
print(server.server_address[1], flush=True)
server.serve_forever()
