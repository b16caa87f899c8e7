#!/usr/bin/env python3
"""Stand-in for the serial barcode reader, which is not to be had here.

It opens a pseudo-terminal, links its device to --link (/dev/ttyUSB0, which the port list of the
environment screen then shows), and sends each line of its standard input as a scanned code, ended
by CR LF as the reader sends it.

Mono's SerialPort sets the DTR line when it opens a port, and a pseudo-terminal has no modem lines;
start the program with modem_lines.so preloaded (see modem_lines.c) so that the port opens.

Run: python3 stubs/BarcodeReader/barcode_reader.py --link /dev/ttyUSB0
"""
import argparse
import os
import signal
import sys
import tty


def main():
    parser = argparse.ArgumentParser()
    parser.add_argument("--link", default="/dev/ttyUSB0")
    args = parser.parse_args()
    signal.signal(signal.SIGTERM, lambda number, frame: sys.exit(0))
    master, slave = os.openpty()
    tty.setraw(slave)
    if os.path.lexists(args.link):
        os.remove(args.link)
    os.symlink(os.ttyname(slave), args.link)
    try:
        print("barcode reader stand-in on %s (%s)" % (args.link, os.ttyname(slave)), flush=True)
        for line in sys.stdin:
            code = line.strip()
            if code:
                os.write(master, code.encode("ascii") + b"\r\n")
                print("scanned " + code, flush=True)
    finally:
        os.remove(args.link)


if __name__ == "__main__":
    main()
