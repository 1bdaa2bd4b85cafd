#!/usr/bin/env bash
# Starts the game server stand-in, then the game (host/), and stops the server when the game ends.
set -euo pipefail
cd "$(dirname "$0")/.."
dotnet build stubs/GameServer/GameServer.csproj -v q -nologo >/dev/null
dotnet build host/Host.csproj -v q -nologo >/dev/null
dotnet stubs/GameServer/bin/Debug/net10.0/GameServer.dll &
server=$!
trap 'kill $server 2>/dev/null' EXIT
sleep 1
dotnet host/bin/Debug/net10.0/Host.dll
