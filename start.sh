#!/bin/bash
# Starts fenmevik under Mono: builds it if needed, lays out the installed copy where it is missing
# (setup/install.sh), and runs it on this display, or under xvfb-run where there is none.
set -e
root="$(cd "$(dirname "$0")" && pwd)"
exe="$root/src/bin/Debug/net48/fenmevik.exe"
[ -f "$exe" ] || dotnet build "$root/src/fenmevik.csproj" -nologo -v q
export FENMEVIK_DRIVE="${FENMEVIK_DRIVE:-$HOME/fenmevik-drive}"
bash "$root/setup/install.sh" "$FENMEVIK_DRIVE"
bash "$root/setup/printer.sh"
export MONO_REGISTRY_PATH="${MONO_REGISTRY_PATH:-$root/stubs/registry}"
cd "$FENMEVIK_DRIVE"
if [ -n "$DISPLAY" ]; then exec mono "$exe" "$@"; fi
exec xvfb-run -a -s "-screen 0 1280x1024x24" mono "$exe" "$@"
