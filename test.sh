#!/usr/bin/env bash
# Builds the whole solution and runs every test assembly under Mono with xunit's console runner.
# Last line: "N passed, M failed" over all assemblies; exits non-zero on any failure.
set -u
cd "$(dirname "$0")"
dotnet build TurboGCS.sln -clp:ErrorsOnly -v:q || { echo "0 passed, 1 failed"; exit 1; }
runner="$(dotnet nuget locals global-packages --list | sed 's/^global-packages: //')/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
passed=0; failed=0
for proj in $(dotnet sln TurboGCS.sln list | tr '\\' / | grep -E '^tests/.*\.Tests\.csproj$'); do
  name=$(basename "$proj" .csproj)
  dll="$(dirname "$proj")/bin/Debug/$name.dll"
  out=$(mono "$runner" "$dll" -noshadow 2>&1); rc=$?
  echo "$out"
  line=$(echo "$out" | grep -E "^\s*$name\s+Total:" | tail -1)
  if [ -z "$line" ]; then failed=$((failed + 1)); continue; fi
  total=$(echo "$line" | sed -E 's/.*Total: ([0-9]+).*/\1/')
  errs=$(echo "$line" | sed -E 's/.*Errors: ([0-9]+).*/\1/')
  fails=$(echo "$line" | sed -E 's/.*Failed: ([0-9]+).*/\1/')
  skips=$(echo "$line" | sed -E 's/.*Skipped: ([0-9]+).*/\1/')
  passed=$((passed + total - fails - skips)); failed=$((failed + fails + errs))
  [ $rc -ne 0 ] && [ $((fails + errs)) -eq 0 ] && failed=$((failed + 1))
done
echo "$passed passed, $failed failed"
[ $failed -eq 0 ]
