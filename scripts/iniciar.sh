#!/usr/bin/env bash
# Compila e sobe o lormero: os dois MariaDB (produção 127.0.0.1, homologação 127.0.0.2), o SMTP
# de teste, o fastcgi-mono-server4 e o nginx em http://127.0.0.1:8080/.
# LORMERO_DADOS escolhe a pasta dos dados (padrão: .dados na raiz); os bancos são criados na primeira vez.
set -e
RAIZ=$(cd "$(dirname "$0")/.." && pwd)
DADOS=${LORMERO_DADOS:-$RAIZ/.dados}
WEB=$RAIZ/002_lormero/src/lormero
for prog in mono mariadbd nginx fastcgi-mono-server4; do
  command -v $prog >/dev/null || { bash "$RAIZ/scripts/instalar.sh"; break; }
done
/usr/bin/python3 -c "import aiosmtpd" 2>/dev/null || bash "$RAIZ/scripts/instalar.sh"
mkdir -p "$DADOS" /var/tmp/lormero/arquivos /var/tmp/lormero/vss/desenvolvimento /var/tmp/lormero/vss/teste /var/tmp/lormero/vss/producao

# os processos do nginx (usuário nobody) gravam na pasta de dados
chmod 755 "$DADOS"

dotnet build "$RAIZ/002_lormero/lormero.csproj" -nologo -v q
dotnet build "$RAIZ/003_lormeroWebControls/exemplo/exemplo.csproj" -nologo -v q

# $1 nome, $2 ip, $3 senha do usuário lormero, $4 ds_banco da empresa modelo
iniciar_banco() {
  local pasta=$DADOS/mariadb-$1 sock=$DADOS/mariadb-$1.sock novo=0
  if [ ! -d "$pasta/mysql" ]; then
    mariadb-install-db --user=root --datadir="$pasta" --auth-root-authentication-method=socket >/dev/null
    novo=1
  fi
  mariadbd --user=root --datadir="$pasta" --socket="$sock" --bind-address=$2 --port=3306 \
    --pid-file="$DADOS/mariadb-$1.pid" --log-error="$DADOS/mariadb-$1.log" --skip-name-resolve \
    --character-set-server=utf8mb4 --collation-server=utf8mb4_general_ci &
  for i in $(seq 60); do mariadb -S "$sock" -uroot -e "SELECT 1" >/dev/null 2>&1 && break; sleep 1; done
  if [ $novo = 1 ]; then
    {
      echo "DELETE FROM mysql.global_priv WHERE User = ''; FLUSH PRIVILEGES;"
      echo "SET @ds_banco_modelo = '$4', @pasta_vss = '/var/tmp/lormero/vss/';"
      cat "$RAIZ/banco/empresa_modelo.sql" "$RAIZ/banco/lormero.sql"
      [ "$1" = producao ] && cat "$RAIZ/banco/lormero_interno.sql"
      echo "CREATE USER 'lormero'@'%' IDENTIFIED BY '$3';"
      echo "GRANT ALL PRIVILEGES ON lormero.* TO 'lormero'@'%';"
      [ "$1" = producao ] && echo "GRANT ALL PRIVILEGES ON lormero_interno.* TO 'lormero'@'%';"
      echo "CREATE USER 'user_bd'@'%' IDENTIFIED BY 'SENHA_BANCO';"
      echo "GRANT ALL PRIVILEGES ON *.* TO 'user_bd'@'%';"
    } | mariadb -S "$sock" -uroot
  fi
}
iniciar_banco producao 127.0.0.1 SENHA_PRODUCAO 'dvmiC3GjtKVbZJ5p0iOVZ5Iagvv8c0htKtI36pC9DqcGZcVOBVQWvFTj+K3wNlNCs2kIgqyoowW4VbSmJBHM9GUKLZK9MhjjM8s+dOGFJ1np2QkprRyv5qiT+npsSIzm/JY1CCEfb64='
iniciar_banco homologacao 127.0.0.2 SENHA_HOMOLOGACAO 'dvmiC3GjtKWZNpGWcXEpR5Iagvv8c0htKtI36pC9DqcGZcVOBVQWvFTj+K3wNlNCs2kIgqyoowW4VbSmJBHM9GUKLZK9MhjjM8s+dOGFJ1np2QkprRyv5qiT+npsSIzm/JY1CCEfb64='

# SMTP de teste: cada mensagem vira um arquivo em $DADOS/correio/new
mkdir -p "$DADOS/correio/tmp" "$DADOS/correio/new" "$DADOS/correio/cur"
/usr/bin/python3 -m aiosmtpd -n -l 127.0.0.1:587 -c aiosmtpd.handlers.Mailbox "$DADOS/correio" \
  > "$DADOS/smtp.log" 2>&1 &
echo $! > "$DADOS/smtp.pid"

MONO_IOMAP=all fastcgi-mono-server4 /applications=/:"$WEB" /socket=tcp:127.0.0.1:9000 > "$DADOS/fastcgi.log" 2>&1 &
echo $! > "$DADOS/fastcgi.pid"

cat > "$DADOS/nginx.conf" <<NGINX
pid $DADOS/nginx.pid;
error_log $DADOS/nginx-erro.log;
events {}
http {
  access_log off;
  client_max_body_size 20m;
  client_body_temp_path $DADOS/nginx-corpo;
  fastcgi_temp_path $DADOS/nginx-fastcgi;
  server {
    listen 127.0.0.1:8080;
    charset utf-8;
    root $WEB;
    location / {
      include /etc/nginx/fastcgi_params;
      fastcgi_index Default.aspx;
      fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
      fastcgi_param PATH_INFO "";
      fastcgi_pass 127.0.0.1:9000;
    }
  }
}
NGINX
nginx -c "$DADOS/nginx.conf"

for i in $(seq 120); do
  curl -sf -o /dev/null http://127.0.0.1:8080/Default.aspx && break
  sleep 1
done
echo "lormero em http://127.0.0.1:8080/  (login admin@empresa.example, senha lormero1)"
