#!/usr/bin/env bash
# ./run.sh       builds the site and serves it on http://127.0.0.1:$PORT/ (default 8080) until stopped,
#                with the mail stand-in on 127.0.0.1:587 writing messages into .run/mail/.
# ./run.sh test  builds it, serves a copy of it on a fresh database and runs the tests against it.
set -e
cd "$(dirname "$0")"
dotnet build src/BELSANIA -nologo -v q
site=$PWD/src/BELSANIA work=$PWD/.run
if [ "$1" = test ]; then
    work=$(mktemp -d) site=$work/site PORT=${PORT:-8081}
    cp -r src/BELSANIA "$site"
    rm -f "$site/App_Data/belsania.db"
fi
PORT=${PORT:-8080}
mkdir -p "$work/mail"
[ -f "$site/App_Data/belsania.db" ] || sqlite3 "$site/App_Data/belsania.db" < "$site/App_Data/schema.sql"
cat > "$work/nginx.conf" <<CONF
daemon off; pid $work/nginx.pid; error_log $work/error.log;
events {}
http {
    access_log off; client_body_temp_path $work; client_max_body_size 4m;
    server {
        listen 127.0.0.1:$PORT; root $site;
        location / {
            include /etc/nginx/fastcgi_params; fastcgi_param PATH_INFO ""; fastcgi_pass 127.0.0.1:$((PORT + 1000));
            fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
        }
    }
}
CONF
openssl req -x509 -newkey rsa:2048 -nodes -subj /CN=localhost -addext subjectAltName=DNS:localhost \
    -keyout "$work/key.pem" -out "$work/cert.pem" 2>/dev/null
# cert-sync adds a certificate before it drops the old one of the same name, which shares its file: run it twice.
for i in 1 2; do cert-sync --user "$work/cert.pem" > /dev/null; done
trap 'kill $(jobs -p) 2>/dev/null; [ "$1" != test ] || rm -rf "$work"' EXIT
node stubs/smtp/server.js "$work" "$work/mail" &
fastcgi-mono-server4 /applications=/:"$site" /socket=tcp:127.0.0.1:$((PORT + 1000)) &
nginx -e "$work/error.log" -c "$work/nginx.conf" &
for i in $(seq 60); do curl -sf -o /dev/null http://127.0.0.1:$PORT/ && break; sleep 2; done
echo "BELSANIA is on http://127.0.0.1:$PORT/"
if [ "$1" = test ]; then
    MAIL_DIR=$work/mail SITE=$site URL=http://127.0.0.1:$PORT python3 -m pytest -q tests
else
    wait
fi
