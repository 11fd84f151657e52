#!/usr/bin/env bash
# Starts the stand-ins in the background (after stubs/setup.sh) and writes their PIDs to stubs/pids.
# Stop them with: kill $(cat stubs/pids)
set -euo pipefail
root=$(cd "$(dirname "$0")/.." && pwd)
cd "$root"
export MONO_IOMAP=all
# The stand-ins work on a copy of the sample world, so stubs/machine.json stays as it is.
export STANDIN_MACHINE=${STANDIN_MACHINE:-$root/stubs/world.json}
[ -f "$STANDIN_MACHINE" ] || cp stubs/machine.json "$STANDIN_MACHINE"
: > stubs/pids
for exe in LocalService WebServices Printers; do
    dotnet build -v q "stubs/$exe/$exe.csproj" >/dev/null
    mono "stubs/$exe/bin/Debug/net48/$exe.exe" > "stubs/$exe.log" 2>&1 &
    echo $! >> stubs/pids
done
sleep 2
echo "stand-ins started: $(tr '\n' ' ' < stubs/pids)"
