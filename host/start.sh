#!/usr/bin/env bash
# The start: builds and starts the stand-in login and game servers (stubs/Server) and the program
# (host/), which then reads commands from standard input: click NAME, type NAME TEXT, wait N,
# show, quit. Arguments go to the servers (e.g. --tutorial -1 for accounts that have done their
# lessons); LOGIN_PORT must match the servers' --login-port if that is changed.
set -e
cd "$(dirname "$0")/.."
dotnet build stubs/Server/Server.csproj -v q --nologo >&2
dotnet build host/Host.csproj -v q --nologo >&2
dotnet stubs/Server/bin/Debug/net10.0/StandInServer.dll "$@" &
server=$!
trap 'kill $server 2>/dev/null' EXIT
dotnet host/bin/Debug/net10.0/Host.dll
