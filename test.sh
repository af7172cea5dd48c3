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
(cd "$out" && xvfb-run -a -s "-screen 0 1280x1024x24" mono xunit.console.exe UM001.Tests.dll -noappdomain -parallel none "$@") | tee "$out/test.log"
rc=${PIPESTATUS[0]}
summary=$(grep -aE "Total: [0-9]+" "$out/test.log" | tail -1)
total=$(echo "$summary" | sed -E 's/.*Total: ([0-9]+).*/\1/')
failed=$(( $(echo "$summary" | sed -E 's/.*Errors: ([0-9]+).*/\1/') + $(echo "$summary" | sed -E 's/.*Failed: ([0-9]+).*/\1/') ))
skipped=$(echo "$summary" | sed -E 's/.*Skipped: ([0-9]+).*/\1/')
echo "$(( total - failed - skipped )) passed, $failed failed"
exit $rc
