#!/usr/bin/env bash
# Builds the program and its tests and runs every test under Mono; exits non-zero when a build
# step or a test fails. Installs what is missing first and starts the exchange stand-in.
set -euo pipefail
cd "$(dirname "$0")/.."

packages="mono-devel libmono-system-windows-forms4.0-cil libmono-system-web-services4.0-cil libmono-system-web4.0-cil ca-certificates-mono xvfb xauth openssl"
missing=""
for package in $packages; do
    dpkg -s "$package" >/dev/null 2>&1 || missing="$missing $package"
done
if [ -n "$missing" ]; then
    apt-get update
    DEBIAN_FRONTEND=noninteractive apt-get install -y $missing
fi

display_answers() {
    python3 -c "import socket; socket.socket(socket.AF_UNIX).connect('/tmp/.X11-unix/X99')" 2>/dev/null
}
if [ -z "${DISPLAY:-}" ]; then
    export DISPLAY=:99
    if ! display_answers; then
        Xvfb :99 -screen 0 1280x1024x24 >/dev/null 2>&1 &
        for _ in $(seq 50); do display_answers && break; sleep 0.1; done
    fi
fi

dotnet build tests/RalviDor.Tests/RalviDor.Tests.csproj
bash stubs/exchange/start

packages_folder=$(dotnet nuget locals global-packages --list | sed 's/^global-packages: //')
set +e
mono "$packages_folder/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe" \
    tests/RalviDor.Tests/bin/Debug/net48/RalviDor.Tests.dll -parallel none | tee /tmp/ralvidor-tests.log
status=${PIPESTATUS[0]}
set -e
sed -n 's/.*Total: \([0-9]*\), Errors: \([0-9]*\), Failed: \([0-9]*\), Skipped: \([0-9]*\).*/\1 \2 \3 \4/p' /tmp/ralvidor-tests.log |
    while read -r total errors failed skipped; do
        echo "$((total - errors - failed - skipped)) passed, $((errors + failed)) failed, $skipped skipped"
    done
exit "$status"
