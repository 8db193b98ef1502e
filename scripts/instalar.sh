#!/usr/bin/env bash
# Instala os pacotes Debian de que o lormero precisa (pode rodar de novo).
set -e
pacotes="mono-complete mono-fastcgi-server4 nginx-light mariadb-server python3-aiosmtpd libgdiplus"
faltam=""
for p in $pacotes; do
  dpkg -s "$p" >/dev/null 2>&1 || faltam="$faltam $p"
done
if [ -n "$faltam" ]; then
  # os serviços do sistema não sobem na instalação: iniciar.sh sobe os seus
  politica=""
  if [ ! -e /usr/sbin/policy-rc.d ]; then
    printf '#!/bin/sh\nexit 101\n' > /usr/sbin/policy-rc.d
    chmod +x /usr/sbin/policy-rc.d
    politica=1
  fi
  apt-get update -qq
  DEBIAN_FRONTEND=noninteractive apt-get install -y -qq $faltam
  if [ -n "$politica" ]; then rm -f /usr/sbin/policy-rc.d; fi
fi
