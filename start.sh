#!/bin/bash
# Starts PhotoFramer here: installs what is missing, sets up the printer stand-in, builds once,
# then runs PhotoFramer.exe [image | key file] on $DISPLAY (a new Xvfb :99 when there is none).
set -e
cd "$(dirname "$0")"
args=()
for a in "$@"; do args+=("$(realpath "$a")"); done
need=""
for p in mono-complete xvfb xauth gcc xdg-utils; do dpkg -s "$p" >/dev/null 2>&1 || need="$need $p"; done
if [ -n "$need" ]; then
  apt-get update -qq && DEBIAN_FRONTEND=noninteractive apt-get install -y -qq $need >/dev/null
fi
bash stubs/printer.sh
[ -f PhotoFramer/bin/Release/PhotoFramer.exe ] || dotnet build PhotoFramer.slnx -c Release
if [ -z "${DISPLAY:-}" ]; then
  Xvfb :99 -screen 0 1280x1024x24 >/dev/null 2>&1 &
  export DISPLAY=:99
  sleep 1
fi
cd PhotoFramer/bin/Release
exec mono PhotoFramer.exe "${args[@]}"
