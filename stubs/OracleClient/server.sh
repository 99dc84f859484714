#!/usr/bin/env bash
# The PostgreSQL server that stands in for the Oracle server: `start` installs Debian's postgresql
# when it is missing, makes the data folder the first time (login hg/hg, database orcl) and starts
# the server on 127.0.0.1:55432, unless a server already answers there; `stop` stops it. Run as root.
set -eu
pgdata=/var/lib/postgresql/orcl-standin
case "${1:-}" in
start)
    if ! dpkg -s postgresql >/dev/null 2>&1; then
        apt-get update -qq
        DEBIAN_FRONTEND=noninteractive apt-get install -y -qq postgresql >/dev/null
    fi
    if pg_isready -q -h 127.0.0.1 -p 55432; then
        echo "a server already answers on 127.0.0.1:55432; left alone"
        exit 0
    fi
    pgbin=$(ls -d /usr/lib/postgresql/*/bin | sort -V | tail -1)
    new=""
    if [ ! -f "$pgdata/PG_VERSION" ]; then
        mkdir -p "$pgdata" && chown postgres "$pgdata"
        runuser -u postgres -- "$pgbin/initdb" -D "$pgdata" -A trust -U postgres >/dev/null
        new=1
    fi
    runuser -u postgres -- "$pgbin/pg_ctl" -D "$pgdata" -w -l "$pgdata/server.log" \
        -o "-h 127.0.0.1 -p 55432 -k $pgdata" start >/dev/null
    if [ -n "$new" ]; then
        psql -q -h 127.0.0.1 -p 55432 -U postgres -c "create role hg login superuser password 'hg'" -c "create database orcl owner hg"
    fi
    echo "started on 127.0.0.1:55432 (database orcl, login hg/hg)";;
stop)
    pgbin=$(ls -d /usr/lib/postgresql/*/bin | sort -V | tail -1)
    runuser -u postgres -- "$pgbin/pg_ctl" -D "$pgdata" -m fast stop >/dev/null && echo "stopped";;
*)
    echo "usage: $0 start|stop" >&2
    exit 1;;
esac
