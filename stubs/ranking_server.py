# Stand-in for the game's online ranking server, which can't be had here. Listens on
# 127.0.0.1:PORT (its argument), records each score sent in memory per ver and stage, prints
# what it recorded, and answers with the rank: 1 + the recorded scores of that ver and stage above it.
import sys
from http.server import BaseHTTPRequestHandler, HTTPServer
from urllib.parse import parse_qs, urlsplit

scores = {}


class Handler(BaseHTTPRequestHandler):
    def do_GET(self):
        q = {k: v[0] for k, v in parse_qs(urlsplit(self.path).query).items()}
        entries = scores.setdefault((q["ver"], q["stage"]), [])
        score = int(q["score"])
        rank = 1 + sum(s > score for s in entries)
        entries.append(score)
        print(q["mode"], q["ver"], q["stage"], score, q["clearflag"], q["accesskey"], q["name"], "rank", rank, flush=True)
        body = b"%d\n" % rank
        self.send_response(200)
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)

    def log_message(self, *args):
        pass


HTTPServer(("127.0.0.1", int(sys.argv[1])), Handler).serve_forever()
