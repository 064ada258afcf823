#!/usr/bin/env bash
# Starts IxroRex (or, with "updater", UpdateUpdater) in a scratch install folder, /tmp/ixrorex,
# against the stand-in simulator and the stand-in SFM/Telematics server of this folder.
set -euo pipefail
repo="$(cd "$(dirname "$0")/.." && pwd)"
root=/tmp/ixrorex
dotnet build -c Release "$repo/IxroRex.slnx" >/dev/null
rm -rf "$root" && mkdir -p "$root/install"
cp -r "$repo"/src/IxroRex/bin/Release/net48/* "$repo"/src/UpdateUpdater/bin/Release/net48/UpdateUpdater.exe "$root/install/"
cp "$repo/stubs/config.local.xml" "$root/install/"
python3 "$repo/stubs/simulator.py" "$root/Simescar" ${SIMULATOR_ARGS:-}
export MONO_IOMAP=all
cd "$root/install"
if [ "${1:-}" = "updater" ]; then
  # What IxroRex leaves before starting it: the update unzipped into TempUpdate and its marker.
  mkdir TempUpdate && cp -r "$repo"/src/IxroRex/bin/Release/net48/* "$repo"/src/UpdateUpdater/bin/Release/net48/UpdateUpdater.exe TempUpdate/
  echo IxroRex_v3.0.zip > newVersionReady.launcher
  exec mono UpdateUpdater.exe
fi
python3 "$repo/stubs/server.py" --catalog "${CATALOG:-$repo/stubs/catalog.json}" --files "$root/files" --launcher-build "$root/install" &
trap 'kill $!' EXIT
sleep 1
# A language change makes IxroRex start itself again and end: wait for the one it started too.
run='mono IxroRex.exe; while pgrep -f "^[^ ]*mono[^ ]* $PWD/IxroRex.exe" >/dev/null; do sleep 1; done'
if [ -n "${DISPLAY:-}" ]; then bash -c "$run"; else xvfb-run -a -s "-screen 0 1600x900x24" bash -c "$run"; fi
