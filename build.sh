#!/usr/bin/env bash
# Builds both programs, the stand-ins in stubs/ and the tests, then runs the tests under Mono and Xvfb.
# Usage: bash build.sh          (build and test)
#        bash build.sh --no-test (build only)
set -eo pipefail
cd "$(dirname "$0")"
export MONO_IOMAP=all

dotnet build build/ZalsaRen/ZalsaRen.csproj -nologo -v q
dotnet build build/LanUnitSetting/LanUnitSetting.csproj -nologo -v q
dotnet build tests/Tests.csproj -nologo -v q

[ "${1:-}" = "--no-test" ] && exit 0

runner=$(find "${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net48" -name xunit.console.exe | head -n 1)
xvfb-run -a mono "$runner" tests/bin/Debug/net48/Tests.dll
