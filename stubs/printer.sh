#!/bin/bash
# Printer stand-in: these machines have no printer, so Debian's CUPS with its PDF printer
# (printer-driver-cups-pdf) is set up as the default printer. What is printed lands as a PDF
# in ~/PDF of the user that cupsd runs the job for (root: /root/PDF).
set -e
need=""
for p in cups printer-driver-cups-pdf; do dpkg -s "$p" >/dev/null 2>&1 || need="$need $p"; done
if [ -n "$need" ]; then
  apt-get update -qq && DEBIAN_FRONTEND=noninteractive apt-get install -y -qq $need >/dev/null
fi
pgrep -x cupsd >/dev/null || cupsd
for i in 1 2 3 4 5 6 7 8 9 10; do lpstat -r 2>/dev/null | grep -q "is running" && break; sleep 1; done
if ! lpstat -p PDF >/dev/null 2>&1; then
  lpadmin -p PDF -v cups-pdf:/ -E -P /usr/share/ppd/cups-pdf/CUPS-PDF_opt.ppd
fi
lpadmin -d PDF
