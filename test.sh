#!/usr/bin/env bash
# Builds the solution, starts the test database and runs the tests under Mono with xunit's net48 console runner.
set -eo pipefail
cd "$(dirname "$0")"
dotnet build Alvorio.slnx -nologo -v q
Alvorio.PingBiao.QingBiao/db/start.sh
runner="${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
set +e
mono "$runner" tests/bin/Debug/net48/Alvorio.Tests.dll | tee /tmp/alvorio-tests.log
rc=${PIPESTATUS[0]}
set -e
sed -n 's/.*Total: \([0-9]*\), Errors: \([0-9]*\), Failed: \([0-9]*\), Skipped: \([0-9]*\).*/\1 \2 \3 \4/p' /tmp/alvorio-tests.log |
  while read -r total errors failed skipped; do
    echo "tests: $((total - errors - failed - skipped)) passed, $((errors + failed)) failed, $skipped skipped"
  done
exit $rc
