#!/usr/bin/env bash
# Builds Back end, its stand-ins in stubs/, the tests and the example, starts the stand-ins on
# loopback with fresh data in a temporary folder, and then runs the tests or the example.
#   ./run.sh test      the tests (net48, under Mono on Linux)
#   ./run.sh example   the example program, under Mono
set -euo pipefail
cd "$(dirname "$0")"

mode=${1:-}
case "$mode" in
    test|example) ;;
    *) echo "usage: ./run.sh test|example" >&2; exit 2 ;;
esac

for project in src/BackEnd.csproj stubs/LineNotifyStub/LineNotifyStub.csproj stubs/SqlServerStub/SqlServerStub.csproj \
               tests/BackEnd.Tests/BackEnd.Tests.csproj example/Example.csproj; do
    dotnet build "$project" -nologo -v quiet
done

work=$(mktemp -d)
pids=()
stop()
{
    for pid in "${pids[@]}"; do
        kill "$pid" 2>/dev/null || true
        wait "$pid" 2>/dev/null || true
    done
    rm -rf "$work"
}
trap stop EXIT

wait_for_port()
{
    for _ in $(seq 1 100); do
        if (echo > "/dev/tcp/127.0.0.1/$1") 2>/dev/null; then return 0; fi
        sleep 0.2
    done
    echo "run.sh: nothing listens on 127.0.0.1:$1" >&2
    return 1
}

line_port=${LINE_NOTIFY_PORT:-18461}
export LINE_NOTIFY_TOKEN_A=token-group-a
export LINE_NOTIFY_TOKEN_B=token-group-b
export LINE_NOTIFY_LOG="$work/line-notify.log"
export LINE_NOTIFY_URL="http://127.0.0.1:$line_port/api/notify"
dotnet stubs/LineNotifyStub/bin/Debug/net10.0/LineNotifyStub.dll "$line_port" "$LINE_NOTIFY_LOG" \
    "$LINE_NOTIFY_TOKEN_A" "$LINE_NOTIFY_TOKEN_B" &
pids+=($!)
wait_for_port "$line_port"

sql_port=${SQLSERVER_PORT:-18433}
dotnet stubs/SqlServerStub/bin/Debug/net10.0/SqlServerStub.dll "$sql_port" "$work/backend.db" \
    src/lib/schema.sql stubs/tracker.sql > "$work/sqlserver.log" &
pids+=($!)
wait_for_port "$sql_port"
export SQLSERVER_CONNECTION="Data Source=127.0.0.1,$sql_port;Initial Catalog=BackEnd;User ID=sa;Password=stand-in;"

export WORK_FOLDER="$work"
if [ "$mode" = test ]; then
    dotnet test tests/BackEnd.Tests/BackEnd.Tests.csproj --no-build -nologo
else
    mono example/bin/Debug/net48/Example.exe
    echo "--- LINE Notify stand-in log ($LINE_NOTIFY_LOG):"
    cat "$LINE_NOTIFY_LOG"
fi
