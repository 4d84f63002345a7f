#!/usr/bin/env python3
"""Stand-in for the Microsoft SQL Server that measures are copied to: a TDS endpoint on 127.0.0.1.

It takes any login (no encryption), stores the rows of "INSERT INTO t (cols) OUTPUT INSERTED.ID
VALUES (...)" under new ids and answers that id, and answers "DELETE FROM t WHERE id=N" with the
count of rows removed. Any other batch is answered with an empty DONE. After each change the
whole store is written to --out as JSON ({table: [row, ...]}), so a run can read it.
"""
import argparse
import json
import os
import re
import socket
import struct
import threading

lock = threading.Lock()
tables = {}
next_id = [1]


def read_message(conn):
    """One TDS message: (type, payload) joined from its packets; None when the client left."""
    payload, kind = b"", None
    while True:
        header = b""
        while len(header) < 8:
            chunk = conn.recv(8 - len(header))
            if not chunk:
                return None
            header += chunk
        kind, status, length = header[0], header[1], struct.unpack(">H", header[2:4])[0]
        body = b""
        while len(body) < length - 8:
            chunk = conn.recv(length - 8 - len(body))
            if not chunk:
                return None
            body += chunk
        payload += body
        if status & 1:
            return kind, payload


def send_message(conn, payload):
    conn.sendall(struct.pack(">BBHHBB", 0x04, 0x01, len(payload) + 8, 0, 1, 0) + payload)


def b_varchar(text):
    return bytes([len(text)]) + text.encode("utf-16-le")


def done(count=None):
    return struct.pack("<BHHQ", 0xFD, 0x10 if count is not None else 0, 0xC1, count or 0)


def split_values(text):
    """'GETDATE(),'a,b',1.5' -> ["GETDATE()", "'a,b'", "1.5"]"""
    return [v.strip() for v in re.findall(r"(?:'(?:[^']|'')*'|[^,'])+", text)]


def value(text):
    if text.startswith("'"):
        return text[1:-1].replace("''", "'")
    if text.upper() == "NULL" or text.endswith(")"):
        return None if text.upper() == "NULL" else text
    return float(text)


def run_batch(sql, out):
    insert = re.match(r"\s*INSERT INTO\s+(\S+)\s*\(([^)]*)\)\s*OUTPUT INSERTED\.ID\s+VALUES\s*\((.*)\)\s*$", sql, re.I | re.S)
    delete = re.match(r"\s*DELETE FROM\s+(\S+)\s+WHERE\s+id\s*=\s*(\d+)\s*$", sql, re.I)
    with lock:
        if insert:
            table, columns, values = insert.groups()
            row = {"ID": next_id[0]}
            next_id[0] += 1
            row.update(zip([c.strip() for c in columns.split(",")], map(value, split_values(values))))
            tables.setdefault(table, []).append(row)
            reply = (struct.pack("<BHIHB", 0x81, 1, 0, 0, 0x38) + b_varchar("ID")
                     + struct.pack("<Bi", 0xD1, row["ID"]) + done(1))
        elif delete:
            table, row_id = delete.group(1), int(delete.group(2))
            rows = tables.get(table, [])
            tables[table] = [r for r in rows if r["ID"] != row_id]
            reply = done(len(rows) - len(tables[table]))
        else:
            return done()
        with open(out + ".tmp", "w") as f:  # renamed over --out, so a reader never sees half a file
            json.dump(tables, f)
        os.replace(out + ".tmp", out)
    print("batch " + sql, flush=True)
    return reply


def serve(conn, out):
    with conn:
        while True:
            message = read_message(conn)
            if message is None:
                return
            kind, payload = message
            if kind == 0x12:  # PRELOGIN: version, encryption not supported
                send_message(conn, bytes([0, 0, 11, 0, 6, 1, 0, 17, 0, 1, 0xFF])
                             + bytes([16, 0, 0, 0, 0, 0]) + bytes([2]))
            elif kind == 0x10:  # LOGIN7
                ack = bytes([1]) + bytes([0x74, 0, 0, 4]) + b_varchar("stand-in") + bytes([16, 0, 0, 0])
                send_message(conn, bytes([0xAD]) + struct.pack("<H", len(ack)) + ack + done())
            elif kind == 0x01:  # SQL batch: headers, then the UCS-2 text
                headers = struct.unpack("<I", payload[:4])[0]
                send_message(conn, run_batch(payload[headers:].decode("utf-16-le"), out))
            else:
                send_message(conn, done())


def main():
    p = argparse.ArgumentParser(description=__doc__.splitlines()[0])
    p.add_argument("--port", type=int, required=True)
    p.add_argument("--out", required=True, help="file that holds the stored rows as JSON")
    args = p.parse_args()
    server = socket.socket(socket.AF_INET, socket.SOCK_STREAM)
    server.setsockopt(socket.SOL_SOCKET, socket.SO_REUSEADDR, 1)
    server.bind(("127.0.0.1", args.port))
    server.listen(8)
    print(f"SQL Server stand-in on 127.0.0.1:{args.port}", flush=True)
    while True:
        conn, _ = server.accept()
        threading.Thread(target=serve, args=(conn, args.out), daemon=True).start()


if __name__ == "__main__":
    main()
