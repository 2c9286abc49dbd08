#!/usr/bin/env bash
# The site and every stand-in beside it, all on 127.0.0.1.
#   ./site.sh install   Debian packages the site needs (apt-get)
#   ./site.sh start     builds, starts the stand-ins, the mail server and the site; prints its address
#   ./site.sh stop      stops them all
#   ./site.sh test      install, start, run all tests, stop
set -u
cd "$(dirname "$0")"
ROOT=$PWD
RUN=$ROOT/.run
SITE_PORT=8080          # the site
DATAHUB_PORT=8081       # stubs/Datahub (DATAHUB web service stand-in)
RECAPTCHA_PORT=8082     # stubs/recaptcha.py (reCAPTCHA stand-in)
SQL_PORT=14330          # stubs/SqlServer (SQL Server stand-in)
export MONO_IOMAP=all

install() {
    local need=""
    for p in mono-fastcgi-server4 mono-mcs libmono-system-web-services4.0-cil libmono-sqlite4.0-cil nginx-light python3-aiosmtpd; do
        dpkg -s "$p" >/dev/null 2>&1 || need="$need $p"
    done
    if [ -n "$need" ]; then
        apt-get update && DEBIAN_FRONTEND=noninteractive apt-get install -y $need || return 1
    fi
}

build() {
    dotnet build src -v q -nologo || return 1
    dotnet build stubs/SqlServer -v q -nologo -o "$RUN/bin/sql" || return 1
}

wait_port() {
    for _ in $(seq 1 120); do
        (exec 3<>"/dev/tcp/127.0.0.1/$1") 2>/dev/null && return 0
        sleep 0.5
    done
    echo "nothing answers on port $1" >&2; return 1
}

start() {
    stop 2>/dev/null
    install && build || return 1
    rm -rf "$RUN/mail" "$RUN/sql" "$RUN/datahub"
    mkdir -p "$RUN/mail/cur" "$RUN/mail/new" "$RUN/mail/tmp" "$RUN/sql" "$RUN/datahub" "$RUN/nginx"
    # mail server: every mail received is kept in the maildir .run/mail; like common servers it takes
    # lines past SMTP's 1000 characters (Mono's SmtpClient sends a base64 body as one line)
    /usr/bin/python3 -c 'import sys, aiosmtpd.smtp, aiosmtpd.main; aiosmtpd.smtp.SMTP.line_length_limit = 65536; aiosmtpd.main.main(sys.argv[1:])' -n -l 127.0.0.1:25 -c aiosmtpd.handlers.Mailbox "$RUN/mail" > "$RUN/smtp.log" 2>&1 &
    echo $! > "$RUN/smtp.pid"
    dotnet "$RUN/bin/sql/SqlServer.dll" 127.0.0.1 $SQL_PORT "$RUN/sql" "$ROOT/stubs/SqlServer" > "$RUN/sql.log" 2>&1 &
    echo $! > "$RUN/sql.pid"
    /usr/bin/python3 stubs/recaptcha.py 127.0.0.1 $RECAPTCHA_PORT > "$RUN/recaptcha.log" 2>&1 &
    echo $! > "$RUN/recaptcha.pid"
    DATAHUB_DB="$RUN/datahub/datahub.db" fastcgi-mono-server4 /applications=/:"$ROOT/stubs/Datahub" /socket=tcp:127.0.0.1:9001 > "$RUN/datahub.log" 2>&1 &
    echo $! > "$RUN/datahub.pid"
    fastcgi-mono-server4 /applications=/:"$ROOT/src" /socket=tcp:127.0.0.1:9000 > "$RUN/site.log" 2>&1 &
    echo $! > "$RUN/site.pid"
    sed -e "s#@RUN@#$RUN#g" -e "s#@ROOT@#$ROOT#g" -e "s#@SITE_PORT@#$SITE_PORT#g" -e "s#@DATAHUB_PORT@#$DATAHUB_PORT#g" nginx.conf > "$RUN/nginx/nginx.conf"
    nginx -c "$RUN/nginx/nginx.conf" -p "$RUN/nginx" || return 1
    for p in 25 $SQL_PORT $RECAPTCHA_PORT 9000 9001 $SITE_PORT $DATAHUB_PORT; do wait_port $p || return 1; done
    # the first request compiles the site; wait for it
    curl -s -o /dev/null --max-time 300 "http://127.0.0.1:$SITE_PORT/Default.aspx"
    curl -s -o /dev/null --max-time 300 "http://127.0.0.1:$DATAHUB_PORT/Service1.asmx"
    echo "The site is at http://127.0.0.1:$SITE_PORT/"
}

stop() {
    [ -f "$RUN/nginx/nginx.pid" ] && nginx -c "$RUN/nginx/nginx.conf" -p "$RUN/nginx" -s stop 2>/dev/null
    for f in "$RUN"/*.pid; do
        [ -f "$f" ] || continue
        kill "$(cat "$f")" 2>/dev/null
        rm -f "$f"
    done
    pkill -f "fastcgi-mono-server4.exe /applications=/:$ROOT/" 2>/dev/null
    return 0
}

run_tests() {
    start || { stop; return 1; }
    SITE_URL="http://127.0.0.1:$SITE_PORT" MAIL_DIR="$RUN/mail" SQL_DIR="$RUN/sql" DATAHUB_DB="$RUN/datahub/datahub.db" \
        dotnet test tests -nologo
    local rc=$?
    stop
    return $rc
}

case "${1:-}" in
    install) install ;;
    start) start ;;
    stop) stop ;;
    test) run_tests ;;
    *) echo "usage: $0 install|start|stop|test" >&2; exit 2 ;;
esac
