#!/bin/bash
# Runs the service (007) as its users start it, under mono-service, against the SQL Server stand-in (database
# "timetrack", created on the first start), one terminal stand-in (point a Devices row at 127.0.0.1:TERMINAL_PORT)
# and the mail and SMS stand-ins on the ports of 007_timetrack/App.config (2525, 2580; messages in $RUN/mail, $RUN/sms).
# Usage: scripts/run-service.sh [SQL_PORT (14331)] [TERMINAL_PORT (4370)]     (or env SQL_PORT / TERMINAL_PORT)
# Cloud mode: CLOUD=1 scripts/run-service.sh ... runs one service per account of the accounts database "accounts" on the
# same server, which it creates with the accounts A1 and A2 (site databases timetrack_A1, timetrack_A2) if missing.
# Runs until stopped (Ctrl-C / SIGTERM), then stops what it started. Log: 007_timetrack/bin/Debug/net48/Logs/timetrack.log;
# data and stand-in logs in /tmp/timetrack-service.
set -euo pipefail
cd "$(dirname "$0")/.."
BIN=$PWD/007_timetrack/bin/Debug/net48
RUN=/tmp/timetrack-service
SQL_PORT=${1:-${SQL_PORT:-14331}}
TERMINAL_PORT=${2:-${TERMINAL_PORT:-4370}}
mkdir -p "$RUN/db"
PIDS=()
trap 'set +e; [ -n "${OWN_LOCK:-}" ] && [ -f "$RUN/service.lock" ] && kill "$(cat "$RUN/service.lock")" 2>/dev/null; kill "${PIDS[@]}" 2>/dev/null; wait' EXIT
trap 'exit 0' INT TERM

flock /tmp/build.lock dotnet build 007_timetrack/timetrack.csproj -nologo -v q
flock /tmp/build.lock dotnet build stubs/SqlServer -nologo -v q
flock /tmp/build.lock dotnet build stubs/Terminal -nologo -v q
flock /tmp/build.lock dotnet build stubs/SmtpSink -nologo -v q
flock /tmp/build.lock dotnet build stubs/SmsGateway -nologo -v q
dotnet stubs/SqlServer/bin/Debug/net10.0/SqlServer.dll "$SQL_PORT" "$RUN/db" > "$RUN/sqlserver.log" 2>&1 &
PIDS+=($!)
dotnet stubs/Terminal/bin/Debug/net10.0/Terminal.dll "$TERMINAL_PORT" "$RUN/terminal.json" > "$RUN/terminal.log" 2>&1 &
PIDS+=($!)
dotnet stubs/SmtpSink/bin/Debug/net10.0/SmtpSink.dll 2525 "$RUN/mail" > "$RUN/smtp.log" 2>&1 &
PIDS+=($!)
dotnet stubs/SmsGateway/bin/Debug/net10.0/SmsGateway.dll 2580 "$RUN/sms" > "$RUN/sms.log" 2>&1 &
PIDS+=($!)
until grep -q listening "$RUN/sqlserver.log" && grep -q listening "$RUN/terminal.log"; do for p in "${PIDS[@]}"; do kill -0 "$p" || exit 1; done; sleep 0.2; done

SERVER="Server=127.0.0.1,$SQL_PORT;User Id=sa;Password=sa;"
SETTINGS="${SERVER}Database=timetrack;|||False"
if [ -n "${CLOUD:-}" ]; then
    mcs -out:"$RUN/accounts.exe" -r:System.Data scripts/accounts.cs
    mono "$RUN/accounts.exe" "$SERVER" "$BIN/Scripts" A1 A2
    SETTINGS="||${SERVER}Database=accounts;|True"
fi

# The program's settings file, in its own format: AppSettings.txt = site database|(unused)|accounts database|cloud,
# encoded by Globals.Encode with a new key file BrandingItens.dll.
(cd "$BIN" && csharp -r:timetracklogic.dll -r:time.track.utils.dll -e "var keys = new time.track.logic.EncryptDecryptFiles();
System.IO.File.WriteAllBytes(\"BrandingItens.dll\", time.track.logic.EncryptDecryptFiles.Keys);
System.IO.File.WriteAllText(\"AppSettings.txt\", time.track.logic.Globals.Encode(\"$SETTINGS\", \".\"));" > /dev/null)

OWN_LOCK=1
rm -f "$RUN/service.lock"
MONO_IOMAP=all mono-service -l:"$RUN/service.lock" -d:"$BIN" "$BIN/timetrack.exe"
for i in $(seq 50); do [ -s "$RUN/service.lock" ] && break; sleep 0.2; done
echo "service running (pid $(cat "$RUN/service.lock")); SQL Server stand-in on 127.0.0.1:$SQL_PORT, terminal on 127.0.0.1:$TERMINAL_PORT"
echo "log: $BIN/Logs/timetrack.log"
while kill -0 "$(cat "$RUN/service.lock")" 2>/dev/null; do sleep 1; done
