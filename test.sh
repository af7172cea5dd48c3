#!/bin/bash
# Sets up the machine, builds the program, the stand-ins and the server, and runs the tests under
# Mono and Xvfb; ends with a line "N passed, N failed".
set -e
cd "$(dirname "$0")"
stubs/setup.sh
dotnet build src/UM001.csproj -nologo -v q
dotnet build stubs/server/Server.csproj -nologo -v q
dotnet build tests/UM001.Tests/UM001.Tests.csproj -nologo -v q
out=tests/UM001.Tests/bin/Debug/net48
stubs/build-native.sh src/bin/Debug/net48
stubs/build-native.sh "$out"
cp ~/.nuget/packages/xunit.runner.console/2.9.3/tools/net472/* "$out/"
# The tests start their own stand-in server on the fixed ports: stop one left running on them.
fuser -k -TERM 7100/tcp 443/tcp >/dev/null 2>&1 || true
rm -f "$out"/RenvaZoDBV1.sqlite*
set +e
(cd "$out" && timeout 1800 xvfb-run -a -s "-screen 0 1280x1024x24" mono xunit.console.exe UM001.Tests.dll -noappdomain -parallel none "$@") | tee "$out/test.log"
rc=${PIPESTATUS[0]}
summary=$(grep -aE "Total: [0-9]+" "$out/test.log" | tail -1)
if [ -z "$summary" ]; then echo "0 passed, 1 failed (the test run did not finish)"; exit 1; fi
num() { echo "$summary" | sed -E "s/.*$1: ([0-9]+).*/\1/"; }
failed=$(( $(num Errors) + $(num Failed) ))
echo "$(( $(num Total) - failed - $(num Skipped) )) passed, $failed failed"
exit $rc
