#!/usr/bin/env bash
# Para o que o iniciar.sh subiu, pelos PIDs que ele gravou.
RAIZ=$(cd "$(dirname "$0")/.." && pwd)
DADOS=${LORMERO_DADOS:-$RAIZ/.dados}
for f in nginx fastcgi smtp mariadb-producao mariadb-homologacao; do
  [ -f "$DADOS/$f.pid" ] || continue
  pid=$(cat "$DADOS/$f.pid")
  pkill -P "$pid" 2>/dev/null
  kill "$pid" 2>/dev/null
  for i in $(seq 30); do kill -0 "$pid" 2>/dev/null || break; sleep 1; done
  rm -f "$DADOS/$f.pid"
done
