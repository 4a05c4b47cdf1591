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

# Mono can abort while a runner exits after a form was made (README): each run's results file decides.
results() {
  python3 - "$@" <<'PY'
import sys, xml.etree.ElementTree as ET
p = f = 0
for name in sys.argv[1:]:
    for a in ET.parse(name).getroot().iter('assembly'):
        p += int(a.get('passed')); f += int(a.get('failed')) + int(a.get('errors', 0))
print('%d passed, %d failed' % (p, f))
sys.exit(1 if f or not p else 0)
PY
}
rm -f tests/bin/*.xml
export FONTCONFIG_FILE="$PWD/build/ZalsaRen/fonts.conf"
# The programs keep their settings and logs under ~/YAESU/SCU-LAN10: the tests get a home of their own.
export HOME=$(mktemp -d)
# Each test class that makes a main window runs in a process of its own (the form's shared buttons go with the
# window; the sound stand-in calls back into the root domain); such a process can abort or hang at its exit
# (README): each runner gets a time limit, and the results files decide.
forms="AudioFormTests MainFormTests MemoryFormTests RadioTests ScopeFormTests SessionFormTests"
xvfb-run -a timeout -k 5 300 mono tests/bin/Debug/net48/xunit.console.exe tests/bin/Debug/net48/Tests.dll -noshadow -noappdomain $(printf -- '-noclass %s ' $forms) -xml tests/bin/main.xml || true
for c in $forms; do
  xvfb-run -a timeout -k 5 180 mono tests/bin/Debug/net48/xunit.console.exe tests/bin/Debug/net48/Tests.dll -noshadow -noappdomain -class $c -xml tests/bin/$c.xml || true
done
# -noshadow: the stand-ins (lib*.so) are found beside the tested assembly; the test starts stubs/lanunit_shell.py
xvfb-run -a mono "$runner" tests/LanUnitSetting.Tests/bin/Debug/net48/LanUnitSetting.Tests.dll -noshadow -xml tests/bin/lanunit.xml || true
results tests/bin/main.xml $(printf 'tests/bin/%s.xml ' $forms) tests/bin/lanunit.xml
