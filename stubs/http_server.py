#!/usr/bin/env python3
"""Stand-in for the HTTP server that receives the measures (server_url), on 127.0.0.1.

Each POST body must be a JSON object; it is appended as one line to --out, together with the
Basic auth login it came with, so a run can read what the program sent. The answer is
{"status":"0"}, after --delay seconds. With --login/--password a post without those
credentials gets 401; with --refuse every post gets 500 and {"error":"refused"}.
"""
import argparse
import base64
import json
import time
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer


def main():
    p = argparse.ArgumentParser(description=__doc__.splitlines()[0])
    p.add_argument("--port", type=int, required=True)
    p.add_argument("--out", required=True, help="file that gets one JSON line a received post")
    p.add_argument("--login")
    p.add_argument("--password", default="")
    p.add_argument("--refuse", action="store_true", help="answer every post with an error")
    p.add_argument("--delay", type=float, default=0, help="seconds to wait before answering")
    args = p.parse_args()

    class Handler(BaseHTTPRequestHandler):
        def answer(self, code, body):
            data = json.dumps(body).encode()
            self.send_response(code)
            self.send_header("Content-Type", "application/json")
            self.send_header("Content-Length", str(len(data)))
            self.end_headers()
            self.wfile.write(data)

        def do_POST(self):
            body = self.rfile.read(int(self.headers.get("Content-Length", 0)))
            auth = self.headers.get("Authorization", "")
            login = base64.b64decode(auth[6:]).decode() if auth.startswith("Basic ") else None
            if args.login and login != f"{args.login}:{args.password}":
                return self.answer(401, {"error": "unauthorized"})
            try:
                measure = json.loads(body)
            except ValueError:
                return self.answer(400, {"error": "no JSON"})
            with open(args.out, "a") as out:
                out.write(json.dumps({"auth": login, "measure": measure}) + "\n")
            time.sleep(args.delay)
            if args.refuse:
                return self.answer(500, {"error": "refused"})
            self.answer(200, {"status": "0"})

    server = ThreadingHTTPServer(("127.0.0.1", args.port), Handler)
    print(f"HTTP server on http://127.0.0.1:{args.port}/", flush=True)
    server.serve_forever()


if __name__ == "__main__":
    main()
