#!/usr/bin/env python3
"""Stand-in for the parcel scale (weight, three sonar sizes, barcode), for runs without the device.

Wi-Fi mode: a TCP server on 127.0.0.1 (--tcp PORT). Serial mode: a pseudo-terminal linked to a
name that SerialPort.GetPortNames() lists (--pty /dev/ttyUSB9); Mono opens it with the ioctl shim
stubs/ptyshim.c preloaded. The scale answers the measure command (byte 0x1b, or "get" for
protocol 3) with one line built from the arguments in the order of the protocol version:
    version 0:     AUT:length;width;height;volume;weight;[barcode;]
    version 1..3:  AUT:length;width;height;weight;volume;[barcode;]   (barcode always from 2)
It pushes that line by itself every --push seconds (auto mode), takes the "OK\\n" acknowledgement
of protocols 2 and 3, and answers the calibration commands (SETTINGS, WEIGHT, WEIGHT SET W:x,
SONARS, SONARS SET k1:a;k2:b;k3:c, CANCEL, MAIN) with "OK" or "ERROR". With --delay S a measure
reply comes in two pieces, the rest S seconds after the first (a slow line, a scale still measuring).
Every line it gets and sends is printed on stdout ("got ..." / "sent ..."), so a run can read what
the program sent.
"""
import argparse
import os
import pty
import select
import socket
import sys
import threading
import time
import tty

lock = threading.Lock()


def log(text):
    with lock:
        print(text, flush=True)


def measure_line(a):
    fields = [a.length, a.width, a.height] + ([a.volume, a.weight] if a.version == 0 else [a.weight, a.volume])
    if a.version >= 2 or a.barcode:
        fields.append(a.barcode)
    return "AUT:" + ";".join(fields) + ";\n"


class Scale:
    """Commands in, replies out; the calibration menu is a small state machine."""

    def __init__(self, args):
        self.args = args
        self.state = "main"
        self.pending = ""

    def feed(self, data):
        replies = []
        for ch in data.decode("ascii", "replace"):
            if ch == "\x1b":
                log("got 1b")
                replies.append(measure_line(self.args))
                continue
            self.pending += ch
            if self.pending.endswith("get") and self.args.version == 3:
                log("got get")
                self.pending = ""
                replies.append(measure_line(self.args))
            elif ch == "\n":
                line, self.pending = self.pending.strip(), ""
                if line:
                    log("got " + line)
                    if line != "OK":
                        replies.append(self.calibrate(line.rstrip(";")) + "\n")
        for reply in replies:
            log("sent " + reply.strip())
        return "".join(replies)

    def deliver(self, reply, write):
        """Writes a reply, a measure line in two pieces when --delay is given."""
        if self.args.delay and reply.startswith("AUT:"):
            half = len(reply) // 2
            write(reply[:half].encode("ascii"))
            time.sleep(self.args.delay)
            reply = reply[half:]
        write(reply.encode("ascii"))

    def calibrate(self, command):
        allowed = {"SETTINGS": ("main", "settings"), "WEIGHT": ("settings", "weight"),
                   "SONARS": ("settings", "sonars"), "WEIGHT SET": ("weight", "settings"),
                   "SONARS SET": ("sonars", "settings")}
        if command in ("CANCEL", "MAIN"):
            self.state = "main"
            return "OK"
        for name in ("WEIGHT SET", "SONARS SET", "SETTINGS", "WEIGHT", "SONARS"):
            if command == name or command.startswith(name + " "):
                before, after = allowed[name]
                if self.state != before:
                    return "ERROR"
                self.state = after
                return "OK"
        return "ERROR"


def serve_tcp(args):
    server = socket.socket(socket.AF_INET, socket.SOCK_STREAM)
    server.setsockopt(socket.SOL_SOCKET, socket.SO_REUSEADDR, 1)
    server.bind(("127.0.0.1", args.tcp))
    server.listen(8)
    clients = []
    log(f"scale on 127.0.0.1:{args.tcp}, protocol {args.version}")

    def handle(conn):
        scale = Scale(args)
        with conn:
            while True:
                try:
                    data = conn.recv(1024)
                except OSError:
                    data = b""
                if not data:
                    break
                reply = scale.feed(data)
                if reply:
                    scale.deliver(reply, conn.sendall)
        with lock:
            clients.remove(conn)

    def push():
        while True:
            time.sleep(args.push)
            with lock:
                targets = list(clients)
            for conn in targets:
                try:
                    conn.sendall(measure_line(args).encode("ascii"))
                    log("sent " + measure_line(args).strip())
                except OSError:
                    pass

    if args.push:
        threading.Thread(target=push, daemon=True).start()
    while True:
        conn, _ = server.accept()
        with lock:
            clients.append(conn)
        threading.Thread(target=handle, args=(conn,), daemon=True).start()


def serve_pty(args):
    master, slave = pty.openpty()
    tty.setraw(slave)
    if os.path.lexists(args.pty):
        os.remove(args.pty)
    os.symlink(os.ttyname(slave), args.pty)
    log(f"scale on {args.pty} -> {os.ttyname(slave)}, protocol {args.version}")
    scale = Scale(args)
    last_push = time.time()
    try:
        while True:
            # the slave stays open here, so reads on the master never fail while the program has
            # the port closed
            ready, _, _ = select.select([master], [], [], 0.2)
            if ready:
                reply = scale.feed(os.read(master, 1024))
                if reply:
                    scale.deliver(reply, lambda b: os.write(master, b))
            if args.push and time.time() - last_push >= args.push:
                last_push = time.time()
                os.write(master, measure_line(args).encode("ascii"))
                log("sent " + measure_line(args).strip())
    finally:
        os.remove(args.pty)


def main():
    p = argparse.ArgumentParser(description=__doc__.splitlines()[0])
    p.add_argument("--tcp", type=int, help="Wi-Fi mode: TCP port on 127.0.0.1")
    p.add_argument("--pty", help="serial mode: name to link the pseudo-terminal to, e.g. /dev/ttyUSB9")
    p.add_argument("--version", type=int, default=0, choices=range(4), help="protocol version (com_version)")
    p.add_argument("--length", default="120")
    p.add_argument("--width", default="80")
    p.add_argument("--height", default="60")
    p.add_argument("--weight", default="5.2")
    p.add_argument("--volume", default="0.576")
    p.add_argument("--barcode", default="")
    p.add_argument("--push", type=float, default=0, help="auto mode: push a line every so many seconds")
    p.add_argument("--delay", type=float, default=0, help="send the rest of a measure reply so many seconds later")
    args = p.parse_args()
    if bool(args.tcp) == bool(args.pty):
        p.error("give one of --tcp or --pty")
    serve_tcp(args) if args.tcp else serve_pty(args)


if __name__ == "__main__":
    main()
