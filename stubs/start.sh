#!/usr/bin/env bash
# Starts the board stand-in (board.py) on both links, then runs the given command, by default
# the program, with WINUSB_BOARDS naming the USB link and ptyioctl.so preloaded, so that Mono's
# SerialPort can open the serial link, the pty /dev/ttyUSB42.
set -eu
here=$(cd "$(dirname "$0")" && pwd)
usb_port=47001 serial_port=47002
mkdir -p "$here/bin"
gcc -shared -fPIC -o "$here/bin/ptyioctl.so" "$here/ptyioctl.c" -ldl
python3 "$here/board.py" $usb_port $serial_port &
board=$!
trap 'kill $board $(jobs -p) 2>/dev/null' EXIT
until (echo > /dev/tcp/127.0.0.1/$serial_port) 2>/dev/null; do sleep 0.1; done
socat pty,raw,echo=0,link=/dev/ttyUSB42 tcp:127.0.0.1:$serial_port &
until [ -e /dev/ttyUSB42 ]; do sleep 0.1; done
export WINUSB_BOARDS=127.0.0.1:$usb_port LD_PRELOAD=$here/bin/ptyioctl.so
if [ $# -eq 0 ]; then
    set -- mono "$here/../src/SSR_Device/bin/Debug/net48/SSR_Device.exe"
fi
"$@"
