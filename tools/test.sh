#!/bin/bash
# Installs what is missing (Debian packages), starts the local IMAP server, builds and runs the
# tests under Xvfb, and stops the server again.
set -e
cd "$(dirname "$0")/.."
missing=$(for p in mono-complete xvfb xauth libgdiplus dovecot-imapd; do dpkg -s $p >/dev/null 2>&1 || echo $p; done)
if [ -n "$missing" ]; then
    apt-get update -q
    DEBIAN_FRONTEND=noninteractive apt-get install -y -q $missing
fi
bash tools/dovecot.sh start
trap 'bash tools/dovecot.sh stop' EXIT
xvfb-run -a dotnet test tests
