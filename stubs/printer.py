#!/usr/bin/env python3
"""Stand-in for a USB tube-marking printer (a device, not rebuilt here).

Usage: python3 stubs/printer.py RECEIVED [STATUS]

Opens a pseudo-terminal in raw mode and prints its device path as the first line; give that
path to a printer model as its vpath. Every byte received is appended to the file RECEIVED,
and each GetStatus command (10 04 at the end of what was read) is answered with the byte
STATUS (default 0: ready; 0x01 busy, 0x02 out of ribbon, 0x04 fault). Runs until stopped.
"""
import os
import sys
import tty

received, status = sys.argv[1], bytes([int(sys.argv[2], 0) if len(sys.argv) > 2 else 0])
master, slave = os.openpty()
tty.setraw(slave)
print(os.ttyname(slave), flush=True)
while True:
    data = os.read(master, 65536)
    with open(received, 'ab') as f:
        f.write(data)
    if data.endswith(b'\x10\x04'):
        os.write(master, status)
