#!/usr/bin/env python3
"""Stand-in for the LAN unit's (SCU-LAN10) text shell, for the LAN unit setting program.

Not the unit: a plain shell in its line forms (002_RENRATEC/src/LanUnitSetting/clsCmd.cs),
listening on 127.0.0.1 only.  Each command line is echoed, its answer lines follow, then the prompt.
State: address, mask and gateway, remote port, users, filter list (the list in use, and the list
file that `updatefil` loads); versions and MAC are fixed values.  `reboot` answers, closes the
connection and restarts the shell after a second (the state stays).

    python3 stubs/lanunit_shell.py --port 50023 [--filters FILE]   (FILE: stubs/lanunit_filters.txt)
"""
import argparse
import ipaddress
import os
import socket
import threading
import time

PROMPT = "LAN10> "
MAX_USERS = 8


class Unit:
    def __init__(self, filter_file):
        self.lock = threading.Lock()
        self.addr, self.mask, self.gw = "192.168.1.100", "255.255.255.0", "192.168.1.1"
        self.rmtport = 50000
        self.users = {"admin": "admin"}
        self.filters = []
        self.filter_file = filter_file

    def read_filter_file(self):
        try:
            with open(self.filter_file) as f:
                return [ln.strip() for ln in f if ln.strip() and not ln.startswith("#")]
        except OSError:
            return None

    def run(self, line):
        """Answer lines of one command line; (lines, reboot)."""
        words = line.split()
        if not words:
            return [], False
        cmd, args = words[0].lower(), words[1:]
        with self.lock:
            if cmd == "version":
                return ["BOOT 1.0.2 20200421", "KERNEL 1.1.0 20210305", "PSOC1 1.0.5 20200130"], False
            if cmd == "getaddr":
                return ["%s %s gateway %s" % (self.addr, self.mask, self.gw)], False
            if cmd == "getmac":
                return ["02:00:5E:4C:41:4E"], False
            if cmd == "users":
                return sorted(self.users) or ["NO USER"], False
            if cmd == "getrmtport":
                return [str(self.rmtport)], False
            if cmd == "reboot":
                return ["[reboot] restart......"], True
            if cmd == "showfil":
                entries = self.filters if not args else self.read_filter_file()
                if entries is None:
                    return ["NO FILE", "EOF"], False
                return ["%d %s" % (i + 1, e) for i, e in enumerate(entries)] + ["EOF"], False
            return ["%s %s" % (cmd, self.setting(cmd, args))], False

    def setting(self, cmd, args):
        """OK or ERR <reason> of a command that changes the state."""
        if cmd == "adduser":
            if len(args) != 2:
                return "ERR param"
            if args[0] in self.users:
                return "ERR exist"
            if len(self.users) >= MAX_USERS:
                return "ERR full"
            self.users[args[0]] = args[1]
            return "OK"
        if cmd == "upasswd":
            if len(args) != 2:
                return "ERR param"
            for name, pw in self.users.items():
                if pw == args[0]:
                    self.users[name] = args[1]
                    return "OK"
            return "ERR password"
        if cmd == "deluser":
            if len(args) != 1:
                return "ERR param"
            if self.users.pop(args[0], None) is None:
                return "ERR nouser"
            return "OK"
        if cmd == "setaddr":
            if len(args) not in (2, 3):
                return "ERR errmsg"
            try:
                net = ipaddress.IPv4Network("%s/%s" % (args[0], args[1]), strict=False)
                gw = ipaddress.IPv4Address(args[2]) if len(args) == 3 else ipaddress.IPv4Address("0.0.0.0")
            except ValueError:
                return "ERR errmsg"
            if ipaddress.IPv4Address(args[0]) in (net.network_address, net.broadcast_address):
                return "ERR addrnotavail"
            if str(gw) == args[0]:
                return "ERR addrinuse"
            if int(gw) and gw not in net:
                return "ERR addrnotavail"
            self.addr, self.mask, self.gw = args[0], args[1], str(gw)
            return "OK"
        if cmd == "setrmtport":
            if len(args) != 1 or not args[0].isdigit() or not 49990 <= int(args[0]) <= 50009:
                return "ERR range"
            self.rmtport = int(args[0])
            return "OK"
        if cmd == "updatefil":
            entries = self.read_filter_file()
            if entries is None:
                return "ERR nofile"
            try:
                for e in entries:
                    ipaddress.IPv4Network(e, strict=False)
            except ValueError:
                return "ERR format"
            self.filters = entries
            return "OK"
        return "ERR command"


def serve_client(unit, conn):
    """One session; True when the client asked for a reboot."""
    buf = b""
    conn.sendall(PROMPT.encode())
    while True:
        data = conn.recv(4096)
        if not data:
            return False
        buf += data
        while True:
            ends = [i for i in (buf.find(b"\r"), buf.find(b"\n")) if i >= 0]
            if not ends:
                break
            i = min(ends)
            line, buf = buf[:i].decode("ascii", "replace"), buf[i + 1:]
            if not line.strip():
                continue  # the LF of a CR LF, or an empty line
            answer, reboot = unit.run(line)
            conn.sendall("".join(s + "\r\n" for s in [line] + answer).encode() + PROMPT.encode())
            if reboot:
                return True


def main():
    ap = argparse.ArgumentParser(description="LAN unit text shell stand-in (127.0.0.1 only)")
    ap.add_argument("--port", type=int, default=50023)
    ap.add_argument("--filters", default=os.path.join(os.path.dirname(os.path.abspath(__file__)), "lanunit_filters.txt"),
                    help="the filter list file that updatefil loads (one IPv4 address or address/bits a line)")
    opt = ap.parse_args()
    unit = Unit(opt.filters)
    while True:
        srv = socket.socket(socket.AF_INET, socket.SOCK_STREAM)
        srv.setsockopt(socket.SOL_SOCKET, socket.SO_REUSEADDR, 1)
        srv.bind(("127.0.0.1", opt.port))
        srv.listen(4)
        srv.settimeout(0.2)
        print("LAN unit shell on 127.0.0.1:%d" % opt.port, flush=True)
        rebooting = threading.Event()
        clients = []

        def client(conn):
            with conn:
                try:
                    if serve_client(unit, conn):
                        rebooting.set()
                except OSError:
                    pass

        while not rebooting.is_set():
            try:
                conn, _ = srv.accept()
            except socket.timeout:
                continue
            conn.settimeout(None)
            clients.append(conn)
            threading.Thread(target=client, args=(conn,), daemon=True).start()
        srv.close()
        for c in clients:
            try:
                c.shutdown(socket.SHUT_RDWR)
            except OSError:
                pass
        time.sleep(1)


if __name__ == "__main__":
    main()
