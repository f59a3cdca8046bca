#!/usr/bin/env bash
# Starts a private MariaDB server on 127.0.0.1 for the MySql provider, runs the given command with
# the server's connection string in BRILLIANT_MYSQL_CONNECTION, and stops the server when it ends.
#   bash tests/mariadb.sh dotnet test tests/Brilliant.Tests -p:OracleStandIn=true
set -euo pipefail
export PATH="$PATH:/usr/sbin"
dir=$(mktemp -d)
port=$(python3 -c 'import socket; s = socket.socket(); s.bind(("127.0.0.1", 0)); print(s.getsockname()[1])')
mariadb-install-db --user=root --datadir="$dir/data" > "$dir/install.log" 2>&1 || { cat "$dir/install.log"; exit 1; }
mariadbd --user=root --datadir="$dir/data" --socket="$dir/socket" --port="$port" --bind-address=127.0.0.1 > "$dir/server.log" 2>&1 &
pid=$!
trap 'kill "$pid"; wait "$pid" || true; rm -rf "$dir"' EXIT
for _ in $(seq 60); do
  mariadb-admin --socket="$dir/socket" -uroot ping > /dev/null 2>&1 && break
  kill -0 "$pid" 2> /dev/null || { cat "$dir/server.log"; exit 1; }
  sleep 1
done
mariadb --socket="$dir/socket" -uroot -e "CREATE DATABASE brilliant; CREATE USER 'brilliant'@'127.0.0.1' IDENTIFIED BY 'brilliant'; GRANT ALL ON brilliant.* TO 'brilliant'@'127.0.0.1';"
export BRILLIANT_MYSQL_CONNECTION="Server=127.0.0.1;Port=$port;Database=brilliant;Uid=brilliant;Pwd=brilliant"
"$@"
