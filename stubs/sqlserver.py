#!/usr/bin/env python3
"""Stand-in for SQL Server (which cannot run here): answers Mono's System.Data.SqlClient over TDS
on 127.0.0.1, running each SQL batch on an in-memory SQLite database seeded from a .sql file.
Usage: python3 stubs/sqlserver.py PORT FILE.sql"""
import datetime
import socket
import sqlite3
import struct
import sys
import threading

PRELOGIN = bytes([0, 0, 11, 0, 6, 1, 0, 17, 0, 1, 0xFF, 15, 0, 7, 0xD0, 0, 0, 2])  # VERSION; ENCRYPTION = not supported


def b_varchar(text):
    return bytes([len(text)]) + text.encode('utf-16-le')


def done(status, count=0):
    return struct.pack('<BHHQ', 0xFD, status, 0xC1, count)


def token(kind, data):
    return bytes([kind]) + struct.pack('<H', len(data)) + data


def column_type(values):
    """TYPE_INFO of a column and the encoder of its values, from the types of its values."""
    kinds = {type(value) for value in values if value is not None} or {str}
    if kinds == {int}:
        return b'\x26\x08', lambda value: b'\x08' + struct.pack('<q', value)
    if kinds <= {int, float}:
        return b'\x6D\x08', lambda value: b'\x08' + struct.pack('<d', value)
    if kinds == {datetime.datetime}:
        def encode(value):
            days = value - datetime.datetime(1900, 1, 1)
            return b'\x08' + struct.pack('<iI', days.days, round(days.seconds * 300 + days.microseconds * 3 / 10000))
        return b'\x6F\x08', encode
    def encode(value):
        text = str(value).encode('utf-16-le')
        return struct.pack('<H', len(text)) + text
    return b'\xE7\x40\x1F\x09\x04\xD0\x00\x34', encode  # NVARCHAR(4000) with a collation


def batch(database, lock, data):
    """Runs a SQL batch and answers with its rows, or with an ERROR token."""
    sql = data[struct.unpack('<I', data[:4])[0]:].decode('utf-16-le')
    try:
        with lock:
            cursor = database.execute(sql)
            rows = cursor.fetchall()
    except Exception as error:
        message = struct.pack('<IBB', 50000, 1, 16) + struct.pack('<H', len(str(error))) + str(error).encode('utf-16-le')
        return token(0xAA, message + b_varchar('sqlserver.py') + b_varchar('') + struct.pack('<I', 1)) + done(2)
    if cursor.description is None:
        return done(0x10, max(cursor.rowcount, 0))
    types = [column_type([row[i] for row in rows]) for i in range(len(cursor.description))]
    answer = b'\x81' + struct.pack('<H', len(types))
    for (type_info, _), column in zip(types, cursor.description):
        answer += struct.pack('<IH', 0, 1) + type_info + b_varchar(column[0])
    for row in rows:
        answer += b'\xD1' + b''.join((b'\xFF\xFF' if type_info[0] == 0xE7 else b'\x00') if value is None else encode(value)
                                     for (type_info, encode), value in zip(types, row))
    return answer + done(0x10, len(rows))


def send(connection, data):
    """Sends a tabular response in packets of at most 4096 bytes."""
    for start in range(0, max(len(data), 1), 4088):
        chunk = data[start:start + 4088]
        last = start + 4088 >= len(data)
        connection.sendall(struct.pack('>BBHHBB', 4, last, len(chunk) + 8, 0, 1, 0) + chunk)


def serve(connection, database, lock):
    """Answers one client: PRELOGIN, LOGIN7, then SQL batches."""
    stream = connection.makefile('rb')
    with connection:
        while True:
            kind, data, status = None, b'', 0
            while not status & 1:
                header = stream.read(8)
                if len(header) < 8:
                    return
                kind, status, length = struct.unpack('>BBH', header[:4])
                data += stream.read(length - 8)
            if kind == 0x12:
                send(connection, PRELOGIN)
            elif kind == 0x10:
                send(connection, token(0xAD, b'\x01\x74\x00\x00\x04' + b_varchar('sqlserver.py') + b'\x01\x00\x00\x00') + done(0))
            elif kind == 1:
                send(connection, batch(database, lock, data))


def main():
    database = sqlite3.connect(':memory:', detect_types=sqlite3.PARSE_DECLTYPES, check_same_thread=False)
    with open(sys.argv[2], encoding='utf-8') as seed:
        database.executescript(seed.read())
    lock = threading.Lock()
    server = socket.create_server(('127.0.0.1', int(sys.argv[1])))
    while True:
        connection, _ = server.accept()
        threading.Thread(target=serve, args=(connection, database, lock), daemon=True).start()


if __name__ == '__main__':
    main()
