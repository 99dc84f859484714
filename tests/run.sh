#!/usr/bin/env bash
# The README's test command: installs what is missing, builds every part, registers the Access
# ODBC driver stand-in, starts the PostgreSQL server of stubs/OracleClient/server.sh (stopped at
# the end unless it already answered) and runs every test under Mono (with a display from Xvfb
# when none is set).
set -eu
cd "$(dirname "$0")/.."
need=""
for p in mono-complete xvfb xauth gcc unixodbc unixodbc-dev libsqliteodbc sqlite3 postgresql; do
    dpkg -s "$p" >/dev/null 2>&1 || need="$need $p"
done
if [ -n "$need" ]; then
    apt-get update -qq
    DEBIAN_FRONTEND=noninteractive apt-get install -y -qq $need >/dev/null
fi
if [ -z "${DISPLAY:-}" ]; then
    exec xvfb-run -a bash "$0" "$@"
fi
export MONO_IOMAP=all
bash stubs/accessodbc/install.sh

pg_isready -q -h 127.0.0.1 -p 55432 || trap 'bash stubs/OracleClient/server.sh stop' EXIT
bash stubs/OracleClient/server.sh start

dotnet build All.slnx -v q -nologo
runner="${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
mono "$runner" tests/bin/Tests.dll "$@"
