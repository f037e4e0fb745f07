#!/usr/bin/env bash
# Starts the program: the server stand-in (unless one already answers on SERVER_PORT) and the
# example's player with http_proxy pointing at it. Type the player's commands; quit ends it.
set -eu
cd "$(dirname "$0")"
PORT=${SERVER_PORT:-8765}
dotnet build -v q --nologo >/dev/null
if ! (exec 3<>/dev/tcp/127.0.0.1/$PORT) 2>/dev/null; then
  dotnet stubs/Server/bin/Debug/net10.0/Server.dll --port "$PORT" --content src/version > /tmp/avatartool-server.log 2>&1 &
  sleep 2
fi
http_proxy=http://127.0.0.1:$PORT exec dotnet example/bin/Debug/net10.0/Example.dll "$@"
