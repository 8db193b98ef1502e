-- Banco interno de planejamento lormero_interno (MariaDB), só no servidor de produção.
CREATE DATABASE IF NOT EXISTS lormero_interno CHARACTER SET utf8mb4 COLLATE utf8mb4_general_ci;
USE lormero_interno;

CREATE TABLE fornecedor (
  cd_fornecedor INT AUTO_INCREMENT PRIMARY KEY,
  ds_razao_social VARCHAR(200) NOT NULL,
  ds_nome_fantasia VARCHAR(200) NULL,
  ds_cnpj VARCHAR(20) NULL
);

CREATE TABLE centro_custo (
  cd_centro_custo INT AUTO_INCREMENT PRIMARY KEY,
  ds_centro_custo VARCHAR(200) NOT NULL
);

CREATE TABLE conta_contabil (
  cd_conta_contabil INT AUTO_INCREMENT PRIMARY KEY,
  ds_conta_contabil VARCHAR(200) NOT NULL
);

CREATE TABLE tipo_documento (
  cd_tipo_documento INT AUTO_INCREMENT PRIMARY KEY,
  ds_tipo_documento VARCHAR(200) NOT NULL
);

CREATE TABLE previsao (
  cd_previsao INT AUTO_INCREMENT PRIMARY KEY,
  cd_fornecedor INT NOT NULL,
  cd_centro_custo INT NULL,
  cd_tipo_documento INT NULL,
  dt_vencimento DATE NOT NULL,
  ds_historico VARCHAR(100) NOT NULL,
  vl_previsao DECIMAL(18,2) NOT NULL
);

DELIMITER //

CREATE PROCEDURE pr_centro_custo_seleciona(cd_centro_custo INT, ds_centro_custo VARCHAR(200),
  ds_sigla VARCHAR(50), cd_empresa INT, cd_centro_custo_pai INT)
BEGIN
  SELECT c.cd_centro_custo, c.ds_centro_custo FROM centro_custo c
    WHERE (cd_centro_custo IS NULL OR c.cd_centro_custo = cd_centro_custo)
      AND (ds_centro_custo IS NULL OR c.ds_centro_custo LIKE CONCAT('%', ds_centro_custo, '%'))
    ORDER BY c.ds_centro_custo;
END//

CREATE PROCEDURE pr_conta_contabil_seleciona(cd_conta_contabil INT, ds_conta_contabil VARCHAR(200),
  ds_classificacao VARCHAR(50), cd_empresa INT, cd_conta_contabil_pai INT, fg_analitica TINYINT(1),
  fg_inativa TINYINT(1))
BEGIN
  SELECT c.cd_conta_contabil, c.ds_conta_contabil FROM conta_contabil c
    WHERE (cd_conta_contabil IS NULL OR c.cd_conta_contabil = cd_conta_contabil)
      AND (ds_conta_contabil IS NULL OR c.ds_conta_contabil LIKE CONCAT('%', ds_conta_contabil, '%'))
    ORDER BY c.ds_conta_contabil;
END//

CREATE PROCEDURE pr_tipo_documento_seleciona(cd_tipo_documento INT, ds_tipo_documento VARCHAR(200))
BEGIN
  SELECT t.cd_tipo_documento, t.ds_tipo_documento FROM tipo_documento t
    WHERE (cd_tipo_documento IS NULL OR t.cd_tipo_documento = cd_tipo_documento)
      AND (ds_tipo_documento IS NULL OR t.ds_tipo_documento LIKE CONCAT('%', ds_tipo_documento, '%'))
    ORDER BY t.ds_tipo_documento;
END//

CREATE PROCEDURE pr_fornecedor_seleciona_paginada(cd_fornecedor INT, ds_razao_social VARCHAR(200),
  ds_nome_fantasia VARCHAR(200), ds_cnpj VARCHAR(20), ds_cidade VARCHAR(100), pageNumber INT,
  pageSize INT, sort VARCHAR(100), fg_ativo TINYINT(1), cd_tipo_fornecedor INT, ds_uf VARCHAR(2),
  cd_empresa INT)
BEGIN
  DECLARE v_tamanho INT DEFAULT IFNULL(pageSize, 10);
  DECLARE v_inicio INT DEFAULT (GREATEST(IFNULL(pageNumber, 1), 1) - 1) * v_tamanho;
  SELECT f.cd_fornecedor, f.ds_razao_social FROM fornecedor f
    WHERE (cd_fornecedor IS NULL OR f.cd_fornecedor = cd_fornecedor)
      AND (ds_razao_social IS NULL OR f.ds_razao_social LIKE CONCAT('%', ds_razao_social, '%'))
    ORDER BY f.ds_razao_social LIMIT v_inicio, v_tamanho;
  SELECT COUNT(*) AS total FROM fornecedor;
END//

-- Uma previsão por mês do período (vencimento no dia 1), se o valor foi informado
CREATE PROCEDURE pr_admin_gera_previsao(inicio DATETIME, fim DATETIME, fornecedor INT, centro_custo INT,
  tipo_documento INT, historico VARCHAR(100), valor DECIMAL(18,2))
BEGIN
  DECLARE v_mes DATE DEFAULT DATE_FORMAT(inicio, '%Y-%m-01');
  IF valor IS NOT NULL THEN
    WHILE v_mes <= fim DO
      INSERT INTO previsao (cd_fornecedor, cd_centro_custo, cd_tipo_documento, dt_vencimento, ds_historico, vl_previsao)
      VALUES (fornecedor, centro_custo, tipo_documento, v_mes, historico, valor);
      SET v_mes = v_mes + INTERVAL 1 MONTH;
    END WHILE;
  END IF;
END//

CREATE PROCEDURE pr_admin_gera_clt(inicio DATETIME, fim DATETIME, cd_fornecedor INT, cd_centro_custo INT,
  vl_salario DECIMAL(18,2), vl_vale_transporte DECIMAL(18,2), vl_vale_refeicao DECIMAL(18,2), cd_tipo_documento INT)
BEGIN
  CALL pr_admin_gera_previsao(inicio, fim, cd_fornecedor, cd_centro_custo, cd_tipo_documento, 'Salário CLT', vl_salario);
  CALL pr_admin_gera_previsao(inicio, fim, cd_fornecedor, cd_centro_custo, cd_tipo_documento, 'Vale transporte', vl_vale_transporte);
  CALL pr_admin_gera_previsao(inicio, fim, cd_fornecedor, cd_centro_custo, cd_tipo_documento, 'Vale refeição', vl_vale_refeicao);
END//

CREATE PROCEDURE pr_admin_gera_estagio(inicio DATETIME, fim DATETIME, cd_fornecedor INT, cd_centro_custo INT,
  vl_bolsa DECIMAL(18,2), vl_vale_transporte DECIMAL(18,2), cd_tipo_documento INT)
BEGIN
  CALL pr_admin_gera_previsao(inicio, fim, cd_fornecedor, cd_centro_custo, cd_tipo_documento, 'Bolsa estágio', vl_bolsa);
  CALL pr_admin_gera_previsao(inicio, fim, cd_fornecedor, cd_centro_custo, cd_tipo_documento, 'Vale transporte', vl_vale_transporte);
END//

CREATE PROCEDURE pr_admin_gera_terceirizados(inicio DATETIME, fim DATETIME, cd_fornecedor INT, cd_centro_custo INT,
  vl_servico DECIMAL(18,2), vl_ajuda_custo DECIMAL(18,2), cd_tipo_documento INT)
BEGIN
  CALL pr_admin_gera_previsao(inicio, fim, cd_fornecedor, cd_centro_custo, cd_tipo_documento, 'Serviço terceirizado', vl_servico);
  CALL pr_admin_gera_previsao(inicio, fim, cd_fornecedor, cd_centro_custo, cd_tipo_documento, 'Ajuda de custo', vl_ajuda_custo);
END//

CREATE PROCEDURE pr_admin_exclui_previsoes(cd_fornecedor INT, inicio DATETIME, fim DATETIME)
BEGIN
  DELETE FROM previsao WHERE previsao.cd_fornecedor = cd_fornecedor
    AND dt_vencimento >= DATE_FORMAT(inicio, '%Y-%m-01') AND dt_vencimento <= fim;
END//

DELIMITER ;

INSERT INTO fornecedor (ds_razao_social, ds_nome_fantasia, ds_cnpj) VALUES
  ('Ana Souza', 'Ana Souza', NULL), ('Bruno Lima', 'Bruno Lima', NULL),
  ('Serviços Gerais Ltda', 'Serviços Gerais', '11222333000181');
INSERT INTO centro_custo (ds_centro_custo) VALUES ('Administrativo'), ('Desenvolvimento'), ('Suporte');
INSERT INTO conta_contabil (ds_conta_contabil) VALUES ('Salários e ordenados'), ('Benefícios'), ('Serviços de terceiros');
INSERT INTO tipo_documento (ds_tipo_documento) VALUES ('Folha de pagamento'), ('Nota fiscal'), ('Recibo');
