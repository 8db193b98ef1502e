#!/usr/bin/env bash
# Compila, sobe tudo numa pasta de dados nova e temporária, roda os testes e para o que subiu.
set -u
RAIZ=$(cd "$(dirname "$0")/.." && pwd)
export LORMERO_DADOS=$(mktemp -d /tmp/lormero-teste.XXXXXX)
trap 'bash "$RAIZ/scripts/parar.sh"; rm -rf "$LORMERO_DADOS"' EXIT

if ! bash "$RAIZ/scripts/iniciar.sh"; then
  echo "falha ao iniciar o ambiente"
  tail -n 30 "$LORMERO_DADOS"/*.log 2>/dev/null
  echo "0 passed, 1 failed"
  exit 1
fi

dotnet test "$RAIZ/tests/lormero.Tests.csproj" -nologo 2>&1 | tee "$LORMERO_DADOS/testes.txt"
status=${PIPESTATUS[0]}
resumo=$(grep -E "(Passed|Failed)!" "$LORMERO_DADOS/testes.txt" | tail -1)
passaram=$(echo "$resumo" | sed -n 's/.*Passed: *\([0-9]*\).*/\1/p')
falharam=$(echo "$resumo" | sed -n 's/.*Failed: *\([0-9]*\),.*/\1/p')
[ $status -ne 0 ] && [ -z "$falharam" ] && falharam=1
echo "${passaram:-0} passed, ${falharam:-0} failed"
exit $status
