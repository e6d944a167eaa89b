#!/bin/sh
# Local mail servers for the Rebex stand-in / 004 network tests: dovecot (IMAP 143, POP3 110, STARTTLS with a
# self-signed certificate) and exim4 (SMTP 25), all on 127.0.0.1 only. Test mailbox: mailtest / mailtest,
# address mailtest@localhost (mbox /var/mail/mailtest, which exim4 writes and dovecot reads as INBOX).
# TLS: IMAPS 993, POP3S 995, STARTTLS on 143/110 (exim4 has no TLS/AUTH: send unauthenticated, OutNeedsAuth off).
# No systemd: the daemons are started with their init scripts. Idempotent.
set -e
export DEBIAN_FRONTEND=noninteractive
apt-get install -y --no-install-recommends dovecot-imapd dovecot-pop3d exim4-daemon-light openssl >/dev/null
# exim4's Debian default ('local' delivery only, listening on 127.0.0.1 and ::1), plus one local domain with a dot:
# the account wizard takes only such addresses, so its test account is mailtest@localhost.localdomain.
c=/etc/exim4/update-exim4.conf.conf
grep -q "localhost.localdomain" $c || sed -i "s/^dc_other_hostnames='\(.*\)'/dc_other_hostnames='\1;localhost.localdomain'/; s/^dc_other_hostnames=';/dc_other_hostnames='/" $c
update-exim4.conf
id mailtest >/dev/null 2>&1 || useradd -m -s /usr/sbin/nologin mailtest
echo 'mailtest:mailtest' | chpasswd
[ -f /var/mail/mailtest ] || install -o mailtest -g mail -m 600 /dev/null /var/mail/mailtest
if [ ! -f /etc/dovecot/private/dovecot.pem ]; then
  openssl req -new -x509 -nodes -days 3650 -subj /CN=localhost \
    -keyout /etc/dovecot/private/dovecot.key -out /etc/dovecot/private/dovecot.pem 2>/dev/null
  chmod 600 /etc/dovecot/private/dovecot.key
fi
# Let Mono trust the test certificate (CN=localhost), so that TLS logins to "localhost" pass the code's own verifier.
cert-sync /etc/dovecot/private/dovecot.pem >/dev/null
cat > /etc/dovecot/local.conf <<'CONF'
listen = 127.0.0.1
protocols = imap pop3
mail_location = mbox:~/mail:INBOX=/var/mail/%u
ssl = yes
ssl_cert = </etc/dovecot/private/dovecot.pem
ssl_key = </etc/dovecot/private/dovecot.key
disable_plaintext_auth = no
auth_mechanisms = plain login
CONF
/etc/init.d/exim4 restart >/dev/null
/etc/init.d/dovecot restart >/dev/null
