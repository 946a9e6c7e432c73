#!/usr/bin/env bash
# Builds the program and starts it against the hardware stand-in (stubs/device.c), which socat puts
# on the other end of a pseudo-terminal linked at COM1 in the program's folder. The stand-in stops
# when the program exits.
set -e
cd "$(dirname "$0")"
dotnet build src/Mivavan.csproj -nologo -v q
cd src/bin/Debug/net48
socat PTY,link=COM1,raw,echo=0 EXEC:./device &
device=$!
trap 'kill $device 2>/dev/null' EXIT
while [ ! -e COM1 ]; do sleep 0.1; done
LD_PRELOAD=$PWD/libmodemlines.so mono Mivavan.exe
