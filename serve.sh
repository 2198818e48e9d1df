#!/bin/bash
# Builds src/ and serves it with fastcgi-mono-server4 behind nginx; "bash serve.sh stop" stops both.
set -e
cd "$(dirname "$0")"
if [ "$1" = stop ]; then
	nginx -p "$PWD" -c nginx.conf -s stop || true
	kill "$(cat /tmp/water-fastcgi.pid)" || true
	exit 0
fi
dotnet build src
fastcgi-mono-server4 /applications=/:"$PWD/src/" /socket=tcp:127.0.0.1:9000 > /tmp/water-fastcgi.log 2>&1 &
echo $! > /tmp/water-fastcgi.pid
nginx -p "$PWD" -c nginx.conf
echo "Open http://127.0.0.1:8080/ManageWaterMeterServiceStatusSetup.aspx"
