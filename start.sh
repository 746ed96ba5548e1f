#!/bin/bash
# Starts fenmevik under Mono: builds it if needed, lays out the installed copy where it is missing
# (setup/install.sh) and the stand-ins for the hosts this machine lacks (stubs/: the updater, the device
# software's launcher, the capture tool, the update server), and runs it on this display, or under xvfb-run
# where there is none.
set -e
root="$(cd "$(dirname "$0")" && pwd)"
exe="$root/src/bin/Debug/net48/fenmevik.exe"
[ -f "$exe" ] || dotnet build "$root/src/fenmevik.csproj" -nologo -v q
export FENMEVIK_DRIVE="${FENMEVIK_DRIVE:-$HOME/fenmevik-drive}"
bash "$root/setup/install.sh" "$FENMEVIK_DRIVE"
bash "$root/setup/printer.sh"
app="$FENMEVIK_DRIVE/INS/fenmevik"
put() { [ -e "$2" ] || install -D -m 755 "$root/stubs/$1" "$2"; }
put K-Updater/K-Updater.exe "$app/Updater/K-Updater.exe"
put device-software/launcher.exe "$FENMEVIK_DRIVE/Gscan/MainBin/GscanTabLauncher.exe"
put ViewPlayCap/ViewPlayCap_JPN_02.exe "$app/ViewPlayCap/ViewPlayCap_JPN_02.exe"
put ViewPlayCap/ViewPlayCap_JPN_02.exe "$FENMEVIK_DRIVE/Program Files (x86)/ViewPlayCap/ViewPlayCap_JPN_02.exe"
# TestEnvironment.txt (the code's setting for another update server) points at the stand-in on this machine;
# the stand-in is started on the port it names when nothing answers there.
[ -f "$app/TestEnvironment.txt" ] || printf 'localhost:8443\n/update/fenmevik\n' > "$app/TestEnvironment.txt"
port=$(sed -n '1s/^localhost:\([0-9]*\).*/\1/p' "$app/TestEnvironment.txt")
if [ -n "$port" ] && ! (: < "/dev/tcp/127.0.0.1/$port") 2>/dev/null; then
  nohup python3 "$root/stubs/update-server/server.py" "$port" > "${TMPDIR:-/tmp}/fenmevik-update-server.log" 2>&1 &
  for i in $(seq 50); do (: < "/dev/tcp/127.0.0.1/$port") 2>/dev/null && break; sleep 0.2; done
fi
export MONO_REGISTRY_PATH="${MONO_REGISTRY_PATH:-$root/stubs/registry}"
cd "$FENMEVIK_DRIVE"
if [ -n "$DISPLAY" ]; then exec mono "$exe" "$@"; fi
exec xvfb-run -a -s "-screen 0 1280x1024x24" mono "$exe" "$@"
