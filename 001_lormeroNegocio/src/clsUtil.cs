/*
 * Holds shared static helpers. EscreverAtributo writes one XML attribute per value and drops empty
 * values and MinValue sentinels. GravaLogErro stores an error record through a stored procedure
 * and falls back to the Windows event log if that write fails.
 */
using System;
using System.Configuration;
using System.Xml;
using System.Diagnostics;
using lormero.AcessoDados;

namespace lormero.Negocio
{
    /// <summary>
    /// Classe utilizada para acessar métodos comuns a vários pontos do sistema
    /// </summary>
    public class clsUtil :
    /// <summary>
    /// Herda da classe clsBase
    /// </summary>
        clsBase
    {
        #region Constantes
        #endregion

        #region Variáveis
        #endregion

        #region Propriedades
        #endregion

        #region Construtor
        #endregion

        #region Métodos
        /// <summary>
        /// Escreve um atributo para um string XML.
        /// <param name="nomeAtributo">Nome do Atributo</param>
        /// <param name="valor">Valor do Atributo</param>
        /// </summary>
        public static void EscreverAtributo(
                XmlWriter writer,
                string nomeAtributo,
                Object valor)
        {
            #region Variáveis
            string nomeTipo;

            int codigo;
            long codigoLongo;
            double ponto_flutuante;
            decimal decimal_number;
			DateTime objData;
            #endregion
            
            // The branch is chosen by the runtime type name. A null valor throws
            // NullReferenceException here, and any type not listed, DBNull included, falls to
            // default.
            nomeTipo = valor.GetType().Name;
            switch (nomeTipo)
            {
                case "Boolean":
                    // Booleans are written as 1 or 0, not as true or false.
                    writer.WriteAttributeString(
                        nomeAtributo, XmlConvert.ToString(Convert.ToInt32(valor)));
                    break;

                case "Double":
                    ponto_flutuante = Convert.ToDouble(valor);
                    // MinValue marks an unset number here and in the branches below. In that case
                    // no attribute is written at all, rather than an empty one.
                    if (ponto_flutuante != double.MinValue)
                    {
                        // XmlConvert formats with the invariant culture, so 1.5 is written as 1.5
                        // whatever the thread culture is.
                        writer.WriteAttributeString(nomeAtributo, XmlConvert.ToString(ponto_flutuante));
                    }
                    break;

                case "Decimal":
                    decimal_number = Convert.ToDecimal(valor);
                    if (decimal_number != decimal.MinValue)
                    {
                        writer.WriteAttributeString(nomeAtributo, XmlConvert.ToString(decimal_number));
                    }
                    break;

                case "int":
                case "Int32":
                    codigo = (int)valor;
                    if (codigo != Int32.MinValue)
                    {
                        writer.WriteAttributeString(nomeAtributo, XmlConvert.ToString(codigo));
                    }
                    break;

                case "long":
                case "Int64":
                    codigoLongo = Convert.ToInt64(valor);
                    if (codigoLongo != Int64.MinValue)
                    {
                        writer.WriteAttributeString(nomeAtributo, XmlConvert.ToString(codigoLongo));
                    }
                    break;

                case "DateTime":
                    objData = (DateTime)valor;
                    if (objData != DateTime.MinValue)
                    {
                        // Written in invariant culture, with no time zone and no fractional
                        // seconds.
                        writer.WriteAttributeString(nomeAtributo, objData.ToString("yyyy-MM-ddTHH:mm:ss", System.Globalization.CultureInfo.InvariantCulture));
                    }
                    break;

                case "string":
                default:
                    // Empty text is skipped. DBNull converts to an empty string, so null database
                    // columns produce no attribute.
                    if (valor.ToString() != string.Empty)
                    {
                        writer.WriteAttributeString(nomeAtributo, valor.ToString());
                    }
                    break;
            }
        }

		/// <summary>
        /// Método para gravar log de erro diretamente em banco de dados
        /// </summary>
		/// <param name="dt_ocorrencia">Data da Ocorrência</param>
		/// <param name="ds_pagina_erro">Página de Erro</param>
		/// <param name="ds_msg_erro">Mensagem de Erro da Exceção</param>
		/// <param name="cd_usuario">Código do Usuário</param>
		/// <param name="nr_ip">IP no qual a página foi chamada</param>
		/// <param name="ds_login_usuario">Login do Usuário</param>
		/// <param name="ds_trace_erro">Trace de Erro</param>
		/// <param name="ds_ambiente">Ambiente</param>
        public static void GravaLogErro(object dt_ocorrencia, object ds_pagina_erro, object ds_msg_erro, object cd_usuario, object ds_login_usuario, object nr_ip, object ds_trace_erro, object ds_ambiente)
        {
            // Exceptions never leave this method. A database failure goes to the event log, and a
            // failure there is caught and dropped.
            try
            {
                //Atribui conversion CLR para SQL
                if (dt_ocorrencia.ToString() == DateTime.MinValue.ToString()) dt_ocorrencia = System.DBNull.Value;
                // As with the date check above, sentinels are compared as text. An int.MinValue
                // value, or a string with the same digits, becomes DBNull. A null argument makes
                // ToString throw and sends the call down the event-log path.
                if (cd_usuario.ToString() == Int32.MinValue.ToString()) cd_usuario = System.DBNull.Value;
                if (ds_login_usuario.ToString() == string.Empty) ds_login_usuario = System.DBNull.Value;

                // The connection string comes from the lormero.ConexaoBaseDeDados app setting. The
                // eight values reach pr_log_erro_inclui by position, in the same order as the
                // method's parameters.
                SqlHelper.ExecuteNonQuery(
                    ConfigurationSettings.AppSettings["lormero.ConexaoBaseDeDados"],
                    "pr_log_erro_inclui",
                    new object[]
					{
						dt_ocorrencia,
						ds_pagina_erro,
						ds_msg_erro,
						cd_usuario,
						ds_login_usuario,
						nr_ip,
						ds_trace_erro,
						ds_ambiente
					}
                    );
            }
            catch (Exception e)
            {
                //Em caso de exceção, grava no log de eventos
                try
                {
                    using (EventLog evento = new EventLog())
                    {
                        // The entry is written under this source name. The message carries only
                        // the database exception's text, not the error that was being logged.
                        evento.Source = "Util.GravaLogErro";
                        evento.WriteEntry(@"Erro na gravação do log de erros no banco de dados" + "\n" + e.Message);
                        evento.Close();
                    }
                }
                catch (Exception ex)
                {
                    string mensagemEx = string.Empty;
                    mensagemEx = ex.Message;
                }
            }
        }
        #endregion
    }
}
