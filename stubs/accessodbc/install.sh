#!/usr/bin/env bash
# Builds the Access ODBC driver stand-in against the machine's SQLite ODBC driver and registers it
# with unixODBC as "Microsoft Access Driver (*.mdb, *.accdb)". Run as root; needs gcc, unixodbc-dev
# and libsqliteodbc.
set -eu
here="$(cd "$(dirname "$0")" && pwd)"
sqlite_driver=$(dpkg -L libsqliteodbc | grep '/libsqlite3odbc\.so$' | head -1)
folder=$(dirname "$sqlite_driver")
gcc -shared -fPIC -O2 -o "$folder/libaccessodbc.so" "$here/accessodbc.c" \
    -Wl,--no-as-needed "$sqlite_driver" -Wl,-rpath,"$folder" -ldl
template=$(mktemp)
printf '[Microsoft Access Driver (*.mdb, *.accdb)]\nDescription=Access ODBC driver stand-in (SQLite)\nDriver=%s\nSetup=%s\n' \
    "$folder/libaccessodbc.so" "$sqlite_driver" > "$template"
odbcinst -u -d -n "Microsoft Access Driver (*.mdb, *.accdb)" >/dev/null 2>&1 || true
odbcinst -i -d -f "$template" >/dev/null
rm -f "$template"
