#!/usr/bin/env bash
# Builds studentPortal, prepares its PostgreSQL database and (re)starts the site on http://127.0.0.1:8080/
set -e
cd "$(dirname "$0")"
pg_ctlcluster 15 main start 2>/dev/null || true
runuser -u postgres -- psql -q -c "CREATE ROLE studentportal LOGIN PASSWORD 'studentportal'" 2>/dev/null || true
runuser -u postgres -- createdb -O studentportal studentportal 2>/dev/null || true
PGPASSWORD=studentportal psql -q -h 127.0.0.1 -U studentportal studentportal -f src/App_Data/schema.sql
dotnet build src/studentPortal.csproj -v q -nologo
pkill -f 'fastcgi-mono-server4|nginx -p' || true
sleep 1
nohup fastcgi-mono-server4 /applications=/:"$PWD/src/" /socket=tcp:127.0.0.1:9000 > /tmp/studentportal-mono.log 2>&1 &
nginx -p "$PWD/" -c host/nginx.conf
for i in $(seq 60); do curl -sf -o /dev/null http://127.0.0.1:8080/ && break; sleep 2; done
echo "studentPortal is on http://127.0.0.1:8080/"
