#!/usr/bin/env bash
# Stand-in for the JALRALOR-752 panel (a device that is not here). Builds the pty library and
# the stand-in, links a null-modem pair of pseudo-terminals with socat (the program's end at
# $JALRALOR752_PORT, default /dev/ttyACM0, where the program's port list shows it; root is needed
# to link under /dev) and runs the stand-in on the other end: type k1, o1, enter, shift or ctrl
# to press a key; Ctrl+C stops it. Arguments go to the stand-in: [ADDRESS [BUILD VERSION DATE YEAR REVISION]].
# "jalralor752.sh build" only builds.
set -e
here=$(cd "$(dirname "$0")" && pwd)
port=${JALRALOR752_PORT:-/dev/ttyACM0}
gcc -shared -fPIC -O2 -o "$here/ptyioctl.so" "$here/ptyioctl.c" -ldl
dotnet build -nologo -v q "$here/JALRALOR752Stub" >/dev/null
[ "$1" = build ] && exit 0
socat pty,raw,echo=0,link="$port" pty,raw,echo=0,link=/tmp/jalralor752 &
trap 'kill $! 2>/dev/null' EXIT
sleep 1
LD_PRELOAD="$here/ptyioctl.so" mono "$here/JALRALOR752Stub/bin/Debug/net48/JALRALOR752Stub.exe" /tmp/jalralor752 "$@"
