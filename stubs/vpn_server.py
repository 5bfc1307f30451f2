#!/usr/bin/env python3
"""Stand-in for the VPN provider's servers: its account API (user_get_app.php, getnas.php) over HTTP,
and its VPN servers' listeners (PPTP 1723, L2TP 1701, SSTP over TLS 4438), on 127.0.0.1 only.

The API answers from users.json and nas.json beside this file. A VPN listener holds each connection
open until its peer closes it; SIGUSR1 closes every held connection, as a server dropping its lines.
Usage: vpn_server.py [API_PORT]   (8800 unless given)
"""
import hashlib
import hmac
import json
import os
import signal
import socket
import ssl
import subprocess
import sys
import tempfile
import threading
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import parse_qs, urlparse

HOST = "127.0.0.1"
HERE = os.path.dirname(os.path.abspath(__file__))
# The sign key written in src/VpnClient/Com/Api.cs.
SIGN_KEY = b"YOUR_SIGN_KEY"

held = set()
held_lock = threading.Lock()


def log(*parts):
    print(*parts, flush=True)


def load(name):
    with open(os.path.join(HERE, name), encoding="utf-8") as f:
        return json.load(f)


def login(query):
    username = query.get("username", [""])[0]
    password = query.get("password", [""])[0]
    sign = query.get("sign", [""])[0]
    signed = "username={0}&password={1}".format(username, password).encode("utf-8")
    if not hmac.compare_digest(sign, hmac.new(SIGN_KEY, signed, hashlib.md5).hexdigest()):
        return {"code": "2", "message": "签名错误"}
    for user in load("users.json"):
        if user["username"] == username:
            if hashlib.md5(user["password"].encode("utf-8")).hexdigest() != password:
                break
            message = {k: user[k] for k in ("username", "sessions", "expiration", "createdon", "line")}
            return {"code": "0", "message": message}
    return {"code": "1", "message": "用户名或密码错误"}


class Api(BaseHTTPRequestHandler):
    def do_GET(self):
        url = urlparse(self.path)
        if url.path == "/api/user_get_app.php":
            body = login(parse_qs(url.query))
        elif url.path == "/api/getnas.php":
            body = load("nas.json")
        else:
            self.send_error(404)
            return
        data = json.dumps(body, ensure_ascii=False).encode("utf-8")
        self.send_response(200)
        self.send_header("Content-Type", "application/json; charset=utf-8")
        self.send_header("Content-Length", str(len(data)))
        self.end_headers()
        self.wfile.write(data)

    def log_message(self, fmt, *args):
        log("api:", fmt % args)


def hold(name, conn, peer, tls):
    """Holds a VPN connection until the peer closes it or SIGUSR1 drops it."""
    log("{0}: connection from {1}:{2}".format(name, *peer))
    # A duplicate of the socket, still open while TLS wraps the original: SIGUSR1 shuts it down.
    handle = conn.dup()
    with held_lock:
        held.add(handle)
    try:
        if tls:
            conn = tls.wrap_socket(conn, server_side=True)
        while conn.recv(4096):
            pass
    except OSError:
        pass
    finally:
        with held_lock:
            held.discard(handle)
        handle.close()
        conn.close()
        log("{0}: connection from {1}:{2} closed".format(name, *peer))


def listen(name, port, tls=None):
    server = socket.create_server((HOST, port))

    def accept():
        while True:
            conn, peer = server.accept()
            threading.Thread(target=hold, args=(name, conn, peer, tls), daemon=True).start()

    threading.Thread(target=accept, daemon=True).start()


def drop(signum, frame):
    with held_lock:
        conns = list(held)
    log("dropping {0} connection(s)".format(len(conns)))
    for conn in conns:
        try:
            conn.shutdown(socket.SHUT_RDWR)
        except OSError:
            pass


def sstp_context(folder):
    """A TLS context with a self-signed certificate made now by openssl."""
    cert, key = os.path.join(folder, "cert.pem"), os.path.join(folder, "key.pem")
    subprocess.run(["openssl", "req", "-x509", "-newkey", "rsa:2048", "-nodes", "-days", "1",
                    "-subj", "/CN=" + HOST, "-keyout", key, "-out", cert],
                   check=True, stdout=subprocess.DEVNULL, stderr=subprocess.DEVNULL)
    context = ssl.SSLContext(ssl.PROTOCOL_TLS_SERVER)
    context.load_cert_chain(cert, key)
    return context


def main():
    api_port = int(sys.argv[1]) if len(sys.argv) > 1 else 8800
    signal.signal(signal.SIGUSR1, drop)
    with tempfile.TemporaryDirectory() as folder:
        listen("pptp", 1723)
        listen("l2tp", 1701)
        listen("sstp", 4438, sstp_context(folder))
        api = ThreadingHTTPServer((HOST, api_port), Api)
        log("api on http://{0}:{1}/api/, pptp 1723, l2tp 1701, sstp 4438".format(HOST, api_port))
        try:
            api.serve_forever()
        except KeyboardInterrupt:
            pass


if __name__ == "__main__":
    main()
