#!/bin/bash
# Builds everything and runs the tests under Mono; starts the FTP server and the proxies they use
# on 127.0.0.1 and stops them at the end. Prints "N passed, N failed" last.
set -u
cd "$(dirname "$0")/.."
ROOT=$PWD
dotnet build LspSuite.sln -c Debug -nologo -v q 2>&1 | grep -E "error|Warn.*error|Build succeeded|FAILED" ; [ "${PIPESTATUS[0]}" = 0 ] || { echo "build failed"; exit 1; }
if [ -n "${TEST_SERVERS:-}" ]; then SRV=$TEST_SERVERS   # servers already started by tests/servers.sh
else
for p in 2221 1080 1081 1082 8888 8889 8765; do (echo > /dev/tcp/127.0.0.1/$p) 2>/dev/null && { echo "port $p is taken: stop the server on it first"; exit 1; }; done
SRV=$(mktemp -d)
bash tests/servers.sh "$SRV"
trap 'kill $(cat "$SRV"/*.pid 2>/dev/null) 2>/dev/null; rm -rf "$SRV"' EXIT
fi
# the programs keep their data under Application.StartupPath, the runner's folder: each run gets a fresh copy of it
RUNNER=$(find "${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools" -name xunit.console.exe | grep net472 | head -1)
RUN=$(mktemp -d); cp -r "$(dirname "$RUNNER")/." "$RUN"; RUNNER=$RUN/xunit.console.exe
export TEST_SERVERS="$SRV" MONO_IOMAP=all
umask 000   # the FTP user writes into the folders the tests make
# two monitors (Xinerama), as for the player's play on the second monitor
xvfb-run -a -s "+xinerama -screen 0 1280x800x24 -screen 1 1280x800x24" mono "$RUNNER" tests/bin/Debug/net48/Tests.dll -xml "$RUN.xml" -parallel none "$@"
RC=$?
rm -rf "$RUN"
python3 - "$RUN.xml" <<'PY'
import sys, xml.etree.ElementTree as ET
try:
    r = ET.parse(sys.argv[1]).getroot()
    a = [x for x in r.iter("assembly")]
    p = sum(int(x.get("passed", 0)) for x in a); f = sum(int(x.get("failed", 0)) + int(x.get("errors", 0) or 0) for x in a)
    s = sum(int(x.get("skipped", 0)) for x in a)
    print(f"{p} passed, {f} failed, {s} skipped")
except Exception as e:
    print("0 passed, 1 failed"); sys.exit(1)
PY
rm -f "$RUN.xml"; exit $RC
