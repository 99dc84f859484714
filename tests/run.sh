#!/usr/bin/env bash
# The README's test command: installs what is missing, builds every part, registers the Access
# ODBC driver stand-in, starts a PostgreSQL server of the tests' own on 127.0.0.1:55432 (database
# orcl, login hg/hg, stopped at the end) and runs every test under Mono (with a display from
# Xvfb when none is set).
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

pgbin=$(ls -d /usr/lib/postgresql/*/bin | sort -V | tail -1)
pgdata=$(mktemp -d /tmp/tests-pgdata.XXXXXX)
chown postgres "$pgdata"
runuser -u postgres -- "$pgbin/initdb" -D "$pgdata" -A trust -U postgres >/dev/null
runuser -u postgres -- "$pgbin/pg_ctl" -D "$pgdata" -w -l "$pgdata/server.log" \
    -o "-h 127.0.0.1 -p 55432 -k $pgdata" start >/dev/null
trap 'runuser -u postgres -- "$pgbin/pg_ctl" -D "$pgdata" -m fast stop >/dev/null; rm -rf "$pgdata"' EXIT
psql -q -h 127.0.0.1 -p 55432 -U postgres -c "create role hg login superuser password 'hg'" -c "create database orcl owner hg"

dotnet build All.slnx -v q -nologo
runner="${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
mono "$runner" tests/bin/Tests.dll "$@"
