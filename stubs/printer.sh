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
# cupsd daemonises and takes a moment to answer: try until the printer is the default.
for i in $(seq 1 20); do
  pgrep -x cupsd >/dev/null || cupsd
  if lpstat -r 2>/dev/null | grep -q "is running"; then
    lpstat -p PDF >/dev/null 2>&1 || lpadmin -p PDF -v cups-pdf:/ -E -P /usr/share/ppd/cups-pdf/CUPS-PDF_opt.ppd 2>/dev/null || true
    lpadmin -d PDF 2>/dev/null && lpstat -d | grep -q PDF && exit 0
  fi
  sleep 1
done
echo "printer stand-in: cupsd did not answer" >&2
exit 1
