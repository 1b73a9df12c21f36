#!/usr/bin/env bash
# Builds the cron job and runs it against stubs/login_api.py; needs root for port 80.
cd "$(dirname "$0")/.."
dotnet build src || exit 1
passed=0 failed=0

# run BODY: starts the stand-in with BODY (none when BODY is empty), runs the program, sets out and code
run() {
  pid=
  if [ -n "$1" ]; then
    python3 stubs/login_api.py "$1" 2>/dev/null & pid=$!
    timeout 15 bash -c 'until (: </dev/tcp/127.0.0.1/80) 2>/dev/null; do sleep 0.2; done'
  fi
  out=$(timeout 15 dotnet src/bin/Debug/net10.0/CronjobAPIWallet.dll </dev/null 2>&1)
  code=$?
  [ -n "$pid" ] && kill $pid && wait $pid 2>/dev/null
}

check() {
  if eval "$2"; then passed=$((passed + 1)); else failed=$((failed + 1)); echo "FAIL: $1 (code $code)"; echo "$out"; fi
}

run "ok UPC-200 done"
check "success counts and waits for the next round" '[ $code = 124 ] && grep -q "^\[1\] \[meltalix\] -> Token success At " <<<"$out"'
run "UPC-401"
check "other body fails and ends" '[ $code = 0 ] && [ "$out" = "[0] [meltalix] -> Token fail" ]'
run ""
check "no server prints an error and waits for the next round" '[ $code = 124 ] && grep -q "^\[0\] \[meltalix\] -> Token error " <<<"$out"'

echo "$passed passed, $failed failed"
[ $failed = 0 ]
