#!/bin/bash
# Starts the stand-in server (unless it already runs) and the program.
# usage: ./start.sh [working-folder]   -- default run/user1; give another folder to run a second
# user beside the first (each folder holds its own copy of the program, settings and database).
set -e
cd "$(dirname "$0")"
root=$(pwd)
stubs/setup.sh
dotnet build src/UM001.csproj -nologo -v q | grep -E "error|rror\(s\)" || true
dotnet build stubs/server/Server.csproj -nologo -v q | grep -E "error|rror\(s\)" || true
stubs/build-native.sh src/bin/Debug/net48
if ! (exec 3<>/dev/tcp/127.0.0.1/7100) 2>/dev/null; then
    nohup dotnet stubs/server/bin/Debug/net10.0/UM001Server.dll > /tmp/um001-server.log 2>&1 &
    for i in $(seq 1 100); do (exec 3<>/dev/tcp/127.0.0.1/443) 2>/dev/null && break; sleep 0.2; done
fi
work=$(mkdir -p "${1:-$root/run/user1}" && cd "${1:-$root/run/user1}" && pwd)
rsync -a --exclude UM001.exe.config src/bin/Debug/net48/ "$work/"
[ -f "$work/UM001.exe.config" ] || cp src/bin/Debug/net48/UM001.exe.config "$work/"
if [ -z "$DISPLAY" ]; then
    Xvfb :99 -screen 0 1280x1024x24 >/dev/null 2>&1 &
    export DISPLAY=:99
    sleep 1
fi
cd "$work"
exec mono UM001.exe
