#!/usr/bin/env bash
# Builds and starts the program: on $DISPLAY if it answers, else on a virtual X display.
set -euo pipefail
cd "$(dirname "$0")/.."
scripts/setup.sh
dotnet build src/Enterprise.csproj
exe=src/bin/Debug/net48/Enterprise.exe
if [ -n "${DISPLAY:-}" ] && xdpyinfo >/dev/null 2>&1; then
  exec mono "$exe" "$@"
fi
exec xvfb-run -a -s "-screen 0 1280x1024x24" mono "$exe" "$@"
