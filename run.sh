#!/usr/bin/env bash
# Builds, starts and stops the site and what stands in for its servers; see README.md.
#   ./run.sh build   build the stand-ins (SQL Server, DevExpress) and the tests
#   ./run.sh start   fresh database, SQL Server stand-in, Mono FastCGI + nginx; prints the URL
#   ./run.sh stop    stops what start started
#   ./run.sh test    build, start, run the tests, stop
set -euo pipefail
ROOT="$(cd "$(dirname "$0")" && pwd)"
STATE=/tmp/ea
PGBIN=$(ls -d /usr/lib/postgresql/*/bin | sort -V | tail -1)
PGPORT=5433
WEBPORT=8080
export PGHOST=127.0.0.1 PGPORT

build() {
  dotnet build "$ROOT/stubs/SqlServer/SqlServer.csproj" -c Release -o "$STATE/sqlserver" -v q -nologo
  mkdir -p "$ROOT/src/Bin"
  dotnet restore "$ROOT/deps/SitePackages.csproj" -v q
  cp "${NUGET_PACKAGES:-$HOME/.nuget/packages}/miniexcel/1.47.1/lib/net45/MiniExcel.dll" "$ROOT/src/Bin/"
  if ls "$ROOT"/stubs/DevExpress/*.cs >/dev/null 2>&1; then
    mcs -target:library -nologo -out:"$ROOT/src/Bin/DevExpress.Web.dll" \
      -r:System.Web.dll -r:System.Data.dll -r:System.Drawing.dll -r:System.Web.Extensions.dll "$ROOT"/stubs/DevExpress/*.cs
  fi
  dotnet build "$ROOT/tests/Tests.csproj" -v q -nologo
}

start() {
  stop >/dev/null 2>&1 || true
  rm -rf "$STATE/pgdata" "$STATE/sqlfiles"
  mkdir -p "$STATE/sqlfiles/NSDL Signatures" "$STATE/nginx"
  chmod 755 "$STATE" && chmod 777 "$STATE/sqlfiles"
  mkdir -p "$ROOT/src/ImportFiles" "$ROOT/src/ExportFiles" "$ROOT/src/Documents"
  install -d -o postgres "$STATE/pgdata"
  runuser -u postgres -- "$PGBIN/initdb" -D "$STATE/pgdata" --auth-local=trust --auth-host=scram-sha-256 -U postgres >/dev/null
  runuser -u postgres -- "$PGBIN/pg_ctl" -D "$STATE/pgdata" -l "$STATE/pgdata/pg.log" -o "-p $PGPORT -k $STATE/pgdata -c listen_addresses=127.0.0.1" -w start >/dev/null
  psql -q -h "$STATE/pgdata" -U postgres -d postgres -v ON_ERROR_STOP=1 <<SQL
CREATE ROLE enterprise LOGIN PASSWORD 'enterprise';
GRANT pg_read_server_files TO enterprise;
CREATE DATABASE enterprise OWNER enterprise;
ALTER DATABASE enterprise SET DateStyle = 'ISO, DMY';
\\connect enterprise
GRANT EXECUTE ON FUNCTION pg_read_file(text) TO enterprise;
SQL
  for f in "$ROOT/stubs/SqlServer/helpers.sql" "$ROOT"/db/schema.sql "$ROOT"/db/procedures.sql "$ROOT"/db/seed.sql; do
    [ -f "$f" ] && PGPASSWORD=enterprise psql -q -U enterprise -d enterprise -v ON_ERROR_STOP=1 -f "$f" >/dev/null
  done
  nohup dotnet "$STATE/sqlserver/SqlServer.dll" 1433 >"$STATE/sqlserver.log" 2>&1 &
  echo $! >"$STATE/sqlserver.pid"
  MONO_IOMAP=all nohup fastcgi-mono-server4 --applications=/:"$ROOT/src" --socket=tcp:127.0.0.1:9000 \
    >"$STATE/fastcgi.log" 2>&1 &
  echo $! >"$STATE/fastcgi.pid"
  sed -e "s#@ROOT@#$ROOT/src#g" -e "s#@STATE@#$STATE#g" -e "s#@PORT@#$WEBPORT#g" \
    "$ROOT/stubs/web/nginx.conf" >"$STATE/nginx/nginx.conf"
  nginx -c "$STATE/nginx/nginx.conf" -p "$STATE/nginx"
  for _ in $(seq 1 60); do
    curl -sf -o /dev/null "http://127.0.0.1:$WEBPORT/Default.aspx" && break
    sleep 1
  done
  echo "Open http://127.0.0.1:$WEBPORT/ and sign in as admin / admin"
}

stop() {
  [ -f "$STATE/nginx/nginx.pid" ] && nginx -c "$STATE/nginx/nginx.conf" -p "$STATE/nginx" -s stop || true
  for p in fastcgi sqlserver; do
    [ -f "$STATE/$p.pid" ] && kill "$(cat "$STATE/$p.pid")" 2>/dev/null || true
    rm -f "$STATE/$p.pid"
  done
  [ -d "$STATE/pgdata" ] && runuser -u postgres -- "$PGBIN/pg_ctl" -D "$STATE/pgdata" -m fast stop >/dev/null 2>&1 || true
}

case "${1:-}" in
  build) build ;;
  start) start ;;
  stop) stop ;;
  test)
    build
    start
    trap stop EXIT
    dotnet test "$ROOT/tests/Tests.csproj" --no-build -v q -nologo
    ;;
  *) echo "usage: $0 build|start|stop|test" >&2; exit 2 ;;
esac
