#!/usr/bin/env bash
# Builds the product, lays out the site in .site/ and serves it on http://127.0.0.1:PORT
# (fastcgi-mono-server4 behind nginx). PORT: first argument, else $PORT, else 8080.
# Stops both servers when it is stopped (Ctrl-C or a signal).
set -euo pipefail
cd "$(dirname "$0")"
PORT="${1:-${PORT:-8080}}"
FASTCGI_PORT=$((PORT + 1000))
SITE="$PWD/.site"

dotnet build src/CALRIBEX.LANVARO.csproj -c Release -nologo -v quiet >/dev/null
dotnet build stubs/ApplicationModel/ApplicationModel.csproj -c Release -nologo -v quiet >/dev/null
mkdir -p "$SITE/bin" "$SITE/App_Data" "$SITE/logs"
cp src/Web.config "$SITE/Web.config"
cp src/bin/Release/net48/*.dll stubs/ApplicationModel/bin/Release/net48/ApplicationModel.dll "$SITE/bin/"

cat > "$SITE/nginx.conf" <<CONF
worker_processes 1;
pid $SITE/logs/nginx.pid;
error_log $SITE/logs/nginx-error.log;
events { worker_connections 64; }
http {
    access_log off;
    client_body_temp_path $SITE/logs;
    fastcgi_temp_path $SITE/logs;
    server {
        listen 127.0.0.1:$PORT;
        root $SITE;
        location / {
            include /etc/nginx/fastcgi_params;
            fastcgi_param PATH_INFO "";
            fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
            fastcgi_pass 127.0.0.1:$FASTCGI_PORT;
        }
    }
}
CONF

export MONO_IOMAP=all MONO_URI_DOTNETRELATIVEORABSOLUTE=true
fastcgi-mono-server4 /applications=/:"$SITE" /socket=tcp:127.0.0.1:$FASTCGI_PORT /loglevels=Error >"$SITE/logs/fastcgi.log" 2>&1 &
FASTCGI_PID=$!
nginx -c "$SITE/nginx.conf" -g 'daemon off;' &
NGINX_PID=$!
trap 'kill $NGINX_PID $FASTCGI_PID 2>/dev/null; wait 2>/dev/null' EXIT INT TERM
echo "Serving http://127.0.0.1:$PORT/"
wait -n $FASTCGI_PID $NGINX_PID
