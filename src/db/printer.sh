#!/usr/bin/env bash
# Starts CUPS when it is not running and adds the cups-pdf queue PDF, the printer that stands in for a real one
# (its PDF files land in ~/PDF). The program prints to the system's default printer, so PDF becomes the default
# unless one is set already (`lpadmin -d NAME` names another). Run as root (the sandbox and CI refuse `service`).
set -e
if ! lpstat -r 2>/dev/null | grep -q "is running"; then
  cupsd
  for i in $(seq 30); do lpstat -r 2>/dev/null | grep -q "is running" && break; sleep 1; done
fi
lpstat -v PDF >/dev/null 2>&1 || lpadmin -p PDF -v cups-pdf:/ -E -P /usr/share/ppd/cups-pdf/CUPS-PDF_noopt.ppd 2>/dev/null
lpstat -d 2>/dev/null | grep -q "system default destination:" || lpadmin -d PDF
