#!/bin/bash
# Builds the program and its tests, then runs every test under Mono on a virtual display.
set -e
cd "$(dirname "$0")/fenmevik.Tests"
dotnet build -nologo -v q
runner="$HOME/.nuget/packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
export MONO_REGISTRY_PATH="$(cd ../../stubs/registry && pwd)"
set +e
xvfb-run -a -s "-screen 0 1280x1024x24" mono "$runner" bin/Debug/net48/fenmevik.Tests.dll -noshadow -parallel none -xml /tmp/fenmevik-tests.xml "$@"
rc=$?
python3 - <<'PY'
import xml.etree.ElementTree as ET
try:
    a = ET.parse('/tmp/fenmevik-tests.xml').getroot().find('assembly')
    print(f"{a.get('passed')} passed, {a.get('failed')} failed, {a.get('skipped')} skipped")
except Exception as e:
    print("no test results:", e)
PY
exit $rc
