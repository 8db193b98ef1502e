#!/usr/bin/env bash
# Instala os pacotes Debian de que o lormero precisa (pode rodar de novo).
set -e
pacotes="mono-complete mono-fastcgi-server4 nginx-light mariadb-server python3-aiosmtpd libgdiplus"
faltam=""
for p in $pacotes; do
  dpkg -s "$p" >/dev/null 2>&1 || faltam="$faltam $p"
done
if [ -n "$faltam" ]; then
  apt-get update -qq
  DEBIAN_FRONTEND=noninteractive apt-get install -y -qq $faltam
fi
