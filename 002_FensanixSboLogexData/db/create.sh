#!/bin/bash
# Creates (or re-creates) one company database on the local MariaDB that stands in for the ERP's
# database server: the ERP's stand-in tables (stubs/db) and then the add-on's own tables, views and
# seed rows (this folder). Usage: create.sh [companyDb]  (default: SBO_LOGEX). The database user
# sbo/sbo that connection.json names is created too.
set -euo pipefail
here="$(cd "$(dirname "$0")" && pwd)"
root="$(cd "$here/../.." && pwd)"
db="${1:-SBO_LOGEX}"
sql() { mariadb -uroot "$@"; }
sql -e "DROP DATABASE IF EXISTS \`$db\`; CREATE DATABASE \`$db\` CHARACTER SET utf8mb4;
CREATE USER IF NOT EXISTS 'sbo'@'localhost' IDENTIFIED BY 'sbo';
CREATE USER IF NOT EXISTS 'sbo'@'127.0.0.1' IDENTIFIED BY 'sbo';
GRANT ALL ON \`$db\`.* TO 'sbo'@'localhost'; GRANT ALL ON \`$db\`.* TO 'sbo'@'127.0.0.1';"
for f in "$root"/stubs/db/*.sql "$here"/*.sql; do
  [ -e "$f" ] || continue
  sql --init-command="SET SESSION sql_mode='ANSI'" "$db" < "$f"
done
echo "created $db"
