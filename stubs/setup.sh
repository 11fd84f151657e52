#!/usr/bin/env bash
# Stand-in setup (idempotent): a test CA that Mono trusts, the certificates of the web-service and
# printer stand-ins, and /etc/hosts lines that point the web services' host names at this machine.
set -euo pipefail
here=$(cd "$(dirname "$0")" && pwd)
certs="$here/certs"
mkdir -p "$certs"
# The host names the code names for the web services; each is answered by the stand-in on 127.0.0.1.
HOSTS="downloads.vendor.example downloads.example support.vendor.example telemetry-service.example pie.telemetry-service.example stage.telemetry-service.example stateapi.standin.example"

if [ ! -f "$certs/ca.crt" ]; then
    openssl req -x509 -newkey rsa:2048 -nodes -days 3650 -subj "/CN=Standin Test CA $(date +%s%N)" \
        -keyout "$certs/ca.key" -out "$certs/ca.crt" 2>/dev/null
fi
make_cert() { # name, subjectAltName list
    [ -f "$certs/$1.pfx" ] && grep -qF "$2" "$certs/$1.ext" 2>/dev/null && return 0  # made again when a name is added
    openssl req -newkey rsa:2048 -nodes -subj "/CN=$1" -keyout "$certs/$1.key" -out "$certs/$1.csr" 2>/dev/null
    printf 'subjectAltName=%s\nbasicConstraints=CA:FALSE\nextendedKeyUsage=serverAuth\n' "$2" > "$certs/$1.ext"
    openssl x509 -req -in "$certs/$1.csr" -CA "$certs/ca.crt" -CAkey "$certs/ca.key" -CAcreateserial \
        -days 3650 -extfile "$certs/$1.ext" -out "$certs/$1.crt" 2>/dev/null
    openssl pkcs12 -export -passout pass: -keypbe PBE-SHA1-3DES -certpbe PBE-SHA1-3DES -macalg sha1 \
        -inkey "$certs/$1.key" -in "$certs/$1.crt" -out "$certs/$1.pfx"
}
san="DNS:localhost,IP:127.0.0.1"
for h in $HOSTS; do san="$san,DNS:$h"; done
make_cert web "$san"
make_cert printer "DNS:localhost,IP:127.0.0.2,IP:127.0.0.3,IP:127.0.0.4,IP:127.0.0.5"

# The download hosts' files (stubs/content, read by the web-services stand-in) from the committed text tree.
mkdir -p "$here/content" && cp -r "$here/WebServices/content/." "$here/content/"

# Mono reads its own trust store: add the test CA to it.
cert-sync --user "$certs/ca.crt" >/dev/null 2>&1 || cert-sync "$certs/ca.crt" >/dev/null 2>&1 || true

for h in $HOSTS; do
    grep -qE "^127\.0\.0\.1[[:space:]]+$h\$" /etc/hosts || echo "127.0.0.1 $h" >> /etc/hosts
done
# The state API (SelvoNia.AWS) is reached through the code's own test override in Mono's registry.
csharp -e 'var k = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(@"Software\" + (System.Environment.Is64BitOperatingSystem ? @"Wow6432Node\" : "") + @"MellaDor\HPSATest"); if (k.GetValue("StateApiHost") == null) { k.SetValue("StateApiHost", "stateapi.standin.example/svl"); k.SetValue("StateApiKey", "standin-state-key"); } k.Close();'
echo "stand-in setup done: $certs"
