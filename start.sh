#!/usr/bin/env bash
# Starts NorlaNor for Windows on this machine with what it needs from stubs/ (see the README).
set -euo pipefail
cd "$(dirname "$0")"

port="${NORLANOR_STANDIN_PORT:-5085}"
dotnet build NorlaNor.sln -c Release -nologo -v q

mono stubs/NorlaNor.StandIns/bin/Release/net48/NorlaNor.StandIns.exe "$port" &
standins=$!
trap 'kill $standins 2>/dev/null' EXIT

echo "The Windows client (003_NorlaNorWindows) builds but cannot start here yet: only the stand-in servers run, on http://127.0.0.1:$port/ (Ctrl+C ends them)."
wait $standins
