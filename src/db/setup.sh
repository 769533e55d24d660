#!/usr/bin/env bash
# Starts MariaDB when it is not running, makes database crm and user crm, and loads crm.sql.
# Run as root (the sandbox and CI refuse `service`, so mysqld_safe is started by hand).
set -e
here=$(cd "$(dirname "$0")" && pwd)
if ! mysqladmin ping --silent 2>/dev/null; then
  mkdir -p /run/mysqld && chown mysql:mysql /run/mysqld
  [ -d /var/lib/mysql/mysql ] || mysql_install_db --user=mysql >/dev/null
  (mysqld_safe --user=mysql >/dev/null 2>&1 &)
  for i in $(seq 60); do mysqladmin ping --silent 2>/dev/null && break; sleep 1; done
fi
mysql <<SQL
CREATE DATABASE IF NOT EXISTS crm CHARACTER SET utf8mb4 COLLATE utf8mb4_general_ci;
CREATE USER IF NOT EXISTS 'crm'@'localhost' IDENTIFIED BY 'crm';
CREATE USER IF NOT EXISTS 'crm'@'127.0.0.1' IDENTIFIED BY 'crm';
GRANT ALL ON crm.* TO 'crm'@'localhost';
GRANT ALL ON crm.* TO 'crm'@'127.0.0.1';
SQL
mysql --default-character-set=utf8mb4 crm < "$here/crm.sql"
# Mono's file dialogs fall back to ~/Desktop when the folder they last used is gone
mkdir -p "$HOME/Desktop"
# the printer (CUPS with the cups-pdf queue)
bash "$here/printer.sh"
