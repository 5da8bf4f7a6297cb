#!/usr/bin/env bash
# Builds every project and serves the site (src/JSON at /, examples/ at /examples) on
# 127.0.0.1:$PORT (8080 where PORT is unset): nginx in front, fastcgi-mono-server4 on PORT+1.
#   ./site.sh start   build, then (re)start the site
#   ./site.sh stop    stop it
#   ./site.sh test    start it, run all the tests, stop it
set -e
cd "$(dirname "$0")"
root=$PWD
port=${PORT:-8080}
run=/tmp/json-site-$port

stop() {
    [ -f "$run/nginx.pid" ] && nginx -c "$run/nginx.conf" -s quit 2>/dev/null || true
    [ -f "$run/fastcgi.pid" ] && kill "$(cat "$run/fastcgi.pid")" 2>/dev/null || true
    rm -f "$run"/*.pid
}

start() {
    stop
    dotnet build tests/JsonTests
    mkdir -p examples/bin "$run"
    cp src/JsonHelper/bin/Debug/net48/JsonHelper.dll examples/bin/
    cat > "$run/nginx.conf" <<CONF
pid $run/nginx.pid;
error_log $run/error.log;
events {}
http {
    access_log off;
    server {
        listen 127.0.0.1:$port;
        root $root/src/JSON;
        location / {
            include /etc/nginx/fastcgi.conf;
            fastcgi_pass 127.0.0.1:$((port + 1));
        }
    }
}
CONF
    nohup fastcgi-mono-server4 /applications=/:$root/src/JSON,/examples:$root/examples \
        /socket=tcp:127.0.0.1:$((port + 1)) > "$run/fastcgi.log" 2>&1 &
    echo $! > "$run/fastcgi.pid"
    nginx -c "$run/nginx.conf"
    # The first request compiles the site, so wait for the home page to answer.
    for i in $(seq 60); do
        curl -sf -o /dev/null "http://127.0.0.1:$port/" && echo "serving on http://127.0.0.1:$port/" && return
        sleep 2
    done
    echo "the site did not answer; see $run/fastcgi.log" >&2
    return 1
}

case "$1" in
    start) start ;;
    stop) stop ;;
    test) trap stop EXIT; start; dotnet test tests/JsonTests --no-build ;;
    *) echo "usage: $0 start|stop|test" >&2; exit 2 ;;
esac
