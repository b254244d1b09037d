#!/bin/sh
# Builds evveTix and its tests, starts a local FTP server (pyftpdlib) and runs the tests under Xvfb.
set -e
cd "$(dirname "$0")/.."
xbuild /nologo /verbosity:quiet tests/evveTix.Tests.csproj
FTPDIR=$(mktemp -d)
PORT=$(/usr/bin/python3 -c 'import socket; s = socket.socket(); s.bind(("127.0.0.1", 0)); print(s.getsockname()[1])')
/usr/bin/python3 -m pyftpdlib -i 127.0.0.1 -p "$PORT" -u evvetix -P geheim -d "$FTPDIR" -w 2> "$FTPDIR.log" &
FTPPID=$!
trap 'kill $FTPPID; rm -rf "$FTPDIR" "$FTPDIR.log"' EXIT
until /usr/bin/python3 -c "import socket; socket.create_connection(('127.0.0.1', $PORT))" 2> /dev/null; do sleep 0.2; done
export EVVETIX_FTP_PORT="$PORT" EVVETIX_FTP_DIR="$FTPDIR" MONO_IOMAP=all
timeout 900 xvfb-run -a nunit-console -nologo -noshadow -noresult bin/Release/evveTix.Tests.dll
