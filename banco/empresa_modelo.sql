-- Banco da empresa modelo (MariaDB): pr_empresa_admin_inclui copia este banco para cada nova empresa.
CREATE DATABASE IF NOT EXISTS empresa_modelo CHARACTER SET utf8mb4 COLLATE utf8mb4_general_ci;
USE empresa_modelo;

CREATE TABLE perfil (
  cd_perfil INT PRIMARY KEY,
  ds_perfil VARCHAR(100) NOT NULL
);

CREATE TABLE usuario (
  cd_usuario INT AUTO_INCREMENT PRIMARY KEY,
  ds_email VARCHAR(200) NOT NULL UNIQUE,
  ds_senha VARCHAR(100) NULL,
  cd_perfil INT NULL,
  fg_habilitado TINYINT(1) NOT NULL DEFAULT 1
);

DELIMITER //

CREATE PROCEDURE pr_perfil_seleciona(cd_perfil INT, ds_perfil VARCHAR(100))
BEGIN
  SELECT p.cd_perfil, p.ds_perfil FROM perfil p
    WHERE (cd_perfil IS NULL OR p.cd_perfil = cd_perfil)
      AND (ds_perfil IS NULL OR p.ds_perfil LIKE CONCAT('%', ds_perfil, '%'))
    ORDER BY p.ds_perfil;
END//

-- O xml traz o usuário e, por empresa, o perfil: vale o da empresa cd_empresa_admin
-- (na alteração do usuário ds_senha vem como "remover" e não muda a senha)
CREATE PROCEDURE pr_usuario_admin_sistema_inclui(xml_dados_usuario_admin TEXT, cd_empresa_admin INT)
BEGIN
  INSERT INTO usuario (ds_email, ds_senha, cd_perfil) VALUES (
    ExtractValue(xml_dados_usuario_admin, '//dado_usuario_admin/@ds_email'),
    NULLIF(ExtractValue(xml_dados_usuario_admin, '//dado_usuario_admin/@ds_senha'), 'remover'),
    NULLIF(ExtractValue(xml_dados_usuario_admin,
      '//dado_usuario_empresa_admin[@cd_empresa_admin=$cd_empresa_admin]/@cd_perfil'), ''))
  ON DUPLICATE KEY UPDATE cd_perfil = VALUES(cd_perfil), ds_senha = IFNULL(VALUES(ds_senha), ds_senha);
END//

CREATE PROCEDURE pr_usuario_admin_sistema_altera(xml_dados_usuario_admin TEXT, cd_empresa_admin INT)
BEGIN
  UPDATE usuario SET cd_perfil = NULLIF(ExtractValue(xml_dados_usuario_admin,
      '//dado_usuario_empresa_admin[@cd_empresa_admin=$cd_empresa_admin]/@cd_perfil'), '')
    WHERE ds_email = ExtractValue(xml_dados_usuario_admin, '//dado_usuario_admin/@ds_email');
END//

CREATE PROCEDURE pr_usuario_admin_sistema_exclui(ds_email VARCHAR(200))
BEGIN
  DELETE FROM usuario WHERE usuario.ds_email = ds_email;
END//

CREATE PROCEDURE pr_usuario_habilitar(ds_email VARCHAR(200), fg_habilitado TINYINT(1))
BEGIN
  UPDATE usuario u SET u.fg_habilitado = fg_habilitado WHERE u.ds_email = ds_email;
END//

CREATE PROCEDURE pr_usuario_seleciona(cd_usuario INT, ds_email VARCHAR(200), ds_senha VARCHAR(100),
  cd_perfil INT, fg_habilitado TINYINT(1), ds_nome VARCHAR(200))
BEGIN
  SELECT u.cd_usuario, u.ds_email, u.cd_perfil, u.fg_habilitado FROM usuario u
    WHERE (cd_usuario IS NULL OR u.cd_usuario = cd_usuario)
      AND (ds_email IS NULL OR u.ds_email = ds_email)
      AND (cd_perfil IS NULL OR u.cd_perfil = cd_perfil)
      AND (fg_habilitado IS NULL OR u.fg_habilitado = fg_habilitado);
END//

DELIMITER ;

INSERT INTO perfil (cd_perfil, ds_perfil) VALUES (1, 'Administrador'), (2, 'Operador'), (3, 'Consulta');
INSERT INTO usuario (ds_email, ds_senha, cd_perfil) VALUES
  ('admin@empresa.example', TO_BASE64(UNHEX(SHA1('lormero1'))), 1),
  ('planejamento.um@empresa.example', TO_BASE64(UNHEX(SHA1('lormero1'))), 1);
