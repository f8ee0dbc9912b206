#!/usr/bin/env bash
# Start command: builds VALRAFEN, lays out the run folder (./run) and starts the program in it.
# Ctrl+C stops the program.
set -euo pipefail
root="$(cd "$(dirname "$0")/.." && pwd)"
run="$root/run"

dotnet build "$root/src/VALRAFEN.csproj" -v quiet -nologo
out="$root/src/bin/Debug/net10.0"

mkdir -p "$run/C:/VALRAFEN/Config/Parameter"
# The Crevis remote I/O is reached on this machine (its stand-in listens on 127.0.0.1:502).
[ -f "$run/C:/VALRAFEN/Config/Parameter/SystemParameter.xml" ] ||
  echo '<SystemParameter><CrevisIPAddress>127.0.0.1</CrevisIPAddress></SystemParameter>' > "$run/C:/VALRAFEN/Config/Parameter/SystemParameter.xml"

cd "$run"
exec dotnet "$out/VALRAFEN.dll"
