#!/usr/bin/env python3
# Stand-in for the bottle server's monthly log page (viewlog2.cgi), which can't be had here.
# Usage: python3 stubs/bottle-server/server.py LOG PORT
# Listens on 127.0.0.1:PORT; point BottleTool at it with http_proxy=http://127.0.0.1:PORT.
# LOG is a text file of one bottle a line, beginning with its date as YYYY/MM/DD.
# GET /viewlog2.cgi?year=Y&month=M (whatever the host) answers in Shift_JIS: "総数: N" for the
# whole log, then for each day of that month with bottles, in date order, "YY/MM/DD" and
# "全チャンネル: n". Any other path: 404.
import collections
import re
import sys
from http.server import BaseHTTPRequestHandler, HTTPServer
from urllib.parse import parse_qs, urlsplit

DATE = re.compile(r"(\d{4})/(\d\d)/(\d\d)")


class Handler(BaseHTTPRequestHandler):
    def do_GET(self):
        url = urlsplit(self.path)
        if url.path != "/viewlog2.cgi":
            self.send_error(404)
            return
        query = parse_qs(url.query)
        year = int(query.get("year", ["0"])[0])
        month = int(query.get("month", ["0"])[0])
        total, days = 0, collections.Counter()
        with open(sys.argv[1], encoding="utf-8") as log:
            for line in log:
                m = DATE.match(line)
                if m:
                    total += 1
                    if int(m.group(1)) == year and int(m.group(2)) == month:
                        days[int(m.group(3))] += 1
        lines = ["総数: %d" % total]
        for day in sorted(days):
            lines.append("%02d/%02d/%02d" % (year % 100, month, day))
            lines.append("全チャンネル: %d" % days[day])
        body = ("\n".join(lines) + "\n").encode("shift_jis")
        self.send_response(200)
        self.send_header("Content-Type", "text/html; charset=Shift_JIS")
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)


HTTPServer(("127.0.0.1", int(sys.argv[2])), Handler).serve_forever()
