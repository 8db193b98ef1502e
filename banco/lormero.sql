-- Banco administrativo lormero (MariaDB). Roda como root; @ds_banco_modelo traz a string de
-- conexão criptografada do banco da empresa modelo neste servidor.
CREATE DATABASE IF NOT EXISTS lormero CHARACTER SET utf8mb4 COLLATE utf8mb4_general_ci;
USE lormero;

CREATE TABLE admin_segmento_empresa (
  cd_admin_segmento_empresa INT AUTO_INCREMENT PRIMARY KEY,
  ds_segmento_empresa VARCHAR(100) NOT NULL,
  ds_pasta VARCHAR(100) NULL
);

CREATE TABLE empresa_admin (
  cd_empresa_admin INT AUTO_INCREMENT PRIMARY KEY,
  cd_empresa_admin_matriz INT NULL,
  ds_empresa VARCHAR(200) NOT NULL,
  ds_pasta VARCHAR(100) NOT NULL,
  ds_banco VARCHAR(500) NULL,
  ds_banco_oledb VARCHAR(500) NULL,
  ds_banco_nfe VARCHAR(500) NULL,
  nr_maximo_usuario INT NULL,
  cd_admin_segmento_empresa INT NULL,
  ind_tipo_faturamento INT NULL,
  ind_atividade INT NULL,
  fg_utiliza_indexacao_cambial TINYINT(1) NOT NULL DEFAULT 0,
  fg_beneficiadora TINYINT(1) NULL,
  fg_beneficiada TINYINT(1) NULL,
  fg_controla_sessao TINYINT(1) NOT NULL DEFAULT 1,
  cd_empresa_modelo INT NULL,
  ds_implantador VARCHAR(200) NULL,
  ds_usuario_inclusao VARCHAR(200) NULL,
  dt_inclusao DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
);

CREATE TABLE usuario_admin (
  cd_usuario_admin INT AUTO_INCREMENT PRIMARY KEY,
  ds_email VARCHAR(200) NOT NULL UNIQUE,
  ds_senha VARCHAR(100) NOT NULL,
  fg_habilitado TINYINT(1) NOT NULL DEFAULT 1,
  fg_bloqueado TINYINT(1) NOT NULL DEFAULT 0,
  nr_tentativas INT NOT NULL DEFAULT 0,
  dt_inclusao DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  cd_usuario_admin_inclusao INT NULL,
  cd_usuario_admin_alteracao INT NULL
);

CREATE TABLE usuario_admin_empresa (
  cd_usuario_admin INT NOT NULL,
  cd_empresa_admin INT NOT NULL,
  cd_perfil INT NULL,
  fg_padrao TINYINT(1) NOT NULL DEFAULT 0,
  PRIMARY KEY (cd_usuario_admin, cd_empresa_admin)
);

CREATE TABLE usuario_admin_filtro_ip (
  cd_usuario_admin INT NOT NULL,
  nr_filtro_ip VARCHAR(50) NOT NULL
);

CREATE TABLE status_chamado (
  cd_status INT PRIMARY KEY,
  ds_status VARCHAR(100) NOT NULL
);

CREATE TABLE chamado (
  bg_id INT PRIMARY KEY,
  ds_chamado VARCHAR(300) NOT NULL,
  cd_status INT NOT NULL,
  cd_empresa_admin INT NULL
);

CREATE TABLE solicitacao_mudanca (
  cd_solicitacao_mudanca INT PRIMARY KEY,
  ind_status_mudanca INT NULL,
  ds_titulo_email VARCHAR(300) NULL,
  ds_solicitacao_mudanca TEXT NULL,
  ind_fg_avisa_cliente TINYINT(1) NOT NULL DEFAULT 0,
  ind_tipo_solicitacao_mudanca INT NULL,
  fg_objeto_classe TINYINT(1) NOT NULL DEFAULT 0,
  fg_objeto_pagina TINYINT(1) NOT NULL DEFAULT 0,
  fg_objeto_coluna TINYINT(1) NOT NULL DEFAULT 0,
  fg_objeto_tabela TINYINT(1) NOT NULL DEFAULT 0,
  fg_objeto_procedure TINYINT(1) NOT NULL DEFAULT 0,
  ds_infornacao_interna TEXT NULL,
  cd_bug_id INT NULL,
  ds_arquivo_script VARCHAR(300) NULL,
  cd_usuario_admin_responsavel INT NULL,
  cd_usuario_admin_aprovador INT NULL,
  cd_usuario_inclusao INT NULL,
  dt_inclusao DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  cd_usuario_alteracao INT NULL,
  dt_alteracao DATETIME NULL
);

CREATE TABLE solicitacao_mudanca_chamado (
  cd_solicitacao_mudanca INT NOT NULL,
  bg_id INT NOT NULL
);

CREATE TABLE solicitacao_mudanca_empresa (
  cd_solicitacao_mudanca INT NOT NULL,
  cd_empresa_admin INT NOT NULL
);

CREATE TABLE parametro (
  cd_parametro INT AUTO_INCREMENT PRIMARY KEY,
  ds_Caminha_Ftp_Producao VARCHAR(300) NULL,
  ds_Usuario_Ftp_Producao VARCHAR(100) NULL,
  ds_Senha_Usuario_Ftp_Producao VARCHAR(100) NULL,
  ds_Caminho_Ftp_Teste VARCHAR(300) NULL,
  ds_Usuario_Ftp_Teste VARCHAR(100) NULL,
  ds_Senha_Usuario_Ftp_Teste VARCHAR(100) NULL,
  ds_Caminho_Ftp_Contingencia VARCHAR(300) NULL,
  ds_Usuario_Ftp_Contingencia VARCHAR(100) NULL,
  ds_Senha_Usuario_Ftp_Contingencia VARCHAR(100) NULL,
  ds_Caminho_Vss_Desenvolvimento VARCHAR(300) NULL,
  ds_Usuario_Vss_Desenvolvimento VARCHAR(100) NULL,
  ds_Senha_Usuario_Vss_Desenvolvimento VARCHAR(100) NULL,
  ds_Caminho_VSS_Teste VARCHAR(300) NULL,
  ds_Usuario_VSS_Teste VARCHAR(100) NULL,
  ds_Senha_Usuario_VSS_Teste VARCHAR(100) NULL,
  ds_Caminho_Vss_Producao VARCHAR(300) NULL,
  ds_Usuario_Vss_Producao VARCHAR(100) NULL,
  ds_Senha_Usuario_Vss_Producao VARCHAR(100) NULL
);

DELIMITER //

-- Ordenação vinda da tela: só nomes de coluna, opcionalmente "desc"
CREATE FUNCTION fn_ordem(sort VARCHAR(100), padrao VARCHAR(100)) RETURNS VARCHAR(100) DETERMINISTIC
BEGIN
  IF TRIM(IFNULL(sort, '')) REGEXP '^[A-Za-z_]+( (asc|desc|ASC|DESC))?$' THEN
    RETURN TRIM(sort);
  END IF;
  RETURN padrao;
END//

-- Valor de um atributo do xml; ExtractValue não decodifica as entidades que o XmlWriter escreve
CREATE FUNCTION fn_xml(xml TEXT, caminho VARCHAR(300)) RETURNS TEXT DETERMINISTIC
BEGIN
  RETURN NULLIF(REPLACE(REPLACE(REPLACE(REPLACE(REPLACE(REPLACE(REPLACE(REPLACE(
    ExtractValue(xml, caminho), '&#xD;', '\r'), '&#xA;', '\n'), '&#x9;', '\t'), '&lt;', '<'), '&gt;', '>'),
    '&quot;', '"'), '&apos;', ''''), '&amp;', '&'), '');
END//

-- Página da tabela temporária tmp_pagina, na ordem pedida, e em seguida o total
CREATE PROCEDURE pr_paginar(sort VARCHAR(100), padrao VARCHAR(100), pageNumber INT, pageSize INT)
BEGIN
  DECLARE v_tamanho INT DEFAULT IFNULL(pageSize, 10);
  DECLARE v_inicio INT DEFAULT (GREATEST(IFNULL(pageNumber, 1), 1) - 1) * v_tamanho;
  DECLARE v_ordem VARCHAR(100) DEFAULT fn_ordem(sort, padrao);
  EXECUTE IMMEDIATE CONCAT('SELECT * FROM tmp_pagina ORDER BY ', v_ordem, ' LIMIT ?, ?')
    USING v_inicio, v_tamanho;
  SELECT COUNT(*) AS total FROM tmp_pagina;
  DROP TEMPORARY TABLE tmp_pagina;
END//

-- Cria o banco `novo` copiando tabelas, dados e procedures do banco `modelo`
CREATE PROCEDURE pr_clona_banco(modelo VARCHAR(100), novo VARCHAR(100))
BEGIN
  DECLARE v_fim INT DEFAULT 0;
  DECLARE v_nome VARCHAR(200);
  DECLARE v_param TEXT;
  DECLARE v_corpo LONGTEXT;
  DECLARE c_tabelas CURSOR FOR SELECT table_name FROM information_schema.tables
    WHERE table_schema = modelo AND table_type = 'BASE TABLE';
  DECLARE c_procs CURSOR FOR SELECT name, CONVERT(param_list USING utf8mb4), CONVERT(body USING utf8mb4)
    FROM mysql.proc WHERE db = modelo AND type = 'PROCEDURE';
  DECLARE CONTINUE HANDLER FOR NOT FOUND SET v_fim = 1;

  SET modelo = REPLACE(modelo, '`', ''), novo = REPLACE(novo, '`', '');
  EXECUTE IMMEDIATE CONCAT('CREATE DATABASE `', novo, '` CHARACTER SET utf8mb4');
  OPEN c_tabelas;
  tabelas: LOOP
    FETCH c_tabelas INTO v_nome;
    IF v_fim THEN LEAVE tabelas; END IF;
    EXECUTE IMMEDIATE CONCAT('CREATE TABLE `', novo, '`.`', v_nome, '` LIKE `', modelo, '`.`', v_nome, '`');
    EXECUTE IMMEDIATE CONCAT('INSERT INTO `', novo, '`.`', v_nome, '` SELECT * FROM `', modelo, '`.`', v_nome, '`');
  END LOOP;
  CLOSE c_tabelas;
  SET v_fim = 0;
  OPEN c_procs;
  procs: LOOP
    FETCH c_procs INTO v_nome, v_param, v_corpo;
    IF v_fim THEN LEAVE procs; END IF;
    EXECUTE IMMEDIATE CONCAT('CREATE PROCEDURE `', novo, '`.`', v_nome, '`(', v_param, ') ', v_corpo);
  END LOOP;
  CLOSE c_procs;
END//

-- ===================== usuários =====================

CREATE PROCEDURE pr_usuario_admin_login(login VARCHAR(200), senha VARCHAR(100))
BEGIN
  DECLARE v_cd INT;
  DECLARE v_senha VARCHAR(100);
  DECLARE v_habilitado, v_bloqueado TINYINT;
  DECLARE v_tentativas INT;

  SELECT cd_usuario_admin, ds_senha, fg_habilitado, fg_bloqueado, nr_tentativas
    INTO v_cd, v_senha, v_habilitado, v_bloqueado, v_tentativas
    FROM usuario_admin WHERE ds_email = login;

  IF v_cd IS NULL THEN
    SELECT 1 AS cd_retorno, 0 AS ind_bloqueado, NULL AS cd_usuario_admin;
  ELSEIF v_bloqueado = 1 OR v_habilitado = 0 THEN
    SELECT 4 AS cd_retorno, v_bloqueado AS ind_bloqueado, v_cd AS cd_usuario_admin;
  ELSEIF senha IS NULL OR v_senha <> senha THEN
    SET v_tentativas = v_tentativas + 1;
    UPDATE usuario_admin SET nr_tentativas = v_tentativas, fg_bloqueado = (v_tentativas >= 3)
      WHERE cd_usuario_admin = v_cd;
    SELECT 2 AS cd_retorno, IF(v_tentativas >= 3, 1, 0) AS ind_bloqueado, v_cd AS cd_usuario_admin;
  ELSE
    UPDATE usuario_admin SET nr_tentativas = 0 WHERE cd_usuario_admin = v_cd;
    SELECT 0 AS cd_retorno, 0 AS ind_bloqueado, v_cd AS cd_usuario_admin;
  END IF;
END//

CREATE PROCEDURE pr_usuario_admin_troca_senha(nova_senha VARCHAR(100), senha_antiga VARCHAR(100),
  ds_email VARCHAR(200), ind_troca_senha TINYINT(1), ds_lembrete VARCHAR(200), fg_admin TINYINT(1))
BEGIN
  DECLARE v_cd INT;
  SELECT u.cd_usuario_admin INTO v_cd FROM usuario_admin u
    WHERE u.ds_email = ds_email AND (ind_troca_senha = 1 OR u.ds_senha = senha_antiga);
  IF v_cd IS NULL OR nova_senha IS NULL THEN
    SELECT 0 AS cd_retorno;
  ELSE
    UPDATE usuario_admin SET ds_senha = nova_senha, nr_tentativas = 0,
      fg_bloqueado = IF(ind_troca_senha = 1, 0, fg_bloqueado)
      WHERE cd_usuario_admin = v_cd;
    SELECT 1 AS cd_retorno;
  END IF;
END//

-- Empresas (dado_usuario_empresa_admin) e filtros de IP (filtro_ip) do xml do usuário
CREATE PROCEDURE pr_usuario_admin_grava_itens(xml TEXT, cd INT)
BEGIN
  DECLARE i INT DEFAULT 1;
  DELETE FROM usuario_admin_empresa WHERE cd_usuario_admin = cd;
  DELETE FROM usuario_admin_filtro_ip WHERE cd_usuario_admin = cd;
  WHILE i <= ExtractValue(xml, 'count(//dado_usuario_empresa_admin)') DO
    INSERT INTO usuario_admin_empresa (cd_usuario_admin, cd_empresa_admin, cd_perfil, fg_padrao)
    VALUES (cd, fn_xml(xml, CONCAT('//dado_usuario_empresa_admin[', i, ']/@cd_empresa_admin')),
      fn_xml(xml, CONCAT('//dado_usuario_empresa_admin[', i, ']/@cd_perfil')),
      IFNULL(fn_xml(xml, CONCAT('//dado_usuario_empresa_admin[', i, ']/@fg_padrao')), 0));
    SET i = i + 1;
  END WHILE;
  SET i = 1;
  WHILE i <= ExtractValue(xml, 'count(//filtro_ip)') DO
    INSERT INTO usuario_admin_filtro_ip (cd_usuario_admin, nr_filtro_ip)
    VALUES (cd, fn_xml(xml, CONCAT('//filtro_ip[', i, ']/@nr_filtro_ip')));
    SET i = i + 1;
  END WHILE;
END//

CREATE PROCEDURE pr_usuario_admin_inclui(xml_dados_usuario_admin TEXT, cd_usuario_admin_inclusao INT)
BEGIN
  INSERT INTO usuario_admin (ds_email, ds_senha, cd_usuario_admin_inclusao)
  VALUES (fn_xml(xml_dados_usuario_admin, '//dado_usuario_admin/@ds_email'),
    fn_xml(xml_dados_usuario_admin, '//dado_usuario_admin/@ds_senha'), cd_usuario_admin_inclusao);
  CALL pr_usuario_admin_grava_itens(xml_dados_usuario_admin, LAST_INSERT_ID());
END//

CREATE PROCEDURE pr_usuario_admin_altera(xml_dados_usuario_admin TEXT, cd_usuario_admin_alteracao INT)
BEGIN
  DECLARE v_cd INT DEFAULT fn_xml(xml_dados_usuario_admin, '//dado_usuario_admin/@cd_usuario_admin');
  UPDATE usuario_admin SET ds_email = fn_xml(xml_dados_usuario_admin, '//dado_usuario_admin/@ds_email'),
    cd_usuario_admin_alteracao = cd_usuario_admin_alteracao
    WHERE cd_usuario_admin = v_cd;
  CALL pr_usuario_admin_grava_itens(xml_dados_usuario_admin, v_cd);
END//

CREATE PROCEDURE pr_usuario_admin_exclui(cd_usuario_admin INT, ds_email VARCHAR(200),
  cd_usuario_admin_alteracao INT, cd_empresa_admin INT)
BEGIN
  DELETE FROM usuario_admin_empresa WHERE usuario_admin_empresa.cd_usuario_admin = cd_usuario_admin;
  DELETE FROM usuario_admin_filtro_ip WHERE usuario_admin_filtro_ip.cd_usuario_admin = cd_usuario_admin;
  DELETE FROM usuario_admin WHERE usuario_admin.cd_usuario_admin = cd_usuario_admin;
END//

CREATE PROCEDURE pr_usuario_admin_seleciona(cd_usuario_admin INT)
BEGIN
  SELECT u.cd_usuario_admin, u.ds_email, u.fg_habilitado FROM usuario_admin u
    WHERE u.cd_usuario_admin = cd_usuario_admin;
  SELECT e.cd_empresa_admin, e.cd_perfil, e.fg_padrao FROM usuario_admin_empresa e
    WHERE e.cd_usuario_admin = cd_usuario_admin;
  SELECT f.nr_filtro_ip FROM usuario_admin_filtro_ip f WHERE f.cd_usuario_admin = cd_usuario_admin;
END//

CREATE PROCEDURE pr_usuario_admin_seleciona_paginada(ds_email VARCHAR(200), cd_empresa_admin INT,
  pageNumber INT, pageSize INT, sort VARCHAR(100))
BEGIN
  CREATE TEMPORARY TABLE tmp_pagina AS
    SELECT u.cd_usuario_admin, e.ds_empresa, u.ds_email, u.fg_habilitado, u.fg_bloqueado
    FROM usuario_admin u
    LEFT JOIN usuario_admin_empresa ue ON ue.cd_usuario_admin = u.cd_usuario_admin AND ue.fg_padrao = 1
    LEFT JOIN empresa_admin e ON e.cd_empresa_admin = ue.cd_empresa_admin
    WHERE (ds_email IS NULL OR u.ds_email LIKE CONCAT('%', ds_email, '%'))
      AND (cd_empresa_admin IS NULL OR EXISTS (SELECT 1 FROM usuario_admin_empresa x
           WHERE x.cd_usuario_admin = u.cd_usuario_admin AND x.cd_empresa_admin = cd_empresa_admin));
  CALL pr_paginar(sort, 'ds_email', pageNumber, pageSize);
END//

CREATE PROCEDURE pr_usuario_admin_habilitar(cd_usuario_admin INT, fg_habilitado TINYINT(1))
BEGIN
  UPDATE usuario_admin u SET u.fg_habilitado = fg_habilitado,
    u.fg_bloqueado = IF(fg_habilitado = 1, 0, u.fg_bloqueado), u.nr_tentativas = 0
    WHERE u.cd_usuario_admin = cd_usuario_admin;
  SELECT e.ds_banco FROM usuario_admin_empresa ue
    JOIN empresa_admin e ON e.cd_empresa_admin = ue.cd_empresa_admin
    WHERE ue.cd_usuario_admin = cd_usuario_admin ORDER BY ue.fg_padrao DESC LIMIT 1;
END//

-- ===================== empresas e segmentos =====================

CREATE PROCEDURE pr_empresa_admin_inclui(xml TEXT, cd_usuario INT)
BEGIN
  DECLARE v_cd INT;
  DECLARE v_modelo VARCHAR(100);
  DECLARE v_pasta VARCHAR(100) DEFAULT fn_xml(xml, '//dado_empresa_admin/@ds_nome_empresa');

  SELECT ds_pasta INTO v_modelo FROM empresa_admin
    WHERE cd_empresa_admin = fn_xml(xml, '//dado_empresa_admin/@cd_empresa_modelo');

  -- o banco é clonado antes: se a clonagem falha, nenhuma linha fica em empresa_admin
  IF v_modelo IS NOT NULL THEN
    CALL pr_clona_banco(v_modelo, v_pasta);
  END IF;

  INSERT INTO empresa_admin (cd_empresa_admin_matriz, ds_empresa, ds_pasta, ds_banco, ds_banco_oledb,
    ds_banco_nfe, nr_maximo_usuario, cd_admin_segmento_empresa, ind_atividade,
    fg_utiliza_indexacao_cambial, fg_beneficiadora, fg_beneficiada, fg_controla_sessao,
    cd_empresa_modelo, ds_implantador, ds_usuario_inclusao)
  VALUES (fn_xml(xml, '//dado_empresa_admin/@cd_empresa_matriz'),
    fn_xml(xml, '//dado_empresa_admin/@ds_nome_empresa_apresentacao'), v_pasta,
    fn_xml(xml, '//dado_empresa_admin/@ds_banco'), fn_xml(xml, '//dado_empresa_admin/@ds_banco_oledb'),
    fn_xml(xml, '//dado_empresa_admin/@ds_banco_nfe'),
    fn_xml(xml, '//dado_empresa_admin/@nr_quantidade_maxima_usuarios'),
    fn_xml(xml, '//dado_empresa_admin/@cd_admin_segmento_empresa'),
    fn_xml(xml, '//dado_empresa_admin/@ind_atividade'),
    IFNULL(fn_xml(xml, '//dado_empresa_admin/@fg_utiliza_indexacao_cambial'), 0),
    fn_xml(xml, '//dado_empresa_admin/@fg_beneficiadora'), fn_xml(xml, '//dado_empresa_admin/@fg_beneficiada'),
    IFNULL(fn_xml(xml, '//dado_empresa_admin/@fg_controla_sessao'), 1),
    fn_xml(xml, '//dado_empresa_admin/@cd_empresa_modelo'),
    fn_xml(xml, '//dado_empresa_admin/@ds_implantador'), fn_xml(xml, '//dado_empresa_admin/@ds_usuario_inclusao'));
  SET v_cd = LAST_INSERT_ID();
  SELECT v_cd AS cd_empresa_admin;
END//

CREATE PROCEDURE pr_empresa_admin_altera(xml TEXT, cd_usuario INT)
BEGIN
  UPDATE empresa_admin SET
    cd_empresa_admin_matriz = fn_xml(xml, '//dado_empresa_admin/@cd_empresa_matriz'),
    ds_empresa = fn_xml(xml, '//dado_empresa_admin/@ds_nome_empresa_apresentacao'),
    nr_maximo_usuario = fn_xml(xml, '//dado_empresa_admin/@nr_quantidade_maxima_usuarios'),
    ind_atividade = fn_xml(xml, '//dado_empresa_admin/@ind_atividade'),
    fg_utiliza_indexacao_cambial = IFNULL(fn_xml(xml, '//dado_empresa_admin/@fg_utiliza_indexacao_cambial'), 0),
    fg_beneficiadora = fn_xml(xml, '//dado_empresa_admin/@fg_beneficiadora'),
    fg_beneficiada = fn_xml(xml, '//dado_empresa_admin/@fg_beneficiada'),
    fg_controla_sessao = IFNULL(fn_xml(xml, '//dado_empresa_admin/@fg_controla_sessao'), 1)
  WHERE cd_empresa_admin = fn_xml(xml, '//dado_empresa_admin/@cd_empresa_admin');
END//

CREATE PROCEDURE pr_empresa_admin_exclui(cd_empresa_admin INT, cd_usuario INT)
BEGIN
  DELETE FROM usuario_admin_empresa WHERE usuario_admin_empresa.cd_empresa_admin = cd_empresa_admin;
  DELETE FROM empresa_admin WHERE empresa_admin.cd_empresa_admin = cd_empresa_admin;
END//

CREATE PROCEDURE pr_empresa_admin_seleciona(cd_empresa_admin INT)
BEGIN
  SELECT e.* FROM empresa_admin e
    WHERE cd_empresa_admin IS NULL OR e.cd_empresa_admin = cd_empresa_admin
    ORDER BY e.ds_empresa;
END//

CREATE PROCEDURE pr_empresa_admin_seleciona_paginada(ds_empresa VARCHAR(200), pageNumber INT,
  pageSize INT, sort VARCHAR(100))
BEGIN
  CREATE TEMPORARY TABLE tmp_pagina AS
    SELECT e.cd_empresa_admin, e.ds_empresa, e.ds_pasta, s.ds_segmento_empresa, e.nr_maximo_usuario
    FROM empresa_admin e LEFT JOIN admin_segmento_empresa s
      ON s.cd_admin_segmento_empresa = e.cd_admin_segmento_empresa
    WHERE ds_empresa IS NULL OR e.ds_empresa LIKE CONCAT('%', ds_empresa, '%');
  CALL pr_paginar(sort, 'ds_empresa', pageNumber, pageSize);
END//

CREATE PROCEDURE pr_admin_segmento_empresa_inclui(xml TEXT, cd_usuario INT)
BEGIN
  INSERT INTO admin_segmento_empresa (ds_segmento_empresa, ds_pasta)
  VALUES (fn_xml(xml, '//@ds_segmento_empresa'), fn_xml(xml, '//@ds_pasta'));
END//

CREATE PROCEDURE pr_admin_segmento_empresa_altera(xml TEXT, cd_usuario INT)
BEGIN
  UPDATE admin_segmento_empresa SET ds_segmento_empresa = fn_xml(xml, '//@ds_segmento_empresa'),
    ds_pasta = fn_xml(xml, '//@ds_pasta')
    WHERE cd_admin_segmento_empresa = fn_xml(xml, '//@cd_admin_segmento_empresa');
END//

CREATE PROCEDURE pr_admin_segmento_empresa_exclui(cd_admin_segmento_empresa INT, cd_usuario INT)
BEGIN
  DELETE FROM admin_segmento_empresa
    WHERE admin_segmento_empresa.cd_admin_segmento_empresa = cd_admin_segmento_empresa;
END//

CREATE PROCEDURE pr_admin_segmento_empresa_seleciona(cd_admin_segmento_empresa INT)
BEGIN
  SELECT s.cd_admin_segmento_empresa, s.ds_segmento_empresa, s.ds_pasta FROM admin_segmento_empresa s
    WHERE cd_admin_segmento_empresa IS NULL OR s.cd_admin_segmento_empresa = cd_admin_segmento_empresa
    ORDER BY s.ds_segmento_empresa;
END//

-- ===================== mudanças =====================

CREATE PROCEDURE pr_combo_seleciona()
BEGIN
  SELECT cd_status, ds_status FROM status_chamado ORDER BY cd_status;
  SELECT cd_empresa_admin, ds_empresa FROM empresa_admin ORDER BY ds_empresa;
  SELECT cd_admin_segmento_empresa, ds_segmento_empresa FROM admin_segmento_empresa ORDER BY ds_segmento_empresa;
  SELECT cd_usuario_admin, ds_email FROM usuario_admin ORDER BY ds_email;
END//

CREATE PROCEDURE pr_chamados_seleciona(status INT, cd_empresa_admin INT)
BEGIN
  SELECT c.bg_id, CONCAT(c.bg_id, ' - ', c.ds_chamado) AS ds_chamado FROM chamado c
    WHERE (status IS NULL OR c.cd_status = status)
      AND (cd_empresa_admin IS NULL OR c.cd_empresa_admin = cd_empresa_admin)
    ORDER BY c.bg_id;
END//

CREATE PROCEDURE pr_seleciona_segmento(segmento INT)
BEGIN
  SELECT cd_empresa_admin, ds_empresa FROM empresa_admin
    WHERE segmento IS NULL OR cd_admin_segmento_empresa = segmento
    ORDER BY ds_empresa;
END//

CREATE PROCEDURE pr_solicitacao_mudanca_grava(xml TEXT, cd_usuario INT, inclusao TINYINT)
BEGIN
  DECLARE i INT DEFAULT 1;
  DECLARE v_cd INT DEFAULT fn_xml(xml, '//dado_solicitacao/@cd_solicitacao_mudanca');
  IF inclusao = 1 THEN
    INSERT INTO solicitacao_mudanca (cd_solicitacao_mudanca, cd_usuario_inclusao) VALUES (v_cd, cd_usuario);
  END IF;
  UPDATE solicitacao_mudanca SET
    ind_status_mudanca = fn_xml(xml, '//dado_solicitacao/@ind_status_mudanca'),
    ds_titulo_email = fn_xml(xml, '//dado_solicitacao/@ds_titulo_email'),
    ds_solicitacao_mudanca = fn_xml(xml, '//dado_solicitacao/@ds_solicitacao_mudanca'),
    ind_fg_avisa_cliente = IFNULL(fn_xml(xml, '//dado_solicitacao/@ind_fg_avisa_cliente'), 0),
    ind_tipo_solicitacao_mudanca = fn_xml(xml, '//dado_solicitacao/@ind_tipo_solicitacao_mudanca'),
    fg_objeto_classe = IFNULL(fn_xml(xml, '//dado_solicitacao/@fg_objeto_classe'), 0),
    fg_objeto_pagina = IFNULL(fn_xml(xml, '//dado_solicitacao/@fg_objeto_pagina'), 0),
    fg_objeto_coluna = IFNULL(fn_xml(xml, '//dado_solicitacao/@fg_objeto_coluna'), 0),
    fg_objeto_tabela = IFNULL(fn_xml(xml, '//dado_solicitacao/@fg_objeto_tabela'), 0),
    fg_objeto_procedure = IFNULL(fn_xml(xml, '//dado_solicitacao/@fg_objeto_procedure'), 0),
    ds_infornacao_interna = fn_xml(xml, '//dado_solicitacao/@ds_infornacao_interna'),
    cd_bug_id = fn_xml(xml, '//dado_solicitacao/@cd_bug_id'),
    ds_arquivo_script = fn_xml(xml, '//dado_solicitacao/@ds_arquivo_script'),
    cd_usuario_admin_responsavel = fn_xml(xml, '//dado_solicitacao/@cd_usuario_admin_responsavel'),
    cd_usuario_admin_aprovador = fn_xml(xml, '//dado_solicitacao/@cd_usuario_admin_aprovador'),
    cd_usuario_alteracao = IF(inclusao = 1, NULL, cd_usuario),
    dt_alteracao = IF(inclusao = 1, NULL, NOW())
  WHERE cd_solicitacao_mudanca = v_cd;
  DELETE FROM solicitacao_mudanca_chamado WHERE cd_solicitacao_mudanca = v_cd;
  DELETE FROM solicitacao_mudanca_empresa WHERE cd_solicitacao_mudanca = v_cd;
  WHILE i <= ExtractValue(xml, 'count(//chamados)') DO
    INSERT INTO solicitacao_mudanca_chamado VALUES (v_cd, fn_xml(xml, CONCAT('//chamados[', i, ']/@bg_id')));
    SET i = i + 1;
  END WHILE;
  SET i = 1;
  WHILE i <= ExtractValue(xml, 'count(//empresas)') DO
    INSERT INTO solicitacao_mudanca_empresa VALUES (v_cd, fn_xml(xml, CONCAT('//empresas[', i, ']/@cd_empresa_admin')));
    SET i = i + 1;
  END WHILE;
END//

CREATE PROCEDURE pr_solicitacao_mudanca_inclui(xml TEXT, cd_usuario INT)
BEGIN
  CALL pr_solicitacao_mudanca_grava(xml, cd_usuario, 1);
END//

CREATE PROCEDURE pr_solicitacao_mudanca_altera(xml TEXT, cd_usuario INT)
BEGIN
  CALL pr_solicitacao_mudanca_grava(xml, cd_usuario, 0);
END//

CREATE PROCEDURE pr_solicitacao_mudanca_seleciona(cd_solicitacao_mudanca INT)
BEGIN
  SELECT s.* FROM solicitacao_mudanca s WHERE s.cd_solicitacao_mudanca = cd_solicitacao_mudanca;
  SELECT c.bg_id, CONCAT(c.bg_id, ' - ', c.ds_chamado) AS ds_chamado FROM solicitacao_mudanca_chamado sc
    JOIN chamado c ON c.bg_id = sc.bg_id WHERE sc.cd_solicitacao_mudanca = cd_solicitacao_mudanca;
  SELECT se.cd_empresa_admin FROM solicitacao_mudanca_empresa se
    WHERE se.cd_solicitacao_mudanca = cd_solicitacao_mudanca;
END//

CREATE PROCEDURE pr_solicitacao_mudanca_seleciona_paginado(cd_solicitacao_mudanca VARCHAR(20),
  cd_bug_id VARCHAR(20), ds_empresa VARCHAR(200), cd_segmento INT, ind_status INT,
  cd_aprovador INT, cd_responsavel INT, pageNumber INT, pageSize INT, sort VARCHAR(100))
BEGIN
  CREATE TEMPORARY TABLE tmp_pagina AS
    SELECT s.cd_solicitacao_mudanca, s.ds_titulo_email, s.ind_status_mudanca, s.cd_bug_id,
      r.ds_email AS ds_responsavel, a.ds_email AS ds_aprovador
    FROM solicitacao_mudanca s
    LEFT JOIN usuario_admin r ON r.cd_usuario_admin = s.cd_usuario_admin_responsavel
    LEFT JOIN usuario_admin a ON a.cd_usuario_admin = s.cd_usuario_admin_aprovador
    WHERE (cd_solicitacao_mudanca IS NULL OR s.cd_solicitacao_mudanca = cd_solicitacao_mudanca)
      AND (cd_bug_id IS NULL OR s.cd_bug_id = cd_bug_id OR EXISTS (SELECT 1 FROM solicitacao_mudanca_chamado x
           WHERE x.cd_solicitacao_mudanca = s.cd_solicitacao_mudanca AND x.bg_id = cd_bug_id))
      AND (ds_empresa IS NULL OR EXISTS (SELECT 1 FROM solicitacao_mudanca_empresa x JOIN empresa_admin e
           ON e.cd_empresa_admin = x.cd_empresa_admin WHERE x.cd_solicitacao_mudanca = s.cd_solicitacao_mudanca
           AND e.ds_empresa LIKE CONCAT('%', ds_empresa, '%')))
      AND (cd_segmento IS NULL OR EXISTS (SELECT 1 FROM solicitacao_mudanca_empresa x JOIN empresa_admin e
           ON e.cd_empresa_admin = x.cd_empresa_admin WHERE x.cd_solicitacao_mudanca = s.cd_solicitacao_mudanca
           AND e.cd_admin_segmento_empresa = cd_segmento))
      AND (ind_status IS NULL OR s.ind_status_mudanca = ind_status)
      AND (cd_aprovador IS NULL OR s.cd_usuario_admin_aprovador = cd_aprovador)
      AND (cd_responsavel IS NULL OR s.cd_usuario_admin_responsavel = cd_responsavel);
  CALL pr_paginar(sort, 'cd_solicitacao_mudanca', pageNumber, pageSize);
END//

CREATE PROCEDURE pr_efetiva_mudanca_seleciona(solicitacao INT, origem INT, destino INT)
BEGIN
  SELECT s.ds_arquivo_script AS ds_arquivo,
    CASE origem WHEN 1 THEN p.ds_Caminho_Vss_Desenvolvimento WHEN 2 THEN p.ds_Caminho_VSS_Teste
      WHEN 3 THEN p.ds_Caminho_Vss_Producao END AS ds_origem,
    CASE destino WHEN 1 THEN p.ds_Caminho_Vss_Desenvolvimento WHEN 2 THEN p.ds_Caminho_VSS_Teste
      WHEN 3 THEN p.ds_Caminho_Vss_Producao END AS ds_destino
  FROM solicitacao_mudanca s JOIN parametro p
  WHERE s.cd_solicitacao_mudanca = solicitacao AND s.ds_arquivo_script IS NOT NULL
  ORDER BY p.cd_parametro LIMIT 1;
END//

-- ===================== parâmetros =====================

CREATE PROCEDURE pr_parametro_grava(xml TEXT, cd INT)
BEGIN
  UPDATE parametro SET
    ds_Caminha_Ftp_Producao = fn_xml(xml, '//@ds_Caminha_Ftp_Producao'),
    ds_Usuario_Ftp_Producao = fn_xml(xml, '//@ds_Usuario_Ftp_Producao'),
    ds_Senha_Usuario_Ftp_Producao = fn_xml(xml, '//@ds_Senha_Usuario_Ftp_Producao'),
    ds_Caminho_Ftp_Teste = fn_xml(xml, '//@ds_Caminho_Ftp_Teste'),
    ds_Usuario_Ftp_Teste = fn_xml(xml, '//@ds_Usuario_Ftp_Teste'),
    ds_Senha_Usuario_Ftp_Teste = fn_xml(xml, '//@ds_Senha_Usuario_Ftp_Teste'),
    ds_Caminho_Ftp_Contingencia = fn_xml(xml, '//@ds_Caminho_Ftp_Contingencia'),
    ds_Usuario_Ftp_Contingencia = fn_xml(xml, '//@ds_Usuario_Ftp_Contingencia'),
    ds_Senha_Usuario_Ftp_Contingencia = fn_xml(xml, '//@ds_Senha_Usuario_Ftp_Contingencia'),
    ds_Caminho_Vss_Desenvolvimento = fn_xml(xml, '//@ds_Caminho_Vss_Desenvolvimento'),
    ds_Usuario_Vss_Desenvolvimento = fn_xml(xml, '//@ds_Usuario_Vss_Desenvolvimento'),
    ds_Senha_Usuario_Vss_Desenvolvimento = fn_xml(xml, '//@ds_Senha_Usuario_Vss_Desenvolvimento'),
    ds_Caminho_VSS_Teste = fn_xml(xml, '//@ds_Caminho_VSS_Teste'),
    ds_Usuario_VSS_Teste = fn_xml(xml, '//@ds_Usuario_VSS_Teste'),
    ds_Senha_Usuario_VSS_Teste = fn_xml(xml, '//@ds_Senha_Usuario_VSS_Teste'),
    ds_Caminho_Vss_Producao = fn_xml(xml, '//@ds_Caminho_Vss_Producao'),
    ds_Usuario_Vss_Producao = fn_xml(xml, '//@ds_Usuario_Vss_Producao'),
    ds_Senha_Usuario_Vss_Producao = fn_xml(xml, '//@ds_Senha_Usuario_Vss_Producao')
  WHERE cd_parametro = cd;
END//

CREATE PROCEDURE pr_parametro_inclui(xml TEXT, cd_usuario INT)
BEGIN
  IF NOT EXISTS (SELECT 1 FROM parametro) THEN
    INSERT INTO parametro () VALUES ();
  END IF;
  CALL pr_parametro_grava(xml, (SELECT MIN(cd_parametro) FROM parametro));
END//

CREATE PROCEDURE pr_parametro_alterar(xml TEXT, cd_usuario INT)
BEGIN
  CALL pr_parametro_grava(xml, (SELECT MIN(cd_parametro) FROM parametro));
END//

CREATE PROCEDURE pr_parametro_exclui(cd_parametro INT, cd_usuario INT)
BEGIN
  DELETE FROM parametro WHERE parametro.cd_parametro = cd_parametro;
END//

CREATE PROCEDURE pr_parametro_seleciona(cd_parametro INT)
BEGIN
  SELECT p.* FROM parametro p WHERE cd_parametro IS NULL OR p.cd_parametro = cd_parametro
    ORDER BY p.cd_parametro;
END//

CREATE PROCEDURE pr_parametro_seleciona_paginada(nome VARCHAR(200), pageNumber INT, pageSize INT,
  sort VARCHAR(100))
BEGIN
  CREATE TEMPORARY TABLE tmp_pagina AS
    SELECT p.* FROM parametro p
    WHERE nome IS NULL OR p.ds_Caminho_Vss_Producao LIKE CONCAT('%', nome, '%');
  CALL pr_paginar(sort, 'cd_parametro', pageNumber, pageSize);
END//

-- ===================== mailling =====================

CREATE PROCEDURE pr_segmentacao_usuarios(tipo INT, segmento INT, empresa INT, inicio DATETIME, fim DATETIME)
BEGIN
  SELECT e.ds_empresa, u.ds_email FROM usuario_admin u
    JOIN usuario_admin_empresa ue ON ue.cd_usuario_admin = u.cd_usuario_admin
    JOIN empresa_admin e ON e.cd_empresa_admin = ue.cd_empresa_admin
    WHERE (segmento IS NULL OR e.cd_admin_segmento_empresa = segmento)
      AND (empresa IS NULL OR e.cd_empresa_admin = empresa)
      AND (IFNULL(tipo, 1) <> 2 OR u.fg_habilitado = 1)
      AND (IFNULL(tipo, 1) <> 3 OR (u.dt_inclusao >= inicio AND u.dt_inclusao < fim + INTERVAL 1 DAY))
    ORDER BY e.ds_empresa, u.ds_email;
END//

DELIMITER ;

-- ===================== dados iniciais =====================

INSERT INTO admin_segmento_empresa (cd_admin_segmento_empresa, ds_segmento_empresa, ds_pasta) VALUES
  (1, 'Indústria', 'industria'), (2, 'Comércio', 'comercio'), (3, 'Serviços', 'servicos');

INSERT INTO empresa_admin (cd_empresa_admin, ds_empresa, ds_pasta, ds_banco, nr_maximo_usuario,
  cd_admin_segmento_empresa, ind_atividade, fg_beneficiadora, fg_beneficiada, ds_usuario_inclusao)
VALUES (1, 'Empresa Modelo', 'empresa_modelo', @ds_banco_modelo, 10, 1, 1, 0, 0, 'admin@empresa.example');

INSERT INTO usuario_admin (cd_usuario_admin, ds_email, ds_senha) VALUES
  (1, 'admin@empresa.example', TO_BASE64(UNHEX(SHA1('lormero1')))),
  (2, 'planejamento.um@empresa.example', TO_BASE64(UNHEX(SHA1('lormero1'))));
INSERT INTO usuario_admin_empresa (cd_usuario_admin, cd_empresa_admin, cd_perfil, fg_padrao) VALUES
  (1, 1, 1, 1), (2, 1, 1, 1);

INSERT INTO status_chamado (cd_status, ds_status) VALUES
  (1, 'Aberto'), (2, 'Em andamento'), (3, 'Resolvido'), (4, 'Fechado');

INSERT INTO chamado (bg_id, ds_chamado, cd_status, cd_empresa_admin) VALUES
  (101, 'Erro ao emitir nota fiscal', 1, 1),
  (102, 'Relatório de vendas lento', 2, 1),
  (103, 'Novo campo no cadastro de clientes', 1, NULL),
  (104, 'Ajuste no cálculo de impostos', 3, 1);

INSERT INTO parametro (ds_Caminho_Vss_Desenvolvimento, ds_Caminho_VSS_Teste, ds_Caminho_Vss_Producao)
VALUES (CONCAT(@pasta_vss, 'desenvolvimento/'), CONCAT(@pasta_vss, 'teste/'), CONCAT(@pasta_vss, 'producao/'));
