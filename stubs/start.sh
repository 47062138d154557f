#!/usr/bin/env bash
# Starts the site stand-ins: MariaDB from Debian's packages (installed where missing) with the site's database,
# created with the values of src/EnterAccount.cs and loaded afresh from src/schema.sql and stubs/site.sql,
# then the JSON API stand-in on 127.0.0.1:6565. Safe to run twice.
set -euo pipefail
cd "$(dirname "$0")/.."

if ! command -v mariadbd >/dev/null; then
  apt-get update
  DEBIAN_FRONTEND=noninteractive apt-get install -y mariadb-server
fi
if ! mariadb-admin ping --silent 2>/dev/null; then
  service mariadb start
fi

value() { sed -n "s/^ *$1 = \"\(.*\)\";/\1/p" src/EnterAccount.cs; }
db=$(value database); user=$(value uid); password=$(value password)
mariadb <<SQL
CREATE DATABASE IF NOT EXISTS \`$db\` DEFAULT CHARSET utf8mb4;
CREATE USER IF NOT EXISTS '$user'@'localhost' IDENTIFIED BY '$password';
CREATE USER IF NOT EXISTS '$user'@'127.0.0.1' IDENTIFIED BY '$password';
GRANT ALL ON \`$db\`.* TO '$user'@'localhost';
GRANT ALL ON \`$db\`.* TO '$user'@'127.0.0.1';
SQL
mariadb "$db" < src/schema.sql
mariadb "$db" < stubs/site.sql

api() { curl -s -o /dev/null -f -X POST http://127.0.0.1:6565/Main; }
if ! api; then
  dotnet build stubs/ApiServer -c Release -v q -nologo
  nohup dotnet stubs/ApiServer/bin/Release/net10.0/ApiServer.dll > /tmp/api-server.log 2>&1 &
  for _ in $(seq 60); do api && break; sleep 1; done
  api || { cat /tmp/api-server.log; exit 1; }
fi
echo "site stand-ins ready: database $db, API on http://127.0.0.1:6565"
