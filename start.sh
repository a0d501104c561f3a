#!/usr/bin/env bash
# Builds, creates the database when it is absent, starts fastcgi-mono-server4 and nginx on 127.0.0.1,
# prints the screen's address, and stops exactly the two servers it started when it ends (Ctrl-C).
set -euo pipefail
PORT=8080       # nginx, the address to open
FCGI_PORT=9000  # fastcgi-mono-server4, behind nginx
top=$(cd "$(dirname "$0")" && pwd)
web="$top/web"
run="$top/run"
export MONO_IOMAP=all

dotnet build "$top/src" -nologo -v q
mkdir -p "$web/App_Data" "$run"
db="$web/App_Data/UID02140A.db"
[ -f "$db" ] || cat "$top/db/schema.sql" "$top/db/seed.sql" | sqlite3 "$db"

cat > "$run/nginx.conf" <<CONF
worker_processes 1;
pid $run/nginx.pid;
error_log $run/nginx-error.log;
events {}
http {
	access_log off;
	client_body_temp_path $run/body;
	fastcgi_temp_path $run/fastcgi;
	proxy_temp_path $run/proxy;
	uwsgi_temp_path $run/uwsgi;
	scgi_temp_path $run/scgi;
	server {
		listen 127.0.0.1:$PORT;
		root $web;
		location / {
			include /etc/nginx/fastcgi_params;
			fastcgi_param PATH_INFO "";
			fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
			fastcgi_pass 127.0.0.1:$FCGI_PORT;
		}
	}
}
CONF

pids=()
stop() { kill "${pids[@]}" 2>/dev/null || true; wait 2>/dev/null || true; }
trap stop EXIT
trap 'exit 0' INT TERM
fastcgi-mono-server4 /applications=/:"$web"/ /socket=tcp:127.0.0.1:$FCGI_PORT /printlog=False > "$run/fastcgi.log" 2>&1 &
pids+=($!)
nginx -p "$run" -c "$run/nginx.conf" -g 'daemon off;' &
pids+=($!)
echo "UID02140A: http://127.0.0.1:$PORT/UID02140A.ashx?ZZLiveBlock=DEMO  (Ctrl-C stops it)"
wait
