#!/usr/bin/env bash
# Build-and-test: builds everything, starts the stand-ins and the site, runs the tests against it,
# stops what it started and prints "N passed, N failed". The tests reset the site's setup files.
ROOT=$(cd "$(dirname "$0")" && pwd)
cd "$ROOT"
export DB_DATA="$ROOT/.run/testdata"
rm -rf "$DB_DATA"
./run.sh start || { ./run.sh stop; echo "0 passed, 1 failed"; exit 1; }
dotnet test tests/BoardSite.Tests.csproj -nologo --logger "trx;LogFileName=results.trx" --results-directory "$ROOT/.run/tests" 2>&1 | tee "$ROOT/.run/test.log"
code=${PIPESTATUS[0]}
./run.sh stop
passed=$(grep -o 'passed="[0-9]*"' "$ROOT/.run/tests/results.trx" | head -1 | grep -o '[0-9]*')
failed=$(grep -o 'failed="[0-9]*"' "$ROOT/.run/tests/results.trx" | head -1 | grep -o '[0-9]*')
echo "${passed:-0} passed, ${failed:-1} failed"
exit $code
