#!/usr/bin/env bash
# Builds the whole solution and runs every test assembly under Mono with xunit's console runner.
# Last line: "N passed, M failed" over all assemblies; exits non-zero on any failure.
set -u
cd "$(dirname "$0")"
dotnet build TurboGCS.sln -clp:ErrorsOnly -v:q || { echo "0 passed, 1 failed"; exit 1; }
runner="$(dotnet nuget locals global-packages --list | sed 's/^global-packages: //')/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
log=$(mktemp)
passed=0; failed=0
for proj in $(dotnet sln TurboGCS.sln list | tr '\\' / | grep -E '^tests/.*\.Tests\.csproj$'); do
  name=$(basename "$proj" .csproj)
  dll="$(dirname "$proj")/bin/Debug/$name.dll"
  # Mono now and then hangs unloading the test domain once every test has finished; the runner
  # is then stopped 30 s after "Finished:" and the tests are counted from its per-test lines.
  mono "$runner" "$dll" -noshadow -verbose >"$log" 2>&1 & pid=$!; waited=0
  while kill -0 $pid 2>/dev/null; do
    sleep 1
    grep -q "^  Finished: " "$log" && waited=$((waited + 1))
    [ $waited -ge 30 ] && { kill -9 $pid; echo "   (runner stopped: it hung unloading the test domain after the tests finished)" >>"$log"; break; }
  done
  wait $pid; rc=$?
  grep -v -E "\[(STARTING|FINISHED)\]" "$log"
  line=$(grep -E "^\s*$name\s+Total:" "$log" | tail -1)
  if [ -n "$line" ]; then
    total=$(echo "$line" | sed -E 's/.*Total: ([0-9]+).*/\1/')
    errs=$(echo "$line" | sed -E 's/.*Errors: ([0-9]+).*/\1/')
    fails=$(echo "$line" | sed -E 's/.*Failed: ([0-9]+).*/\1/')
    skips=$(echo "$line" | sed -E 's/.*Skipped: ([0-9]+).*/\1/')
  elif [ $waited -ge 30 ]; then
    total=$(grep -c "\[FINISHED\]" "$log"); errs=0
    fails=$(grep -c "\[FAIL\]" "$log"); skips=$(grep -c "\[SKIP\]" "$log"); rc=$((fails > 0))
  else failed=$((failed + 1)); continue; fi
  passed=$((passed + total - fails - skips)); failed=$((failed + fails + errs))
  [ $rc -ne 0 ] && [ $((fails + errs)) -eq 0 ] && failed=$((failed + 1))
done
rm -f "$log"
echo "$passed passed, $failed failed"
[ $failed -eq 0 ]
