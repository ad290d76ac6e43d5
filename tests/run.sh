#!/bin/bash
# Builds everything and runs all tests on a clean checkout: installs and starts MariaDB when it is
# missing, creates the test company database, then runs the test project.
set -euo pipefail
root="$(cd "$(dirname "$0")/.." && pwd)"
if ! command -v mariadb >/dev/null 2>&1; then
  apt-get update -qq && DEBIAN_FRONTEND=noninteractive apt-get install -y -qq mariadb-server >/dev/null
fi
if ! mariadb-admin -uroot ping >/dev/null 2>&1; then
  (service mariadb start || (mkdir -p /run/mysqld && chown mysql:mysql /run/mysqld && (mysqld_safe >/dev/null 2>&1 &) && sleep 5)) >/dev/null 2>&1 || true
  for i in $(seq 1 30); do mariadb-admin -uroot ping >/dev/null 2>&1 && break; sleep 1; done
fi
bash "$root/002_FensanixSboLogexData/db/create.sh" "${LOGEX_TEST_DB:-SBO_LOGEX_TEST}"
dotnet build "$root/Fensanix.Sbo.Logex.slnx" -v:q -clp:NoSummary
dotnet test "$root/tests/Fensanix.Sbo.Logex.Tests.csproj" --no-build "$@"
