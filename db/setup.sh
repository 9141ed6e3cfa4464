#!/usr/bin/env bash
# Starts PostgreSQL (installing it where it is missing) and creates the database afresh.
set -e
cd "$(dirname "$0")"
command -v pg_ctlcluster > /dev/null || { apt-get update && apt-get install -y postgresql; }
service postgresql start
sql() { runuser -u postgres -- psql -v ON_ERROR_STOP=1 -q "$@"; }
sql -c "ALTER USER postgres PASSWORD 'postgres'"
sql -c "DROP DATABASE IF EXISTS documents WITH (FORCE)"
sql -c "CREATE DATABASE documents"
sql -d documents < schema.sql
