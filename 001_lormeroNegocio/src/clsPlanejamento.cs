/*
 * Runs internal-database stored procedures for planning: deleting a supplier's forecast entries
 * over a date range, generating CLT, internship or outsourced forecasts, and loading the
 * cost-centre, ledger-account, document-type and supplier lookups. Each method packs its arguments
 * into a positional object array, passes it through clsBase.MinValueToNull, then calls
 * SqlHelper.ExecuteNonQuery or returns the first table from SqlHelper.ExecuteDataset against
 * v_connectionstring_interno.
 */
using System;
using System.Data;
using lormero.AcessoDados;

namespace lormero.Negocio
{
    public class clsPlanejamento : clsBase
    {
        private const string c_pr_inclui = "pr_parametro_inclui";
        private const string c_pr_altera = "pr_parametro_alterar";
        private const string c_pr_seleciona = "pr_parametro_seleciona";
        private const string c_pr_seleciona_paginada = "pr_parametro_seleciona_paginada";
        private const string c_pr_exclui = "pr_parametro_exclui";

        public clsPlanejamento()
        {
        }

        /// <summary>
        /// Values bind to procedure parameters by position, and here the supplier code comes before
        /// the dates, unlike the Gera methods, so reordering the array would misbind them.
        /// </summary>
        public void ExcluirLancamentos(DateTime Inicial, DateTime Final, int codigoFornecedor)
        {
            object[] o = { codigoFornecedor, Inicial, Final  };

            SqlHelper.ExecuteNonQuery(v_connectionstring_interno, "pr_admin_exclui_previsoes", clsBase.MinValueToNull(o));
        }

        /// <summary>
        /// Sends eight values including previsaoVR; GeraEstagio and GeraTerceiros send the same
        /// sequence without it, so each array must match its own procedure's parameter list.
        /// </summary>
        public void GeraCLT(DateTime Inicial, DateTime Final, int codigoFornecedor, int codigoCentroCusto, decimal SalarioBase, decimal previsaoVT, decimal previsaoVR, int TipoDocumento)
        {
			object[] o = { Inicial, Final, codigoFornecedor, codigoCentroCusto, SalarioBase, previsaoVT, previsaoVR, TipoDocumento };

			SqlHelper.ExecuteNonQuery(v_connectionstring_interno, "pr_admin_gera_clt", clsBase.MinValueToNull(o));
        }

        public void GeraEstagio(DateTime Inicial, DateTime Final, int codigoFornecedor, int codigoCentroCusto, decimal SalarioBase, decimal previsaoVT, int TipoDocumento)
        {
			object[] o = { Inicial, Final, codigoFornecedor, codigoCentroCusto, SalarioBase, previsaoVT, TipoDocumento };
			SqlHelper.ExecuteNonQuery(v_connectionstring_interno, "pr_admin_gera_estagio", clsBase.MinValueToNull(o));
        }

        public void GeraTerceiros(DateTime Inicial, DateTime Final, int codigoFornecedor, int codigoCentroCusto, decimal SalarioBase, decimal previsaoVT, int TipoDocumento)
        {
			object[] o = { Inicial, Final, codigoFornecedor, codigoCentroCusto, SalarioBase, previsaoVT, TipoDocumento };
			SqlHelper.ExecuteNonQuery(v_connectionstring_interno, "pr_admin_gera_terceirizados", clsBase.MinValueToNull(o));
        }

        public DataTable PesquisarCentroCusto()
        {
            // Every slot holds int.MinValue or string.Empty, so no caller-chosen filter value is
            // sent.
            object[] o = { int.MinValue, string.Empty, string.Empty, int.MinValue, int.MinValue };

			// Only Tables[0] is returned; indexing throws if the procedure yields no result set.
			return SqlHelper.ExecuteDataset(v_connectionstring_interno, "pr_centro_custo_seleciona", clsBase.MinValueToNull(o)).Tables[0];
        }

        public DataTable PesquisarContaContabil()
        {
            object[] o = { int.MinValue, string.Empty, string.Empty, int.MinValue, int.MinValue, false, false };

            return SqlHelper.ExecuteDataset(v_connectionstring_interno, "pr_conta_contabil_seleciona", clsBase.MinValueToNull(o)).Tables[0];
        }

        public DataTable PesquisarTipoDocumento()
        {
            object[] o = { int.MinValue, string.Empty };
            return SqlHelper.ExecuteDataset(v_connectionstring_interno, "pr_tipo_documento_seleciona", clsBase.MinValueToNull(o)).Tables[0];
        }

        public DataTable PesquisarFornecedor()
        {
            // Twelve positional values in the order the paginated procedure expects; the literal
            // 1, 10000 and " ds_razao_social" entries are fixed rather than taken from callers.
            object[] o = { int.MinValue, string.Empty , string.Empty , string.Empty ,  string.Empty , 1, 10000 , " ds_razao_social", 1, int.MinValue, string.Empty, int.MinValue };
            return SqlHelper.ExecuteDataset(v_connectionstring_interno, "pr_fornecedor_seleciona_paginada", clsBase.MinValueToNull(o)).Tables[0];
        }

    }
}
