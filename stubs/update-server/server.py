#!/usr/bin/env python3
# Stands for the vendor's update server (https://updates.example/update/fenmevik/UpdateInfo.txt) that the
# program's update check (src/updater.cs) asks at each start. Serves a folder over HTTPS on loopback only;
# a request for <path>/UpdateInfo.txt gets <folder><path>/UpdateInfo.txt (version, date, time lines).
# The self-made certificate (cert.pem/key.pem here) is made on first start, with a subject of its own (cert-sync drops
# a new certificate whose subject an earlier one had); each start hands it to the user's Mono store with cert-sync,
# so Mono trusts it. Point the program at it with <app folder>/TestEnvironment.txt:
# line 1 "localhost:<port>", line 2 "/update/fenmevik".
# Usage: python3 server.py [port (8443)] [folder (www beside this file)]
import functools, http.server, os, ssl, subprocess, sys

here = os.path.dirname(os.path.abspath(__file__))
port = int(sys.argv[1]) if len(sys.argv) > 1 else 8443
root = sys.argv[2] if len(sys.argv) > 2 else os.path.join(here, "www")
cert, key = os.path.join(here, "cert.pem"), os.path.join(here, "key.pem")
if not os.path.exists(cert):
    subprocess.run(["openssl", "req", "-x509", "-newkey", "rsa:2048", "-nodes", "-days", "3650", "-subj", "/CN=localhost/O=fenmevik " + os.urandom(4).hex(),
                    "-addext", "subjectAltName=DNS:localhost,IP:127.0.0.1", "-keyout", key, "-out", cert], check=True)
subprocess.run(["cert-sync", "--user", cert], check=True, stdout=subprocess.DEVNULL)

ctx = ssl.SSLContext(ssl.PROTOCOL_TLS_SERVER)
ctx.maximum_version = ssl.TLSVersion.TLSv1_2  # Mono 6.8 speaks TLS up to 1.2
ctx.load_cert_chain(cert, key)
server = http.server.ThreadingHTTPServer(("127.0.0.1", port), functools.partial(http.server.SimpleHTTPRequestHandler, directory=root))
server.socket = ctx.wrap_socket(server.socket, server_side=True)
print("serving %s on https://localhost:%d/" % (root, port), flush=True)
server.serve_forever()
