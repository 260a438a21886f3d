#!/bin/bash
# Relay stand-in (stubs/ied/spa): starts the relay's SPA responder (spa_responder.py) on 127.0.0.1.
# Run by stubs/ied/start.sh. Idempotent: a responder started earlier is stopped first (its table
# starts again from values.txt); returns when the responder answers.
# Settings (environment): IED_SPA_PORT (7001, the port of the package's SPA class),
# IED_RUN_DIR (/tmp/ied-standin: spa.pid, spa.log)
set -euo pipefail

HERE="$(cd "$(dirname "${BASH_SOURCE[0]}")" && pwd)"
SPA_PORT="${IED_SPA_PORT:-7001}"
RUN_DIR="${IED_RUN_DIR:-/tmp/ied-standin}"
mkdir -p "$RUN_DIR"

if [ -f "$RUN_DIR/spa.pid" ]; then
    pid="$(cat "$RUN_DIR/spa.pid")"
    if grep -q spa_responder.py "/proc/$pid/cmdline" 2>/dev/null; then
        kill "$pid"
        while kill -0 "$pid" 2>/dev/null; do sleep 0.2; done
    fi
    rm -f "$RUN_DIR/spa.pid"
fi
nohup /usr/bin/python3 "$HERE/spa_responder.py" --host 127.0.0.1 --port "$SPA_PORT" \
    --values "$HERE/values.txt" >>"$RUN_DIR/spa.log" 2>&1 < /dev/null &
echo $! > "$RUN_DIR/spa.pid"
for _ in $(seq 1 50); do
    if (exec 3<>"/dev/tcp/127.0.0.1/$SPA_PORT") 2>/dev/null; then
        echo "SPA responder ready: 127.0.0.1:$SPA_PORT"
        exit 0
    fi
    sleep 0.2
done
echo "relay stand-in: SPA responder did not start, see $RUN_DIR/spa.log" >&2
exit 1
