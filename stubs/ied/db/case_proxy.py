#!/usr/bin/env python3
# Relay stand-in (stubs/ied): stands in for the relay database's column names. The relay's engine
# keeps the case a column was declared in ("PointListKey"); PostgreSQL folds unquoted names to
# lower case ("pointlistkey"). This forwards the PostgreSQL protocol between the ODBC driver and
# the server and, in each row description, gives a table column back the case db/*.schema.sql
# declares it in. Statements are passed on unchanged, so unquoted names still find the columns.
import argparse
import re
import socket
import socketserver
import struct
import threading

SSL_OR_GSS = (80877103, 80877104)


def declared_names(schema_files):
    names = {}
    for path in schema_files:
        with open(path) as f:
            for table in re.findall(r"CREATE TABLE \w+ \((.*?)\n\);", f.read(), re.S):
                for line in table.splitlines():
                    m = re.match(r"\s+([A-Za-z_]\w*)\s", line)
                    if m and m.group(1).upper() != "PRIMARY":
                        names[m.group(1).lower()] = m.group(1)
    return names


def read_exact(sock, n):
    data = b""
    while len(data) < n:
        chunk = sock.recv(n - len(data))
        if not chunk:
            raise ConnectionError
        data += chunk
    return data


def row_description(body, names):
    count = struct.unpack("!h", body[:2])[0]
    out, pos = [body[:2]], 2
    for _ in range(count):
        end = body.index(b"\0", pos)
        name = body[pos:end].decode()
        fixed = body[end + 1:end + 19]
        table_oid = struct.unpack("!i", fixed[:4])[0]
        if table_oid != 0:
            name = names.get(name, name)
        out.append(name.encode() + b"\0" + fixed)
        pos = end + 19
    return b"".join(out)


class Proxy(socketserver.BaseRequestHandler):
    def handle(self):
        client = self.request
        server = socket.create_connection(("127.0.0.1", self.server.pg_port))
        try:
            while True:
                head = read_exact(client, 8)
                length, code = struct.unpack("!ii", head)
                if code in SSL_OR_GSS:
                    client.sendall(b"N")
                    continue
                server.sendall(head + read_exact(client, length - 8))
                break
            threading.Thread(target=self.pump, args=(client, server), daemon=True).start()
            while True:
                kind = read_exact(server, 1)
                length = struct.unpack("!i", read_exact(server, 4))[0]
                body = read_exact(server, length - 4)
                if kind == b"T":
                    body = row_description(body, self.server.names)
                client.sendall(kind + struct.pack("!i", len(body) + 4) + body)
        except (ConnectionError, OSError):
            pass
        finally:
            server.close()
            client.close()

    @staticmethod
    def pump(client, server):
        try:
            while True:
                data = client.recv(65536)
                if not data:
                    break
                server.sendall(data)
        except OSError:
            pass
        server.close()


class Server(socketserver.ThreadingTCPServer):
    allow_reuse_address = True
    daemon_threads = True


def main():
    parser = argparse.ArgumentParser()
    parser.add_argument("--port", type=int, required=True)
    parser.add_argument("--pg-port", type=int, required=True)
    parser.add_argument("schema", nargs="+")
    args = parser.parse_args()
    server = Server(("127.0.0.1", args.port), Proxy)
    server.pg_port = args.pg_port
    server.names = declared_names(args.schema)
    server.serve_forever()


if __name__ == "__main__":
    main()
