#!/usr/bin/python3
# Relay stand-in (stubs/ied): stands in for the relay's FTP server and its file system.
# Serves a fresh copy of stubs/ied/ftp/ with pyftpdlib (Debian's python3-pyftpdlib):
# - LIST gives one line per file in the relay's form "<size> <timestamp> <name>", as 003
#   FTPSession.GetFileList parses it (size up to the first blank, name after the last one);
# - names are found regardless of case (the package asks for both "IEC61850.zip" and
#   "iec61850.zip", "Tools" and "tools");
# - a folder in ftp/ whose name ends in ".zip" is served as a zip file of its contents; files
#   named .keep only keep empty folders in git and are left out;
# - one user; a refused login is answered at once and the connection closed.
#
# Usage: ftp_server.py --source DIR --serve DIR [--host 127.0.0.1] [--port 2121]
#                      [--user NAME] [--password PWD] [--log FILE]

import argparse
import logging
import os
import shutil
import stat
import time
import zipfile

from pyftpdlib.authorizers import DummyAuthorizer
from pyftpdlib.filesystems import AbstractedFS
from pyftpdlib.handlers import FTPHandler
from pyftpdlib.servers import FTPServer


class RelayFS(AbstractedFS):
    """The relay's file system: case-insensitive names, listing in the relay's form."""

    def ftp2fs(self, ftppath):
        path = self.root
        for part in self.ftpnorm(ftppath).split('/'):
            if not part:
                continue
            found = os.path.join(path, part)
            if not os.path.exists(found) and os.path.isdir(path):
                for name in os.listdir(path):
                    if name.lower() == part.lower():
                        found = os.path.join(path, name)
                        break
            path = found
        return path

    def format_list(self, basedir, listing, ignore_err=True):
        for name in listing:
            try:
                st = os.stat(os.path.join(basedir, name))
            except OSError:
                if ignore_err:
                    continue
                raise
            if stat.S_ISDIR(st.st_mode):
                continue
            stamp = time.strftime('%Y-%m-%d %H:%M:%S', time.gmtime(st.st_mtime))
            yield ('%d %s %s\r\n' % (st.st_size, stamp, name)).encode('utf8')


def copy_tree(source, serve):
    """Fresh copy of the relay's files; folders named *.zip become zip files."""
    if os.path.exists(serve):
        shutil.rmtree(serve)
    shutil.copytree(source, serve, ignore=shutil.ignore_patterns('.keep'))
    for dirpath, dirnames, _ in os.walk(serve, topdown=False):
        for dirname in dirnames:
            if not dirname.lower().endswith('.zip'):
                continue
            folder = os.path.join(dirpath, dirname)
            packed = folder + '.packing'
            with zipfile.ZipFile(packed, 'w', zipfile.ZIP_DEFLATED) as zf:
                for inner_dir, _, files in os.walk(folder):
                    for f in sorted(files):
                        full = os.path.join(inner_dir, f)
                        zf.write(full, os.path.relpath(full, folder))
            shutil.rmtree(folder)
            os.rename(packed, folder)


def main():
    parser = argparse.ArgumentParser()
    parser.add_argument('--source', required=True)
    parser.add_argument('--serve', required=True)
    parser.add_argument('--host', default='127.0.0.1')
    parser.add_argument('--port', type=int, default=2121)
    parser.add_argument('--user', default='Administrator')
    parser.add_argument('--password', default='Administrator')
    parser.add_argument('--log')
    args = parser.parse_args()

    logging.basicConfig(filename=args.log, level=logging.INFO)
    copy_tree(args.source, args.serve)

    authorizer = DummyAuthorizer()
    authorizer.add_user(args.user, args.password, args.serve, perm='elradfmwMT')

    handler = FTPHandler
    handler.authorizer = authorizer
    handler.abstracted_fs = RelayFS
    handler.banner = 'Relay FTP server ready.'
    handler.auth_failed_timeout = 0
    handler.max_login_attempts = 1
    handler.use_gmt_times = True

    server = FTPServer((args.host, args.port), handler)
    server.serve_forever()


if __name__ == '__main__':
    main()
