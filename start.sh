#!/bin/sh
# Starts the server stand-in and the example together; the server stops when the example ends.
set -e
cd "$(dirname "$0")"
dotnet build stubs/Server --nologo -v q
dotnet build example --nologo -v q
dotnet stubs/Server/bin/Debug/net10.0/Server.dll &
server=$!
trap 'kill $server 2>/dev/null' EXIT
dotnet example/bin/Debug/net10.0/Example.dll
