#!/usr/bin/env bash
# The host site: MariaDB, mono-fastcgi-server4 behind nginx, both modules installed from their manifests.
#   ./site.sh start   install what is missing, build, start (database kept between starts), print the address
#   ./site.sh stop    stop what start started
#   ./site.sh test    start on a fresh database, run the tests, stop
set -euo pipefail
cd "$(dirname "$0")"
ROOT=$PWD RUN=$PWD/run SITE=$PWD/stubs/Website
PORT=${PORT:-8080} DBPORT=3307 FCGI=${FCGI:-9000}
export MONO_IOMAP=all

install() {
  local need="" p
  for p in mono-runtime libmono-system-web4.0-cil mono-fastcgi-server4 nginx-light mariadb-server curl; do
    dpkg -s $p >/dev/null 2>&1 || need="$need $p"
  done
  if [ -n "$need" ]; then
    apt-get update -qq && DEBIAN_FRONTEND=noninteractive apt-get install -y -qq --no-install-recommends $need >/dev/null
  fi
  [ -d "$SITE/node_modules/jquery" ] || npm install --no-save --no-package-lock --no-audit --no-fund --prefix "$SITE" jquery@3.7.1 >/dev/null
}

build() {
  dotnet build Bravatia.Modules.slnx -nologo -v q
  mkdir -p "$SITE/bin" "$SITE/DesktopModules" "$SITE/Portals/0/Images"
  cp stubs/DotNetNuke/bin/Debug/net48/*.dll Bravatia.Modules.*/bin/Debug/net48/Bravatia.*.dll "$SITE/bin/"
  local d
  for d in Bravatia.Modules.*/; do
    ln -sfn "$ROOT/${d%/}" "$SITE/DesktopModules/$(sed -n 's:.*<foldername>\(.*\)</foldername>.*:\1:p' $d*.dnn)"
  done
}

start() {
  mkdir -p "$RUN/nginx"
  if [ "${1:-}" = fresh ] || [ ! -d "$RUN/db" ]; then
    rm -rf "$RUN/db" "$SITE/Portals/0"
    mkdir -p "$SITE/Portals/0/Images"
    mariadb-install-db --no-defaults --datadir="$RUN/db" --user=root --auth-root-authentication-method=normal >"$RUN/db-install.log"
    local fresh=1
  fi
  mariadbd --no-defaults --datadir="$RUN/db" --user=root --port=$DBPORT --bind-address=127.0.0.1 --socket="$RUN/db.sock" \
    --pid-file="$RUN/db.pid" --sql-mode=MSSQL >"$RUN/db.log" 2>&1 &
  until mariadb-admin -h127.0.0.1 -P$DBPORT -uroot ping >/dev/null 2>&1; do sleep 0.5; done
  if [ -n "${fresh:-}" ]; then
    mariadb -h127.0.0.1 -P$DBPORT -uroot -e "CREATE DATABASE dnn"
    mariadb -h127.0.0.1 -P$DBPORT -uroot dnn <stubs/host.sql
  fi
  fastcgi-mono-server4 /applications=/:"$SITE" /socket=tcp:127.0.0.1:$FCGI >"$RUN/mono.log" 2>&1 &
  echo $! >"$RUN/mono.pid"
  sed -e "s|@RUN@|$RUN|g" -e "s|@SITE@|$SITE|g" -e "s|@ROOT@|$ROOT|g" -e "s|@PORT@|$PORT|g" -e "s|@FCGI@|$FCGI|g" \
    stubs/nginx.conf >"$RUN/nginx.conf"
  nginx -c "$RUN/nginx.conf"
  local url="http://127.0.0.1:$PORT/Default.aspx?tabid=1" i
  for i in $(seq 120); do curl -sf -o /dev/null "$url" && break; sleep 1; done
  echo "The site is at $url"
}

stop() {
  local f
  for f in nginx mono db; do
    [ -f "$RUN/$f.pid" ] && kill "$(cat "$RUN/$f.pid")" 2>/dev/null || true
    rm -f "$RUN/$f.pid"
  done
}

case "${1:-}" in
  start) install; build; start ;;
  stop) stop ;;
  test)
    install; build; stop; start fresh
    trap stop EXIT
    SITE_URL="http://127.0.0.1:$PORT" dotnet test tests/Bravatia.Modules.Tests.csproj -nologo ;;
  *) echo "usage: $0 start|stop|test" >&2; exit 2 ;;
esac
