#!/usr/bin/env bash
# Runs the tests (under a virtual X display); output also goes to /tmp/enterprise-test.log.
set -euo pipefail
cd "$(dirname "$0")/.."
scripts/setup.sh
xvfb-run -a dotnet test tests/Enterprise.Tests/Enterprise.Tests.csproj 2>&1 | tee /tmp/enterprise-test.log
