/*
 * Runs the pr_segmentacao_usuarios stored procedure with type, segment, company and a date range.
 * It returns the first table of the result as user data.
 */
using System;
using System.Data;
using System.Data.SqlClient;

using lormero.AcessoDados;

namespace lormero.Negocio
{
    public class clsMailling : clsBase
    {
        #region Nome_procedures

        private const string c_pr_mailling_usuarios = "pr_segmentacao_usuarios";
        #endregion

        #region Construtores

        public clsMailling()
        {
        }
        #endregion                

        #region Métodos
        public DataTable ConsultaUsuarios(int Tipo, int Segmento, int Empresa, DateTime DataInicio, DateTime DataFim)
        {
            // The five values are sent positionally in this order through MinValueToNull, so they
            // must match the procedure's parameter order.
            return SqlHelper.ExecuteDataset(v_connectionstring, c_pr_mailling_usuarios, MinValueToNull(Tipo,Segmento,Empresa,DataInicio,DataFim)).Tables[0];
        }
        #endregion
    }
}
