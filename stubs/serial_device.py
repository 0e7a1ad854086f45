"""Stand-in for a serial device, not part of the program: the robot, or the compass/GPS unit.

Usage: serial_device.py LINK [LINE ...]
Opens a pseudo-terminal, makes LINK a symlink to it and prints "ready". Then prints every byte it
receives as a decimal number on a line of its own, and, when LINEs are given, sends them (each
ending in CR LF) over and over, a few a second. Mono needs stubs/ttyshim.so preloaded to open it.
"""
import os
import pty
import sys
import threading
import time
import tty

link, lines = sys.argv[1], sys.argv[2:]
master, slave = pty.openpty()
tty.setraw(slave)
if os.path.lexists(link):
    os.remove(link)
os.symlink(os.ttyname(slave), link)
print("ready", flush=True)


def send():
    while True:
        for line in lines:
            os.write(master, (line + "\r\n").encode())
            time.sleep(0.3)


if lines:
    threading.Thread(target=send, daemon=True).start()
while True:
    for byte in os.read(master, 1024):
        print(byte, flush=True)
