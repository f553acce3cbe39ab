#!/usr/bin/env bash
# Builds every part, starts the SQL Server replacement on a fresh database and the web application and runs the tests under Mono.
set -e
cd "$(dirname "$0")"
dotnet build Project.slnx -nologo -v q
export MONO_IOMAP=all
db=$(mktemp -u /tmp/contract-XXXX.db)
dotnet stubs/TdsServer/bin/Debug/net10.0/TdsServer.dll --port 1433 --db "$db" --schema 006_Sydarioextjsdocs/db/schema.sql &
server=$!
sleep 2
(cd 006_Sydarioextjsdocs/src && exec mono bin/WebHost.exe 8080) &
web=$!
trap 'kill $server $web; rm -f "$db"' EXIT
sleep 3
mono ~/.nuget/packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe tests/bin/Debug/net48/Tests.dll
