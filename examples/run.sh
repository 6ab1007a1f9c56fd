#!/usr/bin/env bash
# Starts the game as the README says: builds the host, starts the local analytics collector and
# A/B test server (stand-ins in stubs/Servers), runs the host on an input script (default
# examples/start.txt) and stops both servers. The player's data lives in MK_PERSISTENT_DATA_PATH
# (default .persistent/ in the repository), so a second run finds the world the first one left.
# MK_ABTEST_TESTS and MK_ABTEST_STATE name the A/B server's test list and state file.
# MK_ANALYTICS_URL and MK_ABTEST_URL, when set, are kept (e.g. to run the game with a server down).
# Exits with the host's exit code.
set -euo pipefail
root="$(cd "$(dirname "$0")/.." && pwd)"
script="$(realpath "${1:-$root/examples/start.txt}")"
build="${MK_BUILD_DIR:-$root/.build}"
export MK_PERSISTENT_DATA_PATH="${MK_PERSISTENT_DATA_PATH:-$root/.persistent}"
mkdir -p "$MK_PERSISTENT_DATA_PATH"
collector_port="${MK_COLLECTOR_PORT:-5081}"
abtest_port="${MK_ABTEST_PORT:-5082}"

for project in examples/Host/Host.csproj stubs/Servers/Collector/Collector.csproj stubs/Servers/ABTestServer/ABTestServer.csproj; do
    dotnet build "$root/$project" -o "$build/$(basename "$project" .csproj)" -nologo -v q >/dev/null
done

# Each server's output goes to a log beside the build; a server is up once its log says it listens
# (no connection is made to it while it starts).
collector_log="$build/collector.log"
abtest_log="$build/abtest.log"
dotnet "$build/Collector/Collector.dll" --port "$collector_port" --file "$MK_PERSISTENT_DATA_PATH/collector-events.jsonl" >"$collector_log" 2>&1 &
collector_pid=$!
dotnet "$build/ABTestServer/ABTestServer.dll" --port "$abtest_port" --tests "${MK_ABTEST_TESTS:-$root/stubs/Servers/ABTestServer/abtests.sample.json}" --state "${MK_ABTEST_STATE:-$MK_PERSISTENT_DATA_PATH/abtest_state.json}" >"$abtest_log" 2>&1 &
abtest_pid=$!
trap 'kill "$collector_pid" "$abtest_pid" 2>/dev/null || true; wait 2>/dev/null || true; cat "$collector_log" "$abtest_log" 2>/dev/null || true' EXIT

for log in "$collector_log" "$abtest_log"; do
    for _ in $(seq 300); do
        grep -q "listening" "$log" 2>/dev/null && break
        sleep 0.1
    done
done

export MK_ANALYTICS_URL="${MK_ANALYTICS_URL:-http://127.0.0.1:$collector_port}"
export MK_ABTEST_URL="${MK_ABTEST_URL:-http://127.0.0.1:$abtest_port}"
dotnet "$build/Host/Host.dll" "$script"
