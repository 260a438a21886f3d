#!/usr/bin/env python3
# Stand-in for the relay's SPA-bus side (reached over TCP): keeps SPA values in a table and answers the
# package's SPA class. Request ">{slave}R{address}:{cs}" is answered "<{slave}D:{value}:{cs}", request
# ">{slave}W{address}:{value}:{cs}" stores the value and is answered "<{slave}A:{cs}"; an unknown address
# or a bad checksum is answered "<{slave}N:{cs}". Messages end with CR; cs is the sum of the characters up
# to the last ':' modulo 256 in two hex digits. The table starts from values.txt (address=value lines).
import argparse
import os
import re
import socketserver
import threading

REQUEST = re.compile(r'^>(\d+)([RW])([^:]+):(?:(.*):)?([0-9A-F]{2})$')
table = {}
lock = threading.Lock()


def checksum(text):
    return '%02X' % (sum(text.encode('ascii', 'replace')) % 256)


def reply(slave, body):
    text = '<' + slave + body + ':'
    return text + checksum(text) + '\r'


def answer(line):
    m = REQUEST.match(line)
    if not m:
        return None
    slave, kind, address, value, cs = m.groups()
    if checksum(line[:-2]) != cs:
        return reply(slave, 'N')
    with lock:
        if kind == 'R':
            if address not in table:
                return reply(slave, 'N')
            return reply(slave, 'D:' + table[address])
        if value is None:
            return reply(slave, 'N')
        table[address] = value
        return reply(slave, 'A')


class Handler(socketserver.StreamRequestHandler):
    def handle(self):
        buffer = b''
        while True:
            data = self.request.recv(1024)
            if not data:
                return
            buffer += data
            while b'\r' in buffer:
                raw, buffer = buffer.split(b'\r', 1)
                response = answer(raw.decode('ascii', 'replace').strip('\n'))
                if response is not None:
                    self.request.sendall(response.encode('ascii'))


class Server(socketserver.ThreadingTCPServer):
    allow_reuse_address = True
    daemon_threads = True


def load(path):
    if os.path.exists(path):
        with open(path) as f:
            for line in f:
                line = line.strip()
                if line and not line.startswith('#') and '=' in line:
                    address, value = line.split('=', 1)
                    table[address.strip()] = value.strip()


if __name__ == '__main__':
    parser = argparse.ArgumentParser(description='SPA-bus responder standing in for the relay')
    parser.add_argument('--host', default='127.0.0.1')
    parser.add_argument('--port', type=int, default=7001)
    parser.add_argument('--values', default=os.path.join(os.path.dirname(os.path.abspath(__file__)), 'values.txt'))
    args = parser.parse_args()
    load(args.values)
    with Server((args.host, args.port), Handler) as server:
        server.serve_forever()
