# Stand-in for Google's reCAPTCHA (widget script and siteverify), for the Contact page; 127.0.0.1 only.
import json
import secrets
import sys
import threading
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import parse_qs, urlsplit

SECRET = "YOUR_RECAPTCHA_SECRET_KEY"  # the site's secretKey (Contact.aspx.cs)
issued = set()
lock = threading.Lock()

# The widget: puts the form's g-recaptcha-response field, holding a token issued for this load, into each .g-recaptcha div.
SCRIPT = """(function () {
    function fill() {
        document.querySelectorAll('.g-recaptcha').forEach(function (d) {
            var t = document.createElement('textarea');
            t.name = 'g-recaptcha-response';
            t.style.display = 'none';
            t.value = '%s';
            d.appendChild(t);
        });
    }
    if (document.readyState === 'loading') document.addEventListener('DOMContentLoaded', fill); else fill();
})();
"""


class Handler(BaseHTTPRequestHandler):
    def do_GET(self):
        url = urlsplit(self.path)
        if url.path == "/recaptcha/api.js":
            token = secrets.token_urlsafe(24)
            with lock:
                issued.add(token)
            self.answer("application/javascript", SCRIPT % token)
        elif url.path == "/recaptcha/api/siteverify":
            q = parse_qs(url.query)
            token = q.get("response", [""])[0]
            with lock:
                ok = q.get("secret", [""])[0] == SECRET and token in issued
                issued.discard(token)
            self.answer("application/json", json.dumps({"success": ok}))
        else:
            self.send_error(404)

    def answer(self, kind, text):
        body = text.encode()
        self.send_response(200)
        self.send_header("Content-Type", kind)
        self.send_header("Cache-Control", "no-store")
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)


if __name__ == "__main__":
    ThreadingHTTPServer((sys.argv[1], int(sys.argv[2])), Handler).serve_forever()
