#!/usr/bin/env bash
# Prepares this Debian 12 machine (as root): packages, MariaDB, CUPS with a PDF printer.
# Idempotent; run by scripts/test.sh and scripts/start.sh.
set -euo pipefail
root=$(cd "$(dirname "${BASH_SOURCE[0]}")/.." && pwd)
log=/tmp/enterprise-setup.log
pkgs="mono-devel libgdiplus xvfb xauth mariadb-server cups printer-driver-cups-pdf poppler-utils fonts-liberation"

# wait for another apt/dpkg run (dpkg lock)
for _ in $(seq 900); do pgrep '^(apt|dpkg)' >/dev/null || break; sleep 1; done
missing=$(for p in $pkgs; do dpkg -s "$p" >/dev/null 2>&1 || echo "$p"; done)
if [ -n "$missing" ]; then
  echo "installing: $missing (log $log)"
  export DEBIAN_FRONTEND=noninteractive
  { apt-get update && apt-get install -y --no-install-recommends $missing; } >>"$log" 2>&1
fi

# MariaDB on 127.0.0.1:3306 (no systemd: start mysqld_safe ourselves)
if ! mysqladmin ping >/dev/null 2>&1; then
  mkdir -p /run/mysqld && chown mysql:mysql /run/mysqld
  setsid nohup mysqld_safe --bind-address=127.0.0.1 --port=3306 </dev/null >>"$log" 2>&1 &
  for _ in $(seq 60); do mysqladmin ping >/dev/null 2>&1 && break; sleep 1; done
  mysqladmin ping >/dev/null
fi
mysql -u root <<'SQL'
CREATE USER IF NOT EXISTS 'enterprise'@'127.0.0.1' IDENTIFIED BY 'enterprise';
CREATE USER IF NOT EXISTS 'enterprise'@'localhost' IDENTIFIED BY 'enterprise';
GRANT ALL PRIVILEGES ON *.* TO 'enterprise'@'127.0.0.1', 'enterprise'@'localhost';
SQL
if [ -f "$root/db/schema.sql" ]; then mysql -u root <"$root/db/schema.sql"; fi

# CUPS with the cups-pdf queue "PDF" as default; every PDF lands in /tmp/cups-pdf
mkdir -p /tmp/cups-pdf && chmod 1777 /tmp/cups-pdf
conf=/etc/cups/cups-pdf.conf
# TitlePref 1: name files after the job title (the PS title comes out garbled), Label 2: add -job_N
for kv in "Out /tmp/cups-pdf" "AnonDirName /tmp/cups-pdf" "AnonUMask 0000" "UserUMask 0000" \
  "TitlePref 1" "Label 2"; do
  grep -qx "$kv" "$conf" || { sed -i "/^${kv%% *} /d" "$conf"; echo "$kv" >>"$conf"; }
done
pgrep -x cupsd >/dev/null || setsid cupsd </dev/null >>"$log" 2>&1
for _ in $(seq 30); do lpstat -r 2>/dev/null | grep -q 'is running' && break; sleep 1; done
if ! lpstat -v PDF >/dev/null 2>&1; then
  ppd=$(lpinfo -m | awk 'tolower($0) ~ /cups-pdf/ {print $1; exit}')
  lpadmin -p PDF -v cups-pdf:/ -E -m "$ppd" 2>>"$log"  # warns: drivers deprecated
fi
# the default gs renderer gives Type 3 fonts that pdftotext cannot read
lpadmin -p PDF -o pdftops-renderer-default=pdftocairo
lpstat -d | grep -q ': PDF$' || lpadmin -d PDF
lpoptions -d PDF >/dev/null
