#!/bin/bash
# Relay stand-in (stubs/ied): starts the stand-in for the relay (IED) on this machine.
#   - PostgreSQL (Debian's) on 127.0.0.1 with the relay's databases vardata, dynamic, runtime and
#     actlog, freshly loaded from db/*.schema.sql and db/*.seed.sql on every run;
#   - db/case_proxy.py between the driver and PostgreSQL: column names in their declared case;
#   - the ODBC DSN the package connects through (unixODBC, Debian's odbc-postgresql driver);
#   - the relay's FTP server (ftp_server.py, pyftpdlib) on a fresh copy of ftp/;
#   - the SPA responder, if stubs/ied/spa/ provides one (see "SPA responder" below).
# Idempotent; returns when everything answers. Runs as root (PostgreSQL runs as user postgres).
# Needs: apt-get install postgresql odbc-postgresql unixodbc python3-pyftpdlib
#
# Settings (environment, all optional):
#   IED_DB_USER / IED_DB_PASSWORD  the package's user and password before encoding
#                                  (DataHelper's default: Administrator / Administrator)
#   IED_DSN_NAMES                  DSN names to register, "<DSN Name>_<MemDbDriver.Version>" of
#                                  ConnPackConfigV13.xml (default IEDMemDb_1)
#   IED_DB_PORT                    port of db/case_proxy.py, which the DSN names (5442)
#   IED_FTP_PORT                   FTP port, as //FTP/FTPInfo/@Port of the IED description (2121)
#   IED_FTP_USER / IED_FTP_PASSWORD  FTP login (Administrator / Administrator)
#   IED_RUN_DIR                    served FTP copy, logs, pid file (/tmp/ied-standin)
set -euo pipefail

HERE="$(cd "$(dirname "${BASH_SOURCE[0]}")" && pwd)"
DB_USER="${IED_DB_USER:-Administrator}"
DB_PASSWORD="${IED_DB_PASSWORD:-Administrator}"
DSN_NAMES="${IED_DSN_NAMES:-IEDMemDb_1}"
DB_PORT="${IED_DB_PORT:-5442}"
FTP_PORT="${IED_FTP_PORT:-2121}"
FTP_USER="${IED_FTP_USER:-Administrator}"
FTP_PASSWORD="${IED_FTP_PASSWORD:-Administrator}"
RUN_DIR="${IED_RUN_DIR:-/tmp/ied-standin}"
DATABASES="vardata dynamic runtime actlog"

mkdir -p "$RUN_DIR"

# ---------------------------------------------------------------- PostgreSQL
PG_VERSION="$(ls /usr/lib/postgresql | sort -V | tail -n 1)"
if ! pg_lsclusters -h | awk -v v="$PG_VERSION" '$1 == v && $2 == "main" { found = 1 } END { exit !found }'; then
    pg_createcluster "$PG_VERSION" main >/dev/null
fi
if ! pg_lsclusters -h | awk -v v="$PG_VERSION" '$1 == v && $2 == "main" && $4 == "online" { found = 1 } END { exit !found }'; then
    pg_ctlcluster "$PG_VERSION" main start
fi
PG_PORT="$(pg_lsclusters -h | awk -v v="$PG_VERSION" '$1 == v && $2 == "main" { print $3 }')"
for _ in $(seq 1 30); do
    pg_isready -q -h 127.0.0.1 -p "$PG_PORT" && break
    sleep 1
done
pg_isready -h 127.0.0.1 -p "$PG_PORT" >/dev/null

psql_as_postgres() {
    PGOPTIONS="-c client_min_messages=warning" runuser -u postgres -- psql -X -q -v ON_ERROR_STOP=1 -p "$PG_PORT" "$@"
}

# The package sends UID=[<base64 of user>];PWD=[<base64 of password>] (Utilities.Helper DataHelper.
# BuildDSNConnectString); the driver passes both on as they stand, brackets included, so the
# role and its password are named exactly so.
DB_ROLE="[$(printf '%s' "$DB_USER" | base64 -w 0)]"
DB_ROLE_PASSWORD="[$(printf '%s' "$DB_PASSWORD" | base64 -w 0)]"
psql_as_postgres -d postgres -v role="$DB_ROLE" -v pw="$DB_ROLE_PASSWORD" <<'SQL'
SELECT format('CREATE ROLE %I LOGIN', :'role')
 WHERE NOT EXISTS (SELECT 1 FROM pg_roles WHERE rolname = :'role') \gexec
SELECT format('ALTER ROLE %I LOGIN PASSWORD %L', :'role', :'pw') \gexec
SQL

for db in $DATABASES; do
    psql_as_postgres -d postgres -c "DROP DATABASE IF EXISTS $db WITH (FORCE)" -c "CREATE DATABASE $db"
    cat "$HERE/db/text_plus.sql" "$HERE/db/$db.schema.sql" "$HERE/db/$db.seed.sql" | psql_as_postgres -d "$db"
    psql_as_postgres -d "$db" -v role="$DB_ROLE" <<'SQL'
SELECT format('GRANT ALL ON ALL TABLES IN SCHEMA public TO %I', :'role') \gexec
SQL
done

# ---------------------------------------------------------------- column-name case
stop_pid() {
    if [ -f "$RUN_DIR/$1.pid" ]; then
        pid="$(cat "$RUN_DIR/$1.pid")"
        if grep -q "$2" "/proc/$pid/cmdline" 2>/dev/null; then
            kill "$pid"
            while kill -0 "$pid" 2>/dev/null; do sleep 0.2; done
        fi
        rm -f "$RUN_DIR/$1.pid"
    fi
}
stop_pid db case_proxy.py
nohup /usr/bin/python3 "$HERE/db/case_proxy.py" --port "$DB_PORT" --pg-port "$PG_PORT" "$HERE"/db/*.schema.sql \
    >>"$RUN_DIR/db.log" 2>&1 < /dev/null &
echo $! > "$RUN_DIR/db.pid"
for _ in $(seq 1 50); do
    (exec 3<>"/dev/tcp/127.0.0.1/$DB_PORT") 2>/dev/null && break
    sleep 0.2
done

# ---------------------------------------------------------------- ODBC
DRIVER="PostgreSQL Unicode"
if ! odbcinst -q -d -n "$DRIVER" >/dev/null 2>&1; then
    printf '[%s]\nDescription=PostgreSQL ODBC driver (Unicode version)\nDriver=%s\n' \
        "$DRIVER" "$(dpkg -L odbc-postgresql | grep '/psqlodbcw\.so$' | head -n 1)" > "$RUN_DIR/driver.ini"
    odbcinst -i -d -f "$RUN_DIR/driver.ini" >/dev/null
fi
# TextAsLongVarchar=0: text columns reach .NET as VARCHAR, not LONGVARCHAR; OdbcCommandBuilder
# leaves long columns out of key comparisons and would find no key column to update by.
for dsn in $DSN_NAMES; do
    odbcinst -u -s -l -n "$dsn" >/dev/null 2>&1 || true
    printf '[%s]\nDescription=Relay stand-in databases (stubs/ied)\nDriver=%s\nServername=127.0.0.1\nPort=%s\nTextAsLongVarchar=0\n' \
        "$dsn" "$DRIVER" "$DB_PORT" > "$RUN_DIR/dsn.ini"
    odbcinst -i -s -l -f "$RUN_DIR/dsn.ini" >/dev/null
    # The connect string in the package's own form must reach every database.
    for db in $DATABASES; do
        echo "SELECT 1" | isql -b -k "DSN=$dsn;DATABASE=$db;SERVER=127.0.0.1;UID=$DB_ROLE;PWD=$DB_ROLE_PASSWORD" >/dev/null
    done
done

# ---------------------------------------------------------------- FTP
stop_pid ftp ftp_server.py
nohup /usr/bin/python3 "$HERE/ftp_server.py" --source "$HERE/ftp" --serve "$RUN_DIR/ftp" \
    --host 127.0.0.1 --port "$FTP_PORT" --user "$FTP_USER" --password "$FTP_PASSWORD" \
    --log "$RUN_DIR/ftp.log" >>"$RUN_DIR/ftp.log" 2>&1 < /dev/null &
echo $! > "$RUN_DIR/ftp.pid"
ftp_ready=""
for _ in $(seq 1 50); do
    if banner="$( (exec 3<>"/dev/tcp/127.0.0.1/$FTP_PORT" && head -c 3 <&3) 2>/dev/null)" && [ "$banner" = "220" ]; then
        ftp_ready=1
        break
    fi
    sleep 0.2
done
if [ -z "$ftp_ready" ]; then
    echo "relay stand-in: FTP server did not start, see $RUN_DIR/ftp.log" >&2
    exit 1
fi

# ---------------------------------------------------------------- SPA responder
# >>> SPA responder: stubs/ied/spa/ (written separately). If it provides an executable
# >>> spa/start.sh, it is run here; it must be idempotent and return when the responder answers.
if [ -x "$HERE/spa/start.sh" ]; then
    "$HERE/spa/start.sh"
fi
# <<< SPA responder

echo "relay stand-in ready: PostgreSQL 127.0.0.1:$PG_PORT (through 127.0.0.1:$DB_PORT) (${DATABASES// /, }), DSN ${DSN_NAMES}, FTP 127.0.0.1:$FTP_PORT"
