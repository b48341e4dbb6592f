#!/usr/bin/env bash
# Builds src/ and the tests, starts the Zotero stand-in, runs the tests under Mono, then stops it.
set -euo pipefail
cd "$(dirname "$0")/.."
dotnet build tests/ZoteroToolbar.Tests.csproj -nologo -v q
node stubs/zotero/server.js &
zotero=$!
trap 'kill $zotero' EXIT
for i in $(seq 50); do (echo > /dev/tcp/127.0.0.1/23119) 2>/dev/null && break; sleep 0.2; done
mono "${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe" \
    tests/bin/Debug/net48/ZoteroToolbar.Tests.dll
