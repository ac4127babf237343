#!/usr/bin/env python3
"""Stand-in for the XMC board (the device), which this machine lacks.

Usage: board.py USB_PORT SERIAL_PORT. It listens on both TCP ports of 127.0.0.1. The USB link
takes each transfer as a 2-byte little-endian length and the command bytes (stubs/WinUSBNet.cs);
the serial link takes 16-byte packets, as socat passes them on from the pty. Replies follow
the program's own code: the version, the recorder's state and a computed waveform, ADC frames
while the readout runs, and a STATUSMSG echo in hex of every other command.
"""
import math
import socket
import struct
import sys
import threading

STATUSMSG, USB_CONNECT, GATEWAY, EFUSE_ON, EFUSE_OFF = 1, 2, 35, 36, 37
START_READOUT, STOP_READOUT, READ_ADC_VAL = 47, 48, 49
RECORDER_GETDATA, RECORDER_TRIGGER, RECORDER_GETSTATUS, RECORDER_TRIGGER_CONFIG = 58, 59, 60, 61
WAITING, RUNNING, FINISH, PREREC, DATA_AFTER_TRIGGER = range(5)
VERSION = [1, 0, 2, 0, 0, 7]
OLDEST_SAMPLE = 200


class Recorder:
    status = WAITING
    prescaler = 1
    channels = [0, 0]
    trigger_select = 0
    timer = None

    def record(self, status):
        """A recording takes 512 samples of 0.2 ms times the prescaler, then finishes."""
        self.status = status
        self.timer = threading.Timer(self.prescaler * 0.1024, setattr, (self, "status", FINISH))
        self.timer.start()

    def samples(self, series):
        """The ring buffer of one channel: a sine whose size and speed follow the channel."""
        channel = self.channels[series]
        ring = [0] * 512
        for k in range(512):
            ring[(OLDEST_SAMPLE + k) % 512] = 2048 + int((400 + 100 * channel) * math.sin(2 * math.pi * (channel + 1) * k / 512))
        return bytes([RECORDER_GETDATA, series]) + struct.pack("<513H", *ring, OLDEST_SAMPLE)


recorder = Recorder()


class Link:
    def __init__(self, connection):
        self.connection = connection
        self.lock = threading.Lock()
        self.readout = threading.Event()

    def send(self, data):
        with self.lock:
            self.connection.sendall(bytes(data))

    def receive(self, count):
        data = b""
        while len(data) < count:
            part = self.connection.recv(count - len(data))
            if not part:
                raise EOFError
            data += part
        return data

    def send_readout(self):
        sample = 0
        while not self.readout.wait(0.5):
            sample += 1
            self.send([READ_ADC_VAL] + list(struct.pack(">HH", sample, 2048 + int(1000 * math.sin(sample / 5)))))

    def handle(self, command):
        operation = command[1] if command[0] == GATEWAY else command[0]
        if command[0] == USB_CONNECT:
            self.send([USB_CONNECT] + VERSION)
        elif command[0] == RECORDER_GETDATA:
            self.send(recorder.samples(0))
            self.send(recorder.samples(1))
        elif command[0] == START_READOUT:
            self.readout.clear()
            threading.Thread(target=self.send_readout, daemon=True).start()
        elif command[0] == STOP_READOUT:
            self.readout.set()
        elif command[0] == GATEWAY and operation == RECORDER_TRIGGER:
            recorder.prescaler, recorder.channels, mode = command[2], list(command[3:5]), command[5]
            if recorder.timer:
                recorder.timer.cancel()
            if mode == PREREC:
                recorder.status = PREREC
            elif mode in (RUNNING, DATA_AFTER_TRIGGER):
                recorder.record(mode)
        elif command[0] == GATEWAY and operation == RECORDER_GETSTATUS:
            self.send([GATEWAY, RECORDER_GETSTATUS, recorder.status, 0, 0, 0, 0, 0])
        elif command[0] == GATEWAY and operation == RECORDER_TRIGGER_CONFIG:
            recorder.trigger_select = command[2]
        else:
            # Trigger select 0 fires on switching on, 1 on switching off.
            if recorder.status == PREREC and operation in (EFUSE_ON, EFUSE_OFF) and recorder.trigger_select == operation - EFUSE_ON:
                recorder.record(DATA_AFTER_TRIGGER)
            self.send(bytes([STATUSMSG]) + ("Received: " + command.hex("-").upper()).encode() + b"\x08")


def serve(port, read_command):
    server = socket.create_server(("127.0.0.1", port))
    while True:
        link = Link(server.accept()[0])

        def run(link=link):
            try:
                while True:
                    link.handle(read_command(link))
            except (EOFError, OSError):
                link.readout.set()
        threading.Thread(target=run, daemon=True).start()


threading.Thread(target=serve, args=(int(sys.argv[1]), lambda link: link.receive(struct.unpack("<H", link.receive(2))[0])), daemon=True).start()
serve(int(sys.argv[2]), lambda link: link.receive(16))
