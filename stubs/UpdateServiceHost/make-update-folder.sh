#!/bin/sh
# Makes an update folder for AppStarter from the files of an application folder: each file gzip'ed
# as NAME.myzip (in its subfolder) and ServerManifest.xml listing them (file name, version, date, folder, size).
# Usage: make-update-folder.sh APP_FOLDER UPDATE_FOLDER
set -e
out=$(mkdir -p "$2" && cd "$2" && pwd)
cd "$1"
{
  echo '<update>'
  find . -type f | sed 's|^\./||' | sort | while read -r f; do
    d=$(dirname "$f"); [ "$d" = . ] && d=
    n=$(basename "$f")
    mkdir -p "$out/$d"
    gzip -c "$f" > "$out/$f.myzip"
    echo "  <name file=\"$n\"><filename>$n.myzip</filename><version></version><date>$(date -u -r "$f" +%Y-%m-%dT%H:%M:%S)</date><folder>$d</folder><size>$(stat -c %s "$f")</size></name>"
  done
  echo '</update>'
} > "$out/ServerManifest.xml"
