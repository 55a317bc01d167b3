#!/bin/bash
# Starts or stops a local IMAP server (Debian's dovecot) for runs and tests, from a config of its own:
# 127.0.0.1, port $IMAP_PORT (10143), account tester@example.com with password secret, mail kept under
# $IMAP_DIR, which is emptied at each start. Like a real provider it refuses messages over a size
# limit (64 KB here).
#   bash tools/dovecot.sh start | stop
set -e
DIR=${IMAP_DIR:-/tmp/gmailmigrator-imap}
[ -f "$DIR/dovecot.conf" ] && { doveadm -c "$DIR/dovecot.conf" stop 2>/dev/null || true; }
[ "$1" = stop ] && exit 0
rm -rf "$DIR"
mkdir -p "$DIR/run" "$DIR/mail"
chown nobody "$DIR/mail"
echo "tester@example.com:{PLAIN}secret:65534:65534::$DIR/mail/tester@example.com::" > "$DIR/passwd"
chgrp dovecot "$DIR/passwd"
chmod 640 "$DIR/passwd"
cat > "$DIR/dovecot.conf" <<CONF
protocols = imap
listen = 127.0.0.1
base_dir = $DIR/run
state_dir = $DIR/run
log_path = $DIR/dovecot.log
ssl = no
disable_plaintext_auth = no
passdb {
  driver = passwd-file
  args = $DIR/passwd
}
userdb {
  driver = passwd-file
  args = $DIR/passwd
}
mail_location = sdbox:$DIR/mail/%u
mail_plugins = quota
plugin {
  quota = count:User quota
  quota_vsizes = yes
  quota_max_mail_size = 64k
}
namespace inbox {
  inbox = yes
  separator = /
}
service imap-login {
  inet_listener imap {
    port = ${IMAP_PORT:-10143}
  }
  inet_listener imaps {
    port = 0
  }
}
CONF
dovecot -c "$DIR/dovecot.conf"
