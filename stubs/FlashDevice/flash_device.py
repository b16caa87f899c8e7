#!/usr/bin/env python3
"""Stand-in for the flash (lighting) device that holds the camera, which is not to be had here.

It answers on this machine only (127.0.0.1 unless --host says otherwise):
- the discovery broadcast "Hello discoverable device!!!" on UDP --udp-port (49153) with its JSON
  {"camera_sn": ..., "sphereflash": ..., "r_sn": ...}, sent back to the probe's address and port;
- the light commands on TCP --tcp-port (49154, the program's FlashDevicePort setting), each 2 bytes
  ending in ';': D; top on, F; top off, G; back on, I; back off, H; init (all off), J;/K; indication
  LED off/flashing. Each is acknowledged with 0x06 "C;", an unknown one with 0x15 and the command;
- the button: a line "t" on standard input, or SIGUSR1, sends "T;" on the newest connection.

Run: python3 stubs/FlashDevice/flash_device.py --camera-sn 12345678 --serial SF-0001
"""
import argparse
import json
import signal
import socket
import sys
import threading

PROBE = b"Hello discoverable device!!!"
COMMANDS = {"D;": ("top", True), "F;": ("top", False), "G;": ("back", True), "I;": ("back", False),
            "H;": (None, False), "J;": ("indication", False), "K;": ("indication", True)}


def log(text):
    print(text, flush=True)


def discovery(sock, reply):
    while True:
        data, sender = sock.recvfrom(1024)
        if data == PROBE:
            sock.sendto(reply, sender)
            log("discovery from %s:%d answered" % sender)


def serve(conn, state, lock, connections):
    buffer = ""
    with conn:
        while True:
            try:
                data = conn.recv(256)
            except OSError:
                data = b""
            if not data:
                connections.remove(conn)
                return
            buffer += data.decode("ascii", "replace")
            while ";" in buffer:
                command, buffer = buffer.split(";", 1)
                command = command[-1:] + ";"
                if command not in COMMANDS:
                    conn.sendall(b"\x15" + command.encode("ascii"))
                    log("unknown command %r" % command)
                    continue
                light, on = COMMANDS[command]
                with lock:
                    if light is None:
                        state.update(top=False, back=False, indication=False)
                    else:
                        state[light] = on
                    log("%s -> top=%s back=%s" % (command, state["top"], state["back"]))
                conn.sendall(b"\x06C;")


def main():
    parser = argparse.ArgumentParser(description="Flash device stand-in")
    parser.add_argument("--host", default="127.0.0.1")
    parser.add_argument("--udp-port", type=int, default=49153)
    parser.add_argument("--tcp-port", type=int, default=49154)
    parser.add_argument("--camera-sn", default="12345678", help="serial of the camera mounted on the device")
    parser.add_argument("--serial", default="SF-0001", help="the device's own serial")
    parser.add_argument("--r-sn", default="R-0001")
    args = parser.parse_args()

    reply = json.dumps({"camera_sn": args.camera_sn, "sphereflash": args.serial, "r_sn": args.r_sn}).encode("ascii")
    udp = socket.socket(socket.AF_INET, socket.SOCK_DGRAM)
    udp.bind((args.host, args.udp_port))
    tcp = socket.socket(socket.AF_INET, socket.SOCK_STREAM)
    tcp.setsockopt(socket.SOL_SOCKET, socket.SO_REUSEADDR, 1)
    tcp.bind((args.host, args.tcp_port))
    tcp.listen(8)
    threading.Thread(target=discovery, args=(udp, reply), daemon=True).start()

    state = {"top": False, "back": False, "indication": False}
    lock = threading.Lock()
    connections = []

    def press_button(*_):
        if connections:
            connections[-1].sendall(b"T;")
            log("button pressed")
        else:
            log("button pressed, but no connection")

    signal.signal(signal.SIGUSR1, press_button)

    def accept():
        while True:
            conn, peer = tcp.accept()
            log("connection from %s:%d" % peer)
            connections.append(conn)
            threading.Thread(target=serve, args=(conn, state, lock, connections), daemon=True).start()

    threading.Thread(target=accept, daemon=True).start()
    log("flash device stand-in on %s udp:%d tcp:%d camera_sn=%s" % (args.host, args.udp_port, args.tcp_port, args.camera_sn))
    for line in sys.stdin:
        if line.strip().lower() == "t":
            press_button()
    while True:  # standard input ended: the button is SIGUSR1 only
        signal.pause()


if __name__ == "__main__":
    main()
