#!/usr/bin/env bash
# Builds src/ and the tests, then runs the tests under Mono.
set -euo pipefail
cd "$(dirname "$0")/.."
dotnet build tests/ZoteroToolbar.Tests.csproj -nologo -v q
mono "${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe" \
    tests/bin/Debug/net48/ZoteroToolbar.Tests.dll
