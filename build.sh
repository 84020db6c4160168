#!/usr/bin/env bash
# ./build.sh test   builds the solution and runs the tests under Mono
# ./build.sh start  builds the program; on Windows it starts it, here it says where it lies
set -e
cd "$(dirname "$0")"

case "${1:-test}" in
test)
    dotnet build BTPhone.sln -nologo -v q
    packages=$(dotnet nuget locals global-packages -l | sed 's/^[^:]*: *//')
    runner=$(ls "$packages"/xunit.runner.console/2.9.3/tools/net472/xunit.console.exe)
    # The tests save settings: keep Mono's user.config out of the user's own folder.
    export XDG_DATA_HOME=$(mktemp -d) XDG_CONFIG_HOME=$(mktemp -d)
    out=tests/BTPhone.Tests/bin/Debug/net48
    # -noshadow: the Outlook stand-in and the tests read data files beside their assemblies.
    (cd $out && mono "$runner" BTPhone.Tests.dll -noshadow) | tee /tmp/btphone-tests.log
    line=$(grep "Total:" /tmp/btphone-tests.log)
    total=$(echo "$line" | sed 's/.*Total: \([0-9]*\).*/\1/')
    failed=$(echo "$line" | sed 's/.*Failed: \([0-9]*\).*/\1/')
    errors=$(echo "$line" | sed 's/.*Errors: \([0-9]*\).*/\1/')
    echo "$((total - failed)) passed, $failed failed"
    [ "$failed" = 0 ] && [ "$errors" = 0 ]
    ;;
start)
    dotnet build BTPhone/BTPhone.csproj -nologo -v q
    exe=BTPhone/bin/Debug/net48/BTPhone.exe
    case "$(uname -s)" in
    MINGW*|MSYS*|CYGWIN*) "$exe" ;;
    *) echo "Built $exe with its plug-ins, Languages and Skins beside it."
       echo "BTPhone is a WPF program: WPF does not run under Mono, so start BTPhone.exe on Windows (.NET Framework 4.8)." ;;
    esac
    ;;
*)
    echo "usage: ./build.sh test|start" >&2
    exit 2
    ;;
esac
