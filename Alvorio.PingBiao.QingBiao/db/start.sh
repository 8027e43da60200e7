#!/usr/bin/env bash
# Starts a private PostgreSQL for the bid-evaluation checks (it stands in for SQL Server here) and
# loads db/schema.sql into a fresh database. Data folder, socket and log live in .db/ at the
# project root; the server listens on 127.0.0.1 only. Port: QINGBIAO_PGPORT (default 55432).
set -eo pipefail
root="$(cd "$(dirname "$0")/../.." && pwd)"
dir="$root/.db"
port="${QINGBIAO_PGPORT:-55432}"
bin=/usr/lib/postgresql/15/bin
mkdir -p "$dir"
chown postgres "$dir"
if [ ! -f "$dir/data/PG_VERSION" ]; then
  runuser -u postgres -- "$bin/initdb" -D "$dir/data" -U postgres -E UTF8 --locale=C.UTF-8 >/dev/null 2>&1
fi
if ! runuser -u postgres -- "$bin/pg_ctl" -D "$dir/data" status >/dev/null 2>&1; then
  runuser -u postgres -- "$bin/pg_ctl" -D "$dir/data" -w -o "-p $port -k $dir -c listen_addresses=127.0.0.1" -l "$dir/log" start >/dev/null
fi
psql="env PGOPTIONS=--client-min-messages=warning psql -h 127.0.0.1 -p $port -U postgres -v ON_ERROR_STOP=1 -q"
$psql -d postgres -c "drop database if exists qingbiao" -c "create database qingbiao"
$psql -d qingbiao -f "$root/Alvorio.PingBiao.QingBiao/db/schema.sql" >/dev/null
echo "PostgreSQL on 127.0.0.1:$port, database qingbiao"
