#!/usr/bin/env bash
# Builds every project of NorlaNor.sln and runs all tests under Mono with the xunit console runner.
set -euo pipefail
cd "$(dirname "$0")"

dotnet build NorlaNor.sln -c Release -nologo -v q

runner="${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net472/xunit.console.exe"
log=$(mktemp)
status=0
# The tests run under Xvfb (the client's forms need a display), with a home folder of their own (the client keeps its files and settings under it), from the
# output folder with MONO_IOMAP=all and Mono's config with the Windows API stand-in, on one core, as ./start.sh
# runs the program.
testhome=$(mktemp -d)
(cd tests/NorlaNor.Tests/bin/Release/net48 && HOME="$testhome" MONO_IOMAP=all xvfb-run -a taskset -c 0 mono --config NorlaNor.mono.config "$runner" NorlaNor.Tests.dll -noshadow) 2>&1 | tee "$log" || status=$?
rm -rf "$testhome"

# The runner's summary as a plain closing line: "Tests: N passed, N failed".
grep -o 'Total: [0-9]*, Errors: [0-9]*, Failed: [0-9]*, Skipped: [0-9]*' "$log" | tail -1 \
    | awk -F'[:,] *' '{ printf "Tests: %d passed, %d failed, %d skipped\n", $2 - $4 - $6 - $8, $4 + $6, $8 }'
rm -f "$log"
exit $status
