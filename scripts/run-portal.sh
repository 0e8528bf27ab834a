#!/bin/bash
# Serves the portal (003) on http://127.0.0.1:WEB_PORT/ : builds it into 003_time/web/bin, starts the SQL Server
# stand-in (unless SQL_PORT names one already listening), fastcgi-mono-server4 and nginx in front of it.
# Usage: scripts/run-portal.sh [WEB_PORT (8080)] [SQL_PORT of a running SQL Server stand-in]
# Cloud mode: CLOUD=A1 scripts/run-portal.sh ... serves account A1 (UseCloud, ClientId) through the accounts database
# "accounts" of that server, which it creates with the accounts A1 and A2 if missing (as run-service.sh does).
# Runs until stopped (Ctrl-C / SIGTERM), then stops what it started. Logs and data in /tmp/timetrack-portal.
set -euo pipefail
cd "$(dirname "$0")/.."
ROOT=$PWD
WEB=$ROOT/003_time/web
RUN=/tmp/timetrack-portal
WEB_PORT=${1:-8080}
SQL_PORT=${2:-}
FCGI_PORT=$((WEB_PORT + 1000))
mkdir -p "$RUN/nginx" "$RUN/db"
PIDS=()
trap 'kill "${PIDS[@]}" 2>/dev/null; wait' EXIT
trap 'exit 0' INT TERM

flock /tmp/build.lock dotnet build 003_time/portal.csproj -nologo -v q
mkdir -p "$WEB/bin"
cp -r 003_time/bin/Debug/net48/. "$WEB/bin/"
if [ -z "$SQL_PORT" ]; then
    SQL_PORT=14330
    flock /tmp/build.lock dotnet build stubs/SqlServer -nologo -v q
    dotnet stubs/SqlServer/bin/Debug/net10.0/SqlServer.dll "$SQL_PORT" "$RUN/db" > "$RUN/sqlserver.log" 2>&1 &
    PIDS+=($!)
    until grep -q listening "$RUN/sqlserver.log"; do kill -0 "${PIDS[-1]}" || exit 1; sleep 0.2; done
fi
DATABASE=timetrack
if [ -n "${CLOUD:-}" ]; then
    mcs -out:"$RUN/accounts.exe" -r:System.Data scripts/accounts.cs
    mono "$RUN/accounts.exe" "Server=127.0.0.1,$SQL_PORT;User Id=sa;Password=sa;" 003_time/bin/Debug/net48/Scripts A1 A2
    DATABASE=accounts
fi
cat > "$WEB/portal.local.config" <<CFG
<appSettings>
  <add key="ConnectionString" value="Server=127.0.0.1,$SQL_PORT;Database=$DATABASE;User Id=sa;Password=sa;" />
  <add key="UseCloud" value="$([ -n "${CLOUD:-}" ] && echo true || echo false)" />
  <add key="ClientId" value="${CLOUD:-}" />
  <add key="TempPath" value="$RUN/temp" />
  <add key="PicturesPath" value="$RUN/pictures" />
</appSettings>
CFG

fastcgi-mono-server4 --applications=/:"$WEB" --socket=tcp:127.0.0.1:$FCGI_PORT --logfile="$RUN/fastcgi.log" --loglevels=Standard > "$RUN/fastcgi.out" 2>&1 &
PIDS+=($!)
cat > "$RUN/nginx/nginx.conf" <<CFG
$([ "$(id -u)" = 0 ] && echo "user root;")
pid $RUN/nginx/nginx.pid;
error_log $RUN/nginx/error.log;
events { worker_connections 64; }
http {
    include /etc/nginx/mime.types;
    access_log $RUN/nginx/access.log;
    client_body_temp_path $RUN/nginx/body;
    fastcgi_temp_path $RUN/nginx/fastcgi;
    proxy_temp_path $RUN/nginx/proxy;
    uwsgi_temp_path $RUN/nginx/uwsgi;
    scgi_temp_path $RUN/nginx/scgi;
    server {
        listen 127.0.0.1:$WEB_PORT;
        root $WEB;
        location ~ (^/$|\.(aspx|ascx|axd)$) {
            fastcgi_pass 127.0.0.1:$FCGI_PORT;
            include /etc/nginx/fastcgi_params;
            fastcgi_index Login.aspx;
            fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
            fastcgi_param PATH_INFO "";
        }
    }
}
CFG
nginx -c "$RUN/nginx/nginx.conf" -g 'daemon off;' &
PIDS+=($!)
echo "portal: http://127.0.0.1:$WEB_PORT/ (user admin, password admin); logs in $RUN"
wait
