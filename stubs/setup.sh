#!/bin/bash
# Machine setup for UM001 and its stand-ins (idempotent): packages, the stand-in server's
# certificate trusted system-wide (and so by Mono), and the hosts line for the server names.
set -e
SUDO=""; [ "$(id -u)" = 0 ] || SUDO=sudo
PKGS="mono-complete ca-certificates-mono xvfb gcc libx11-dev libxss-dev openssl fonts-nanum xdotool imagemagick x11-utils rsync psmisc"
missing=""
for p in $PKGS; do dpkg -s "$p" >/dev/null 2>&1 || missing="$missing $p"; done
if [ -n "$missing" ]; then
    $SUDO apt-get update -qq
    DEBIAN_FRONTEND=noninteractive $SUDO apt-get install -y -qq $missing >/dev/null
fi
if [ ! -f /etc/um001/server.pfx ]; then
    $SUDO mkdir -p /etc/um001
    tmp=$(mktemp -d)
    openssl req -x509 -newkey rsa:2048 -nodes -days 3650 -subj "/CN=talk.hospital.example" \
        -addext "subjectAltName=DNS:talk.hospital.example,DNS:talk2.hospital.example" \
        -keyout "$tmp/server.key" -out "$tmp/server.crt" 2>/dev/null
    openssl pkcs12 -export -passout pass: -inkey "$tmp/server.key" -in "$tmp/server.crt" -out "$tmp/server.pfx"
    $SUDO cp "$tmp/server.pfx" "$tmp/server.crt" /etc/um001/
    $SUDO chmod 644 /etc/um001/server.pfx
    $SUDO cp "$tmp/server.crt" /usr/local/share/ca-certificates/um001-talk.crt
    rm -rf "$tmp"
    $SUDO update-ca-certificates >/dev/null 2>&1
fi
grep -q "talk.hospital.example" /etc/hosts || echo "127.0.0.1 talk.hospital.example talk2.hospital.example" | $SUDO tee -a /etc/hosts >/dev/null
