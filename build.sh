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
dotnet build tests/LanUnitSetting.Tests/LanUnitSetting.Tests.csproj -nologo -v q

# Stand-ins for Windows DLLs (stubs/*.c, see README.md): Mono loads Foo.dll as libFoo.so beside the .exe.
# A stub names the libraries it links with on a line "// LIBS: ...".
for out in build/ZalsaRen/bin/Debug/net48 build/LanUnitSetting/bin/Debug/net48 tests/bin/Debug/net48 tests/LanUnitSetting.Tests/bin/Debug/net48; do
  for c in stubs/*.c; do
    [ -e "$c" ] || continue
    gcc -shared -fPIC -O2 -o "$out/lib$(basename "$c" .c).so" "$c" $(sed -n 's#^// LIBS: ##p' "$c") -lpthread
  done
done

[ "${1:-}" = "--no-test" ] && exit 0

runner=$(find "${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net48" -name xunit.console.exe | head -n 1)
# The code finds img_res\ beside the running program (VBX.App.Path): run the runner from the tests' folder.
cp -n "$(dirname "$runner")"/* tests/bin/Debug/net48/
FONTCONFIG_FILE="$PWD/build/ZalsaRen/fonts.conf" xvfb-run -a mono tests/bin/Debug/net48/xunit.console.exe tests/bin/Debug/net48/Tests.dll -noshadow -noclass MainFormTests -noclass ScopeFormTests
# The main window's tests run the whole form in the runner's own domain (the sound stand-in calls back into it).
# The process can abort while it exits after the form was made (README): the results file decides.
rm -f tests/bin/mainform.xml
FONTCONFIG_FILE="$PWD/build/ZalsaRen/fonts.conf" xvfb-run -a mono tests/bin/Debug/net48/xunit.console.exe tests/bin/Debug/net48/Tests.dll -noshadow -noappdomain -class MainFormTests -xml tests/bin/mainform.xml || true
grep -q 'failed="0"' tests/bin/mainform.xml && grep -q 'errors="0"' tests/bin/mainform.xml && ! grep -q 'total="0"' tests/bin/mainform.xml
# The scope's form test: a main window of its own, in a process of its own (the form's shared buttons go with it).
rm -f tests/bin/scope.xml
FONTCONFIG_FILE="$PWD/build/ZalsaRen/fonts.conf" xvfb-run -a mono tests/bin/Debug/net48/xunit.console.exe tests/bin/Debug/net48/Tests.dll -noshadow -noappdomain -class ScopeFormTests -xml tests/bin/scope.xml || true
grep -q '<assembly [^>]* total="1" passed="1"' tests/bin/scope.xml
# -noshadow: the stand-ins (lib*.so) are found beside the tested assembly; the test starts stubs/lanunit_shell.py
xvfb-run -a mono "$runner" tests/LanUnitSetting.Tests/bin/Debug/net48/LanUnitSetting.Tests.dll -noshadow
