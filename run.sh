#!/usr/bin/env bash
# Builds the solution, starts the API server stand-in on a loopback port, and runs the app in the
# phone stand-in against it, reading commands from standard input; the server stops when the app
# quits. Settings: PORT (default 5055), FASHIONAPP_DATA (the phone's local store folder).
set -euo pipefail
cd "$(dirname "$0")"
PORT="${PORT:-5055}"
dotnet build FashionApp.sln -v q -nologo >&2
dotnet stubs/ShopApi/bin/Debug/net10.0/ShopApi.dll "http://127.0.0.1:$PORT/" >&2 &
server=$!
trap 'kill $server 2>/dev/null' EXIT
sleep 1
export FASHIONAPP_API_BASE="http://127.0.0.1:$PORT/api/"
export XDG_DATA_HOME="${FASHIONAPP_DATA:-$PWD/.local-data}"
dotnet stubs/PhoneHost/bin/Debug/net10.0/PhoneHost.dll
