#!/usr/bin/env bash
# Start command: builds VALRAFEN and its stand-ins, lays out the run folder (./run), links the serial ports
# COM3..COM12 to the stand-in devices with socat pty pairs, starts the stand-in program, then VALRAFEN.
# Ctrl+C stops VALRAFEN; the stand-ins and socat are stopped with it.
# Control lines for the stand-ins (e.g. wafers in a FOUP): echo "<stand-in> <words>" >> run/dev/control
set -euo pipefail
root="$(cd "$(dirname "$0")/.." && pwd)"
run="$root/run"

for pkg in socat gcc; do
  command -v "$pkg" >/dev/null || { apt-get update && apt-get install -y socat gcc; break; }
done

dotnet build "$root/src/VALRAFEN.csproj" -v quiet -nologo
dotnet build "$root/stubs/devices/Devices.csproj" -v quiet -nologo
out="$root/src/bin/Debug/net10.0"

mkdir -p "$run/C:/VALRAFEN/Config/Parameter" "$run/dev"
cp -rn "$out/C:" "$run/"   # shipped data files (MotorData.xml, Scanner.xml); saved ones are kept
# The Crevis remote I/O is reached on this machine (its stand-in listens on 127.0.0.1:502).
[ -f "$run/C:/VALRAFEN/Config/Parameter/SystemParameter.xml" ] ||
  echo '<SystemParameter><CrevisIPAddress>127.0.0.1</CrevisIPAddress></SystemParameter>' > "$run/C:/VALRAFEN/Config/Parameter/SystemParameter.xml"

cd "$run"
pids=()
trap 'kill "${pids[@]}" 2>/dev/null || true' EXIT
for port in COM3 COM4 COM5 COM6 COM7 COM8 COM10 COM11 COM12; do
  rm -f "$port" "dev/$port"
  socat "pty,raw,echo=0,link=$port" "pty,raw,echo=0,link=dev/$port" & pids+=($!)
done
for port in COM3 COM4 COM5 COM6 COM7 COM8 COM10 COM11 COM12; do
  for i in $(seq 50); do [ -e "dev/$port" ] && break; sleep 0.1; done
done
touch dev/control
tail -n 0 -f dev/control | dotnet "$root/stubs/devices/bin/Debug/net10.0/Devices.dll" dev & pids+=($!)
sleep 1

dotnet "$out/VALRAFEN.dll" &
app=$!
trap 'kill -TERM "$app" 2>/dev/null || true' INT TERM
wait "$app" || true
wait "$app" 2>/dev/null || true
