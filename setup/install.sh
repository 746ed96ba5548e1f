#!/bin/sh
# 使い方: setup/install.sh DRIVE
# DRIVE/INS/fenmevik を作る (インストーラの代わり)。ないものだけ作る。
set -e
[ -n "$1" ] || { echo "usage: $0 DRIVE" >&2; exit 2; }
here=$(cd "$(dirname "$0")" && pwd)
app="$1/INS/fenmevik"
command -v sqlite3 >/dev/null || apt-get install -y sqlite3
mkdir -p "$app/Files" "$app/Temp" "$app/UserImages"
[ -f "$app/fenmevik.db3" ] || sqlite3 "$app/fenmevik.db3" < "$here/fenmevik.sql"
[ -f "$app/check.db3" ] || sqlite3 "$app/check.db3" < "$here/check.sql"
# インストール済みの他のファイル (Updater/UpdateInfo.txt, Images, Sounds, 取扱説明書)
cp -rn "$here/fenmevik/." "$app/"
