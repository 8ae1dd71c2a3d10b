#!/usr/bin/env bash
# Builds the three parts and starts the stand-ins of stubs/ and the site on http://127.0.0.1:8080/.
#   ./run.sh          build and start, then wait (Ctrl-C stops everything)
#   ./run.sh start    build and start in the background
#   ./run.sh stop     stop what start started
set -e
ROOT=$(cd "$(dirname "$0")" && pwd)
RUN=$ROOT/.run
PORT=${PORT:-8080}
DB_PORT=${DB_PORT:-1433}
DB_USER=${DB_USER:-sa}
DB_PASSWORD=${DB_PASSWORD:-PelmeLor#1}
DB_DATA=${DB_DATA:-$RUN/sqldata}
MAIL_DIR=${MAIL_DIR:-$RUN/mail}
export MONO_IOMAP=all

build() {
	dotnet build "$ROOT/003_PelmeLor/PelmeLor.csproj" -nologo -v q
	dotnet build "$ROOT/002_SydeNix/SydeNix.csproj" -nologo -v q
	dotnet build "$ROOT/stubs/SqlServer/SqlServer.csproj" -nologo -v q
	dotnet build "$ROOT/stubs/Smtp/Smtp.csproj" -nologo -v q
}

stop() {
	for f in "$RUN"/*.pid; do
		[ -f "$f" ] && kill "$(cat "$f")" 2>/dev/null || true
		rm -f "$f"
	done
	[ -f "$RUN/nginx.conf" ] && nginx -c "$RUN/nginx.conf" -p "$RUN" -s stop 2>/dev/null || true
}

wait_port() {
	for i in $(seq 1 120); do
		(echo > /dev/tcp/127.0.0.1/$1) 2>/dev/null && return 0
		sleep 0.5
	done
	echo "port $1 did not open" >&2; return 1
}

start() {
	stop
	mkdir -p "$RUN/logs"
	build
	dotnet "$ROOT/stubs/SqlServer/bin/Debug/net10.0/SqlServer.dll" --port "$DB_PORT" --user "$DB_USER" \
		--password "$DB_PASSWORD" --data "$DB_DATA" > "$RUN/logs/sqlserver.log" 2>&1 &
	echo $! > "$RUN/sqlserver.pid"
	dotnet "$ROOT/stubs/Smtp/bin/Debug/net10.0/Smtp.dll" --port 25 --dir "$MAIL_DIR" > "$RUN/logs/smtp.log" 2>&1 &
	echo $! > "$RUN/smtp.pid"
	fastcgi-mono-server4 /applications=/:"$ROOT/site" /socket=tcp:127.0.0.1:9000 \
		/logfile="$RUN/logs/fastcgi.log" > "$RUN/logs/fastcgi.out" 2>&1 &
	echo $! > "$RUN/fastcgi.pid"
	cat > "$RUN/nginx.conf" <<CONF
pid $RUN/nginx.pid;
error_log $RUN/logs/error.log;
events {}
http {
	access_log $RUN/logs/access.log;
	client_max_body_size 50m;
	# Mono names no charset in Content-Type; every page of the site is UTF-8 (the RSS names its own).
	charset utf-8;
	charset_types text/html;
	client_body_temp_path $RUN/tmp;
	fastcgi_temp_path $RUN/tmp;
	server {
		listen 127.0.0.1:$PORT;
		# The board summaries fetch the site's own RSS at http://<host>/ without a port.
		listen 127.0.0.1:80;
		root $ROOT/site;
		location / {
			include /etc/nginx/fastcgi_params;
			fastcgi_param PATH_INFO "";
			fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
			fastcgi_read_timeout 300;
			fastcgi_pass 127.0.0.1:9000;
		}
	}
}
CONF
	mkdir -p "$RUN/tmp"
	nginx -c "$RUN/nginx.conf" -p "$RUN"
	wait_port "$DB_PORT"
	wait_port 25
	wait_port 9000
	wait_port "$PORT"
	echo "Admin site: http://127.0.0.1:$PORT/sydenix/Login.aspx"
	echo "Database (SQL Server stand-in): server 127.0.0.1,$DB_PORT, user $DB_USER, password $DB_PASSWORD"
	echo "Mail sink: 127.0.0.1:25, messages kept in $MAIL_DIR"
	echo "Board site: http://127.0.0.1:$PORT/PelmeLor/NBBoardMain.aspx?bno=001001"
}

case "${1:-}" in
	start) start ;;
	stop) stop ;;
	build) build ;;
	*) start; trap stop EXIT INT TERM; echo "Ctrl-C stops the site."; while sleep 3600; do :; done ;;
esac
