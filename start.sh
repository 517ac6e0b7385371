#!/usr/bin/env bash
# Starts NorlaNor for Windows on this machine with what it needs from stubs/ (see the README): the stand-in
# servers on 127.0.0.1, then a copy of the client whose config points at them, under Mono (Xvfb without $DISPLAY).
set -euo pipefail
cd "$(dirname "$0")"
here=$(pwd)

port="${NORLANOR_STANDIN_PORT:-5085}"
run="$here/.run"
dotnet build NorlaNor.sln -c Release -nologo -v q

mono stubs/NorlaNor.StandIns/bin/Release/net48/NorlaNor.StandIns.exe "$port" &
standins=$!
trap 'kill $standins 2>/dev/null' EXIT

# The copy that runs, with the loopback addresses in its config.
rm -rf "$run" && mkdir -p "$run" && cp -r NorlaNor.Windows/bin/Release/net48/. "$run/"
sed -i -e "s#https://datamarket.accesscontrol.windows.net/#http://127.0.0.1:$port/#" \
       -e "s#http://api.microsofttranslator.com/V2/soap.svc#http://127.0.0.1:$port/V2/Soap.svc#" \
       -e "s#https://dictionary-service.example/#http://127.0.0.1:$port/#" \
       -e "s#https://onedrive.live.com/download?resid=RESOURCE_ID&amp;authkey=AUTH_KEY#http://127.0.0.1:$port/backup/update_urls#" \
       "$run/NorlaNor.Windows.exe.config"

export PATH="$here/stubs/xdg-open:$PATH"
export NORLANOR_XDG_OPEN_LOG="$run/xdg-open.log"
export MONO_IOMAP=all
cd "$run"
# One core: the splash form and the main form are built on two threads at once, and libgdiplus's font code
# crashes when that really runs in parallel.
client=(taskset -c 0 mono --config NorlaNor.mono.config NorlaNor.Windows.exe)
if [ -n "${DISPLAY:-}" ]; then
    "${client[@]}"
else
    xvfb-run -a -s "-screen 0 1280x900x24" "${client[@]}"
fi
