#!/usr/bin/env bash
# Builds every part and runs the tests under Mono.
set -e
cd "$(dirname "$0")"
dotnet build Project.slnx -nologo -v q
export MONO_IOMAP=all
mono ~/.nuget/packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe tests/bin/Debug/net48/Tests.dll
