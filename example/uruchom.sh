#!/usr/bin/env bash
# Builds and starts the example against the SQL Server stand-in (port 14330, database przyklad.db).
set -e
cd "$(dirname "$0")"
dotnet build Przyklad.csproj -v q -nologo
cd bin/Debug/net48
mono SqlServerStandIn.exe 14330 przyklad.db dane.sql &
SERWER=$!
trap 'kill $SERWER' EXIT
sleep 2
if [ -n "${DISPLAY:-}" ]; then MONO_IOMAP=all mono Przyklad.exe; else MONO_IOMAP=all xvfb-run -a mono Przyklad.exe; fi
