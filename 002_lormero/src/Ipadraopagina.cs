/*
 * A base page class for the application's web pages, built on the ASP.NET Page class. At Init it
 * checks the forms-authentication cookie and sends the browser to Default.aspx when the check
 * fails. It gives typed access to Session entries for the logged-in user and for default business
 * values, and to a few appSettings keys. Its helpers write client script for alerts, redirects,
 * closing windows, focus and key blocking. Other helpers check permissions against an XML list of
 * functions held in Session, sort grids with sort state kept in Session, disable editing controls
 * and send plain-text mail.
 */
using System;
using System.Text;
using System.Configuration;
using System.Xml;
using System.Data;
using System.Collections.Specialized;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using lormero.Web.Controls.UI;
using System.Net.Mail;
using System.Net;

public class Ipadraopagina	: System.Web.UI.Page
	{
		// Atributos
		private WebControl _controlFocus;
		/// <summary>
		/// One shared reader over appSettings, used by the static configuration properties below;
		/// each property reads its key again on every call.
		/// </summary>
		public static AppSettingsReader	_appConfig = new AppSettingsReader();
		/// <summary>
		/// Session keys; the properties below read and write Session through these names, so code
		/// elsewhere that uses the same string shares the same value.
		/// </summary>
		public const string C_USUARIO_LOGADO					= "v_sessao_usuario_logado"; 
		public const string C_USUARIO_LOGADO_NOME				= "v_sessao_usuario_logado_nome"; 
		public const string C_USUARIO_LOGADO_LOGIN				= "v_sessao_usuario_logado_login"; 
		public const string C_USUARIO_LOGADO_PERFIL				= "v_sessao_usuario_logado_perfil";
		public const string C_USUARIO_LOGADO_CODIGO_EXECUTIVO_CONTA				= "v_sessao_usuario_logado_codigo_executivo_conta";
		public const string C_USUARIO_LOGADO_COMISSAO_EXECUTIVO_CONTA			= "v_sessao_usuario_logado_comissao_executivo_conta";
		public const string C_USUARIO_LOGADO_PERFIL_FUNCOES		= "v_sessao_usuario_logado_perfil_funcoes";
		public const string C_ENDERECO							= "v_sessao_enderecos";
		public const string C_ENDERECO_RECARREGA_GRID			= "v_sessao_enderecos_recarrega_grid";
		public const string C_MARKUP_PADRAO						= "v_nr_markup";
		public const string C_COMISSAO_PADRAO					= "v_nr_comissao";
		public const string C_IPI_PADRAO						= "v_nr_IPI";
		public const string C_ADICIONAL_MAO_OBRA_PADRAO			= "v_nr_adicional_mao_obra";
		public const string C_MINIMO_INGREDIENTES				= "v_nr_minimo_ingrediente";
		public const string C_VALIDADE_PADRAO_EM_DIAS			= "v_nr_dias_validade";
		public const string C_DEBITA_COMISSAO_EXCLUI_PARCELA	= "v_ind_exclusao_parcela_debita_comissao";
		public const string C_DESATIVAR_FRAGRANCIA_POR_CLIENTE	= "v_ind_desativar_fragrancia_por_cliente";
		public const string C_QUANTIDADE_BLOQUEIO_SENHA			= "v_nr_qtde_bloqueio";
		public const string C_CENTRO_CUSTO_CLIENTE				= "v_cd_centro_custo_cliente";
		public const string C_CENTRO_CUSTO_MATERIA_PRIMA		= "v_cd_centro_custo_materia_prima";
		public const string C_CENTRO_CUSTO_PADRAO_DESPESAS      = "v_cd_centro_custo_padra_despesas";
		public const string C_DESENVOLVIMENTO_PROJETO_RECARREGA_GRID	= "v_sessao_desenvolvimento_projeto_recarrega_grid";
		public const string C_ORDEM_PRODUCAO_RECARREGA_GRID				= "v_sessao_ordem_producao_recarrega_grid";
		public const string C_VLR_ALCADA_PEDIDO_COMPRA			= "v_vlr_alcada_pedido_compra";
		public const string C_CENTRO_CUSTO_GASOLINA			    = "v_cd_centro_custo_gasolina";
		public const string C_ICMS_PADRAO						= "v_nr_ICMS";
		public const string C_ENCARGOS_FINANCEIROS				= "v_nr_encargos_financeiros";
		public const string C_TIPO_DOCUMENTO_FATURAMENTO		= "v_cd_tipo_documento_faturamento";
		public const string C_TIPO_DOCUMENTO_RECEBIMENTO		= "v_cd_tipo_documento_recebimento";
		public const string C_TIPO_DOCUMENTO_DESPESA			= "v_cd_tipo_documento_despesa";
		public const string C_NR_QTDE_DIAS_PAGAMENTO_DESPESA	= "v_nr_dias_pagamento_despesa";
		public const string C_CD_USUARIO_RESPONSAVEL_TECNICO	= "v_cd_usuario_resp_tecnico";
        public const string C_DS_USUARIO_RESPONSAVEL_TECNICO	= "v_ds_usuario_resp_tecnico";
		public const string C_NR_TOLERANCIA						= "v_nr_tolerancia";
		public const string C_CENTRO_CUSTO_INSUMO_INTERNO		= "v_cd_centro_custo_insumo_interno";
		public const string C_NR_DIA_PAGTO_COMISSAO				= "v_nr_dia_pagto_comissao";
		public const string C_CENTRO_CUSTO_COMISSAO				= "v_cd_centro_custo_comissao";
		public const string C_TIPO_DOCTO_COMISSAO				= "v_cd_tipo_documento_comissao";
		public const string C_TARA_PIC_X						= "v_nr_tara_pic_x";
		public const string C_TARA_PIC_Y						= "v_nr_tara_pic_y";
		public const string C_MARGEM_ANALISE					= "v_nr_margem_analise";
		public const string C_DIVISIVEL_X						= "v_nr_divisivel_pic_x";
		public const string C_DIVISIVEL_Y						= "v_nr_divisivel_pic_y";
		public const string C_CARGO_PEDIDO_COMPRA				= "v_cd_cargo_pedido_compra";

		// Propriedades
		
		#region Propriedades de sessão do usuario

			public int CodigoUsuarioLogado
			{
				// A missing entry yields int.MinValue instead of 0, so callers can tell "no user
				// in session" apart from a real code.
				get
				{
					if(Session[C_USUARIO_LOGADO] == null)
						return int.MinValue;
					else
						return Convert.ToInt32(Session[C_USUARIO_LOGADO]);
				}
			}

			public string NomeUsuarioLogado
			{
				get
				{
					if(Session[C_USUARIO_LOGADO_NOME] == null)
						return string.Empty;
					else
						return Session[C_USUARIO_LOGADO_NOME].ToString();
				}
			}

			public string LoginUsuarioLogado
			{
				get
				{
					if(Session[C_USUARIO_LOGADO_LOGIN] == null)
						return string.Empty;
					else
						return Session[C_USUARIO_LOGADO_LOGIN].ToString();
				}
			}

			public int PerfilUsuarioLogado
			{
				get
				{
					// short.MinValue marks a missing profile; it is not int.MinValue like the user code.
					if(Session[C_USUARIO_LOGADO_PERFIL] == null)
						return short.MinValue;
					else
						return Convert.ToInt32(Session[C_USUARIO_LOGADO_PERFIL]);
				}
			}

			/// <summary>
			/// Returns the raw XML list of the user's functions, which is the same entry
			/// VerificaPermissao parses.
			/// </summary>
			public string UsuarioLogado
			{
				get
				{
					if(Session[C_USUARIO_LOGADO_PERFIL_FUNCOES] == null)
				        return string.Empty;
					else
						return Session[C_USUARIO_LOGADO_PERFIL_FUNCOES].ToString();
				}
			}

		#endregion

		#region Propriedades de sessão de pardões

		/// <summary>
		/// These getters do not check for null: Convert.ToDecimal, ToInt32 and ToBoolean turn a
		/// missing Session entry into 0 or false, so an unset default reads as zero and not as a
		/// sentinel.
		/// </summary>
		public decimal MarkupPadrao
		{
			get{return Convert.ToDecimal(Session[C_MARKUP_PADRAO]);}
			set{Session[C_MARKUP_PADRAO] = value;}
		}

		public decimal ComissaoPadrao
		{
			get{return Convert.ToDecimal(Session[C_COMISSAO_PADRAO]);}
			set{Session[C_COMISSAO_PADRAO] = value;}
		}

		public decimal IPIPadrao
		{
			get{return Convert.ToDecimal(Session[C_IPI_PADRAO]);}
			set{Session[C_IPI_PADRAO] = value;}
		}

		public decimal AdicionalMaoObraPadrao
		{
			get{return Convert.ToDecimal(Session[C_ADICIONAL_MAO_OBRA_PADRAO]);}
			set{Session[C_ADICIONAL_MAO_OBRA_PADRAO] = value;}
		}

		public int MinimoIngredientesPadrao
		{
			get{return Convert.ToInt32(Session[C_MINIMO_INGREDIENTES]);}
			set{Session[C_MINIMO_INGREDIENTES] = value;}
		}

		public int DiasValidadePadrao
		{
			get{return Convert.ToInt32(Session[C_VALIDADE_PADRAO_EM_DIAS]);}
			set{Session[C_VALIDADE_PADRAO_EM_DIAS] = value;}
		}

		public bool DebitaComissaoNaExclusaodeParcela
		{
			get{return Convert.ToBoolean(Session[C_DEBITA_COMISSAO_EXCLUI_PARCELA]);}
			set{Session[C_DEBITA_COMISSAO_EXCLUI_PARCELA] = value;}
		}

		public bool DesativarFragranciaPorCliente
		{
			get{return Convert.ToBoolean(Session[C_DESATIVAR_FRAGRANCIA_POR_CLIENTE]);}
			set{Session[C_DESATIVAR_FRAGRANCIA_POR_CLIENTE] = value;}
		}

		public int QuantidadeBloqueioSenha
		{
			get{return Convert.ToInt32(Session[C_QUANTIDADE_BLOQUEIO_SENHA]);}
			set{Session[C_QUANTIDADE_BLOQUEIO_SENHA] = value;}
		}

		public int CentroCustoCliente
		{
			get{return Convert.ToInt32(Session[C_CENTRO_CUSTO_CLIENTE]);}
			set{Session[C_CENTRO_CUSTO_CLIENTE] = value;}
		}

		public int CentroCustoMateriaPrima
		{
			get{return Convert.ToInt32(Session[C_CENTRO_CUSTO_MATERIA_PRIMA]);}
			set{Session[C_CENTRO_CUSTO_MATERIA_PRIMA] = value;}
		}

		public int CentroCustoDespesasVendas
		{
			get{return Convert.ToInt32(Session[C_CENTRO_CUSTO_PADRAO_DESPESAS]);}
			set{Session[C_CENTRO_CUSTO_PADRAO_DESPESAS] = value;}
		}

		public decimal AlcadaPedidoCompra
		{
			get{return Convert.ToDecimal(Session[C_VLR_ALCADA_PEDIDO_COMPRA]);}
			set{Session[C_VLR_ALCADA_PEDIDO_COMPRA] = value;}
		}

		public int CentroCustoGasolina
		{
			get{return Convert.ToInt32(Session[C_CENTRO_CUSTO_GASOLINA]);}
			set{Session[C_CENTRO_CUSTO_GASOLINA] = value;}
		}

		#endregion
	
		#region Propriedades de sessão de IPadraoPagina

			/// <summary>
			/// Stores only a reference in a field, not in Session, so the target lasts for the
			/// current request only.
			/// </summary>
			public WebControl ControlToFocus
			{
				get{return _controlFocus;}
				set{this._controlFocus = value;}
			}

			public decimal ICMS
			{
				get{return Convert.ToDecimal(Session[C_ICMS_PADRAO]);}
				set{Session[C_ICMS_PADRAO] = value;}
			}
			
			public decimal EncergosFinanceiros
			{
				get{return Convert.ToDecimal(Session[C_ENCARGOS_FINANCEIROS]);}
				set{Session[C_ENCARGOS_FINANCEIROS] = value;}
			}
	
			public int TipoDocumentoFaturamento
			{
				get{return Convert.ToInt32(Session[C_TIPO_DOCUMENTO_FATURAMENTO]);}
				set{Session[C_TIPO_DOCUMENTO_FATURAMENTO] = value;}
			}

			public int TipoDocumentoRecebimento
			{
				get{return Convert.ToInt32(Session[C_TIPO_DOCUMENTO_RECEBIMENTO]);}
				set{Session[C_TIPO_DOCUMENTO_RECEBIMENTO] = value;}
			}
			public int TipoDocumentoDespesa
			{
				get{return Convert.ToInt32(Session[C_TIPO_DOCUMENTO_DESPESA]);}
				set{Session[C_TIPO_DOCUMENTO_DESPESA] = value;}
			}

			public int QtdeDiasPagamentoDespesa
			{
				get{return Convert.ToInt32(Session[C_NR_QTDE_DIAS_PAGAMENTO_DESPESA]);}
				set{Session[C_NR_QTDE_DIAS_PAGAMENTO_DESPESA] = value;}
			}

			public int CodigoUsuarioResponsavelTecnico
			{
				get{return Convert.ToInt32(Session[C_CD_USUARIO_RESPONSAVEL_TECNICO]);}
				set{Session[C_CD_USUARIO_RESPONSAVEL_TECNICO] = value;}
			}
            /// <summary>
            /// Convert.ToString turns a missing entry into an empty string, so this getter never
            /// returns null.
            /// </summary>
            public string UsuarioResponsavelTecnico
            {
                get { return Convert.ToString(Session[C_DS_USUARIO_RESPONSAVEL_TECNICO]); }
                set { Session[C_DS_USUARIO_RESPONSAVEL_TECNICO] = value; }
            }
			public decimal Tolerancia
			{
				get{return Convert.ToDecimal(Session[C_NR_TOLERANCIA]);}
				set{Session[C_NR_TOLERANCIA] = value;}
			}

			public int CentroCustoInsumoInterno
			{
				get{return Convert.ToInt32(Session[C_CENTRO_CUSTO_INSUMO_INTERNO]);}
				set{Session[C_CENTRO_CUSTO_INSUMO_INTERNO] = value;}
			}

			public int DiaPagamentoComissao
			{
				get{return Convert.ToInt32(Session[C_NR_DIA_PAGTO_COMISSAO]);}
				set{Session[C_NR_DIA_PAGTO_COMISSAO] = value;}
			}

			public int CentroCustoComissao
			{
				get{return Convert.ToInt32(Session[C_CENTRO_CUSTO_COMISSAO]);}
				set{Session[C_CENTRO_CUSTO_COMISSAO] = value;}
			}

			public int TipoDocumentoComissao
			{
				get{return Convert.ToInt32(Session[C_TIPO_DOCTO_COMISSAO]);}
				set{Session[C_TIPO_DOCTO_COMISSAO] = value;}
			}

			public decimal TaraPicX
			{
				get {return Convert.ToDecimal(Session[C_TARA_PIC_X]); }
				set { Session[C_TARA_PIC_X] = value; }
			}

			public decimal TaraPicY
			{
				get { return Convert.ToDecimal(Session[C_TARA_PIC_Y]); }
				set { Session[C_TARA_PIC_Y] = value; }
			}

			public decimal MargemAnalise
			{
				get { return Convert.ToDecimal(Session[C_MARGEM_ANALISE]); }
				set { Session[C_MARGEM_ANALISE] = value; }
			}

			public decimal FatorDivisivelPicX
			{
				get { return Convert.ToDecimal(Session[C_DIVISIVEL_X]); }
				set { Session[C_DIVISIVEL_X] = value; }
			}

			public decimal FatorDivisivelPicY
			{
				get { return Convert.ToDecimal(Session[C_DIVISIVEL_Y]); }
				set { Session[C_DIVISIVEL_Y] = value; }
			}

			public int CargoPedidoCompra
			{
				get { return Convert.ToInt32(Session[C_CARGO_PEDIDO_COMPRA]); }
				set { Session[C_CARGO_PEDIDO_COMPRA] = value; }
			}
		#endregion

		#region	Propriedades para ajuste do SharePoint 
        /// <summary>
        /// AppSettingsReader.GetValue throws when the key is absent from appSettings, so each of
        /// these static properties fails if its key is not configured.
        /// </summary>
        public static string webConfigApplicationPath
        {
            get { return _appConfig.GetValue("ApplicationPath", typeof(string)).ToString(); }
        }

		public static string webConfigSharepoint
		{
			get{return _appConfig.GetValue("EnderecoSharepoint", typeof(string)).ToString();}
		}
		
		public static string webConfigSharepointUsuario
		{
			get{return _appConfig.GetValue("UsuarioSharepoint", typeof(string)).ToString();}
		}
		
		public static string webConfigSharepointSenha
		{
			get{return _appConfig.GetValue("SenhaUsuarioSharepoint", typeof(string)).ToString();}
		}
		#endregion
		
        #region	Propriedades para ajuste do IP da máquina 

        /// <summary>
        /// Plain pass-through of the configured value; nothing in this class reads it.
        /// </summary>
        public static string WebConfigIPProducao
        {
            get { return _appConfig.GetValue("IPPRODUCAO", typeof(string)).ToString(); }
        }

        public static string WebConfigIPHomologacao
        {
            get { return _appConfig.GetValue("IPHomologacao", typeof(string)).ToString(); }
        }
        #endregion

        // Métodos

        protected override void OnInit(EventArgs e)
		{
			// Context is null when the page is built outside a request, so the session check is
			// skipped there.
			if (this.Context == null)
				base.OnInit (e);			
			else
			{
				// Response.Redirect ends the request here, so a failed check neither runs the
				// postback nor renders the page, with or without JavaScript in the browser.
				if(!ValidarSessao())
					Response.Redirect("Default.aspx?ErrorNumber=1");
				// This line runs only after validation passes, because a failed check has already
				// redirected; the Init handlers of derived pages therefore run only for a valid
				// session.
				base.OnInit (e);
			}

		}

		/// <summary>
		/// After the base pre-render, adds the key-blocking script and, if a focus target was set,
		/// a startup script that focuses it in the browser.
		/// </summary>
		protected override void OnPreRender(EventArgs e)
		{
			if (this.Context == null)
				base.OnPreRender(e);
			else
			{
				base.OnPreRender(e);
				
				// The key and context-menu blocking is left out while a debugger is attached.
				if (!System.Diagnostics.Debugger.IsAttached)
					DesabilitaAtalhos(this);
				
				// With no focus target nothing more is registered, so pages that never set
				// ControlToFocus get no focus script.
				if (ControlToFocus == null) return;

				StringBuilder script;
				script = new StringBuilder();
				script.Append("<script language='Javascript'> ");
				script.Append("var o = document.getElementById('");
				script.Append(_controlFocus.ClientID);
				script.Append("')\n");
				script.Append("if (o != null) o.focus();");
				script.Append("</script>");
				// A startup script is emitted after the form's elements, so getElementById can
				// find the control; the null test in the script covers a control that was not
				// rendered.
				this.Page.RegisterStartupScript("FirstControlToFocus", script.ToString());
			}
		}

		/// <summary>
		/// Returns true only when the authentication cookie decrypts to a ticket that has not
		/// expired. Any exception, such as a missing cookie or a value that cannot be decrypted,
		/// ends in the catch and yields false.
		/// </summary>
		public bool ValidarSessao()
		{
			try
			{
				// When the cookie is absent this is null, and the next line throws into the catch.
				HttpCookie cookieAutenticacao = Request.Cookies["lormeRoAdminAutenticacao"];
				string cookiePath = cookieAutenticacao.Value.ToString();

				if (cookieAutenticacao.Name == null) return false;
				
				// Decrypt rebuilds the forms ticket from the cookie value; Expired compares its
				// expiry time with the current time.
				if (FormsAuthentication.Decrypt(cookiePath).Expired == false)
				{
					// For a live ticket, the cookie expiry is moved forward by the session timeout
					// in minutes, for example 20 when Session.Timeout is 20.
					cookieAutenticacao.Expires = cookieAutenticacao.Expires.AddMinutes(Session.Timeout);	
					return true;
				}
				else
				{
					// Giving the forms cookie a time one hour in the past makes the browser drop
					// it, and SignOut clears the authentication ticket.
					Response.Cookies[FormsAuthentication.FormsCookieName].Expires = System.DateTime.Now.AddHours(-1.0);
					FormsAuthentication.SignOut();
					// The session is abandoned and emptied, so the values above read as their
					// defaults for the rest of this request.
					Session.Abandon();
					Session.RemoveAll();
					return false;
				}
			}
			catch
			{
				// Every failure counts as an invalid session, which makes OnInit redirect.
				return false;
			}

		}

		/// <summary>
		/// Shows an alert when the page loads. Apostrophes are removed so the text cannot close the
		/// JavaScript string; for example, "It's done" becomes "Its done".
		/// </summary>
		protected void ClientMessage(Control control, string strMessage)
		{
			StringBuilder script;
			script = new StringBuilder();
			script.Append("\n<SCRIPT LANGUAGE='JavaScript'>\n");
			script.Append("function ShowMessage()");
			script.Append("{\n");
			script.Append("\talert('" + strMessage.Replace("'", "") + "');\n");
			script.Append("}\n");
			script.Append("window.onload = ShowMessage;\n");
			script.Append("</SCRIPT>");

			// Script blocks are keyed, and only the first block registered under "ShowMessage" on
			// a page is kept, so a second call in the same request shows nothing new.
			control.Page.RegisterClientScriptBlock("ShowMessage", script.ToString());
		}

		/// <summary>
		/// Opens strPage in the top window through client script. It throws when the control is not
		/// on a page and does nothing when the browser reports no JavaScript support.
		/// </summary>
		public static void Redirect(Control control,string strPage)
		{
			if(control.Page == null)
				throw new ArgumentException("The Control must be added to a Page before you can set the IntialFocus to it.");

			// The check uses the browser capabilities ASP.NET derives from the request, not a test
			// run in the browser.
			if(!control.Page.Request.Browser.JavaScript)
				return;
		
			StringBuilder script;
			script = new StringBuilder();
			script.Append("\n<SCRIPT LANGUAGE='JavaScript'>\n");
			script.Append("<!--\n");
			script.Append("window.open('" + strPage + "', '_top', 'status:no');\n");
			script.Append("// -->\n");
			script.Append("</SCRIPT>");

			// Redirect and RedirectMsg both register under the key "Redirect", so in one request
			// only the first one registered takes effect.
			control.Page.RegisterClientScriptBlock("Redirect", script.ToString());
		}

		/// <summary>
		/// Like Redirect, but shows an alert with apostrophes removed before it opens the target
		/// page.
		/// </summary>
		public static void RedirectMsg(Control control,string strPage, string strMessage)
		{
			if(control.Page == null)
				throw new ArgumentException("The Control must be added to a Page before you can set the IntialFocus to it.");

			if(!control.Page.Request.Browser.JavaScript)
				return;

			StringBuilder script;
			script = new StringBuilder();
			script.Append("\n<SCRIPT LANGUAGE='JavaScript'>\n");
			script.Append("<!--\n");
			script.Append("\talert('" + strMessage.Replace("'", "") + "');\n");
			script.Append("window.open('" + strPage + "', '_top', 'status:no');\n");
			script.Append("// -->\n");
			script.Append("</SCRIPT>");

			control.Page.RegisterClientScriptBlock("Redirect", script.ToString());
		}	

		public bool VerificaPermissao(int iPermissao)
		{
			try
			{
				XmlDocument xmlFuncoes = new XmlDocument();
				// A missing Session entry throws here, as does XML that cannot be parsed, and both
				// cases go to the catch.
				xmlFuncoes.LoadXml(Session[C_USUARIO_LOGADO_PERFIL_FUNCOES].ToString());
			
				bool retorno = false;
			
				// An empty document has no child nodes and keeps the result false.
				if(xmlFuncoes.HasChildNodes)
					retorno = (xmlFuncoes.SelectNodes("/Funcoes/pf[@func='" + iPermissao.ToString() + "']").Count > 0) ? true : false;
			
				return retorno;
			}
			catch
			{
				// On failure the browser is sent back to Default.aspx by script; the method still
				// returns false so the caller can stop its work.
				Redirect(this.Page, "Default.aspx?ErrorNumber=1");
				return false;
			}
		}

		/// <summary>
		/// Sorts one table of the DataSet stored in Session["dsConsulta"] and rebinds the grid to
		/// it. The sort column and order live in Session["SortColumn"] and Session["SortOrder"],
		/// shared with the other overload and with every page in the session.
		/// </summary>
		protected void SorteiaGrid(string _strExpressao,DataGrid dtgTemp, int iTable)
		{
			// Leaves the grid untouched when there is no stored DataSet, it has no tables or the
			// chosen table has no rows.
			if(Session["dsConsulta"] == null || ((DataSet)Session["dsConsulta"]).Tables.Count < 1 ||((DataSet)Session["dsConsulta"]).Tables[iTable].Rows.Count < 1)
                return;

			// On the first sort of the session the order starts empty, so the toggle below turns
			// it into ASC.
			if (Session["SortColumn"] == null)
			{
				Session["SortColumn"] = _strExpressao;
				Session["SortOrder"] = "";
			}
			    
			// Column names are compared without regard to case or surrounding spaces. For example,
			// a first click on "Nome" gives ASC, a second click on "Nome" gives DESC, and a click
			// on "Data" then gives ASC.
			if (Session["SortColumn"].ToString().ToUpper().Trim() != _strExpressao.ToUpper().Trim())
			{
				Session["SortColumn"] = _strExpressao;
				Session["SortOrder"] = "ASC"; // O padrão é ascendente
			}
			else
			{
				if (Session["SortOrder"].ToString().ToUpper() == "ASC")
				    Session["SortOrder"] = "DESC";
				else
					Session["SortOrder"] = "ASC";
			}

			DataSet _dsRelatorio = (DataSet)Session["dsConsulta"];

			if (_dsRelatorio.Tables.Count == 0)
				return;
				
			// Select with an empty filter keeps every current row, ordered by "column ASC" or
			// "column DESC".
			DataRow[] rowRetornaLancamentos = (_dsRelatorio.Tables[iTable].Select(string.Empty, Session["SortColumn"].ToString() + " " + Session["SortOrder"].ToString(), DataViewRowState.CurrentRows));
			DataSet _dsRetornoOrdenado=new DataSet();

			// The DataSet is rebuilt with the tables in their original order: the sorted rows are
			// merged in at the chosen index and every other table is copied.
			for (int count = 0; count <= _dsRelatorio.Tables.Count - 1; count ++)
			{
			    if (iTable == count)
					_dsRetornoOrdenado.Merge(rowRetornaLancamentos);
				else
					_dsRetornoOrdenado.Tables.Add(_dsRelatorio.Tables[count].Copy());
			}

			// Replacing the stored DataSet keeps the sorted order for later postbacks and for the
			// next toggle.
			Session["dsConsulta"] = _dsRetornoOrdenado;
			dtgTemp.DataSource = ((DataSet)Session["dsConsulta"]).Tables[iTable];
			dtgTemp.DataBind();
		}

		/// <summary>
		/// Same toggle as above, but it sorts the given table through its DefaultView and does not
		/// change Session["dsConsulta"].
		/// </summary>
		protected void SorteiaGrid(string _strExpressao,DataGrid dtgTemp, DataTable dtDados)
		{
			if(dtDados == null || dtDados.Rows.Count < 1)
				return;
		
			if (Session["SortColumn"] == null)
			{
				Session["SortColumn"] = _strExpressao;
				Session["SortOrder"] = "";
			}

			if (Session["SortColumn"].ToString().ToUpper().Trim() != _strExpressao.ToUpper().Trim())
			{
				Session["SortColumn"] = _strExpressao;
				Session["SortOrder"] = "ASC"; // O padrão é ascendente
			}
			else
			{
				if (Session["SortOrder"].ToString().ToUpper() == "ASC")
					Session["SortOrder"] = "DESC";
				else
					Session["SortOrder"] = "ASC";
			}

			// Setting DefaultView.Sort changes only the view's order, not the row order of dtDados
			// itself.
			dtDados.DefaultView.Sort = Session["SortColumn"].ToString() + " " + Session["SortOrder"].ToString();
			dtgTemp.DataSource = dtDados.DefaultView;

			dtgTemp.DataBind();
		}

		/// <summary>
		/// Registers a script that closes the browser window. The parentheses in window.onload =
		/// CloseWindow() call the function as soon as the script is parsed, not when the page has
		/// loaded.
		/// </summary>
		public static void CloseWindow(Control control)
		{
			StringBuilder script;
			script = new StringBuilder();
			script.Append("\n<SCRIPT LANGUAGE='JavaScript'>\n");
			script.Append("function CloseWindow()");
			script.Append("{\n");
			script.Append("\twindow.close();\n");
			script.Append("}\n");
			script.Append("window.onload = CloseWindow();\n");
			script.Append("</SCRIPT>");

			control.Page.RegisterClientScriptBlock("CloseWindow", script.ToString());
		}

		/// <summary>
		/// Sets window.returnValue before closing, so the page that opened this window as a dialog
		/// can read the value. The value is inserted inside single quotes as given.
		/// </summary>
		public static void CloseWindow(Control control, string valorRetornado)
		{
			StringBuilder script;
			script = new StringBuilder();
			script.Append("\n<SCRIPT LANGUAGE='JavaScript'>\n");
			script.Append("function CloseWindow()");
			script.Append("{\n");
			script.Append("\twindow.returnValue='" + valorRetornado + "';\n");
			script.Append("\twindow.close();\n");
			script.Append("}\n");
			script.Append("window.onload = CloseWindow();\n");
			script.Append("</SCRIPT>");

			control.Page.RegisterClientScriptBlock("CloseWindow", script.ToString());
		}

		/// <summary>
		/// Shows an alert before it sets the return value and closes the window; all three close
		/// helpers share the key "CloseWindow", so only the first one registered in a request is
		/// used.
		/// </summary>
		public static void CloseWindowMessage(Control control, string valorRetornado, string strMessage)
		{
			StringBuilder script;
			script = new StringBuilder();
			script.Append("\n<SCRIPT LANGUAGE='JavaScript'>\n");
			script.Append("function CloseWindow()");
			script.Append("{\n");
			script.Append("\talert('" + strMessage.Replace("'", "") + "');\n");
			script.Append("\twindow.returnValue='" + valorRetornado + "';\n");
			script.Append("\twindow.close();\n");
			script.Append("}\n");
			script.Append("window.onload = CloseWindow();\n");
			script.Append("</SCRIPT>");

			control.Page.RegisterClientScriptBlock("CloseWindow", script.ToString());
		}
		
		/// <summary>
		/// Grid cells with no text carry "&amp;nbsp;", so this turns "Ana&amp;nbsp;" into "Ana" and
		/// a blank cell into an empty string. A null text throws.
		/// </summary>
		public static string TratarTextGrid(string  text)
		{
			return text.Replace("&nbsp;"," ").Trim();
		}

		/// <summary>
		/// Adds a script that disables the context menu and cancels the keys named in its own
		/// comments by clearing the key code and returning false.
		/// </summary>
		private void DesabilitaAtalhos(Page p)
		{
			StringBuilder script;
			script = new StringBuilder();
			script.Append("\nfunction DesabilitaBotaoDireito()	{		return false;	}	");
			script.Append("\ndocument.oncontextmenu = DesabilitaBotaoDireito;");
			script.Append("\ndocument.onkeydown = function()");
			script.Append("\n{");
			script.Append("\n\t//Bloqueia o F3");
			script.Append("\n\tif (event.keyCode == 114)");
			script.Append("\n\t{");
			script.Append("\n\t\tevent.keyCode = 0");
			script.Append("\n\t\treturn false");
			script.Append("\n\t}");
			script.Append("\n");
			script.Append("\n\t//Bloqueia o F11");
			script.Append("\n\tif (event.keyCode == 122)");
			script.Append("\n\t{");
			script.Append("\n\t\tevent.keyCode = 0");
			script.Append("\n\t\treturn false");
			script.Append("\n\t}");
			script.Append("\n\t// Bloqueia o Crtl+N");
			script.Append("\n\tif (event.keyCode == 78 & event.ctrlKey == true)");
			script.Append("\n\t{");
			script.Append("\n\t\tevent.keyCode = 0");
			script.Append("\n\t\treturn false");
			script.Append("\n\t}");
			script.Append("\n\t// Bloqueia o Crtl+O");
			script.Append("\n\tif (event.keyCode == 79 & event.ctrlKey == true)");
			script.Append("\n\t{");
			script.Append("\n\t\tevent.keyCode = 0");
			script.Append("\n\t\treturn false");
			script.Append("\n\t}");
			script.Append("\n\t// Bloqueia o Crtl+P");
			script.Append("\n\tif (event.keyCode == 80 & event.ctrlKey == true)");
			script.Append("\n\t{");
			script.Append("\n\t\tevent.keyCode = 0");
			script.Append("\n\t\treturn false");
			script.Append("\n\t}");
			script.Append("\n\t// Bloqueia o Crtl+E");
			script.Append("\n\tif (event.keyCode == 69 & event.ctrlKey == true)");
			script.Append("\n\t{");
			script.Append("\n\t\tevent.keyCode = 0");
			script.Append("\n\t\treturn false");
			script.Append("\n\t}	");
			script.Append("\n\t// Bloqueia o Crtl+I");
			script.Append("\n\tif (event.keyCode == 73 & event.ctrlKey == true)");
			script.Append("\n\t{");
			script.Append("\n\t\tevent.keyCode = 0");
			script.Append("\n\t\treturn false");
			script.Append("\n\t}	");
			script.Append("\n\t// Bloqueia o Crtl+H");
			script.Append("\n\tif (event.keyCode == 72 & event.ctrlKey == true)");
			script.Append("\n\t{");
			script.Append("\n\t\tevent.keyCode = 0");
			script.Append("\n\t\treturn false");
			script.Append("\n\t}	");
			script.Append("\n\t//Bloqueia o F5");
			script.Append("\n\tif (event.keyCode == 116)");
			script.Append("\n\t{");
			script.Append("\n\t\tevent.keyCode = 0");
			script.Append("\n\t\treturn false");
			script.Append("\n\t}");
			script.Append("\n\t// Bloqueia o ESC");
			script.Append("\n\tif (event.keyCode == 27)");
			script.Append("\n\t{");
			script.Append("\n\t\tevent.keyCode = 0");
			script.Append("\n\t\treturn false");
			script.Append("\n\t}");
			script.Append("\n\t//Transforma o Backspace em <- mais Del");
			// Backspace returns true, so it is not cancelled like the other keys.
			script.Append("\n\tif (event.keyCode == 8)");
			script.Append("\n\t{");
			script.Append("\n\t\tevent.keyCode = 37 + 46");
			script.Append("\n\t\treturn true");
			script.Append("\n\t}");
			script.Append("\n}");

			// The script is wrapped in a script tag here because the builder holds only the
			// JavaScript body.
			p.RegisterClientScriptBlock("DesabilitaAtalhos", "\n<script language='javascript'>\n" + script.ToString() + "\n</script>");
		}

		/// <summary>
		/// Scans each repeater item's direct children only. Exact type matches on EditBox and
		/// ComboBox are disabled, and ImageButton and HyperLink are hidden; subclasses of these
		/// types and controls nested deeper are left as they are.
		/// </summary>
		public void DesabilitaCampos(Repeater objRepeater)
		{
			foreach(Control parent in objRepeater.Items)
			{
				foreach(Control child in parent.Controls)
				{
					// GetType() == typeof(...) matches only the exact type, unlike an is test.
					if(child.GetType() == typeof(EditBox))
						((BaseTextBox)child).Enabled = false;
					else if ((child.GetType() == typeof(ComboBox)))
						((WebControl)child).Enabled = false;
					else if(child.GetType() == typeof(ImageButton))
						child.Visible = false;
					else if(child.GetType() == typeof(HyperLink))
						child.Visible = false;
				}
			}
		}

		/// <summary>
		/// Walks rows, then cells, then the direct children of each cell, and applies the same
		/// rules as the repeater version.
		/// </summary>
		public void DesabilitaCampos(DataGrid objDataGrid)
		{
			foreach(TableRow itemRow in objDataGrid.Items)
			{
				foreach(Control item in itemRow.Cells)
				{
					foreach(Control control in item.Controls)
					{
						if(control.GetType() == typeof(EditBox))
							((BaseTextBox)control).Enabled = false;
						else if(control.GetType() == typeof(ComboBox))
							((WebControl)control).Enabled = false;
						else if(control.GetType() == typeof(ImageButton))
							control.Visible = false;
						else if(control.GetType() == typeof(HyperLink))
							control.Visible = false;
					}
				}
			}
		}

		/// <summary>
		/// The BaseGrid is treated as a DataGrid; a grid that is not one makes this cast throw
		/// InvalidCastException.
		/// </summary>
		public void DesabilitaCampos(BaseGrid objBaseGrid)
		{
			foreach(TableRow itemRow in ((DataGrid)objBaseGrid).Items)
			{
				foreach(Control item in itemRow.Cells)
				{
					foreach(Control control in item.Controls)
					{
						if(control.GetType() == typeof(EditBox))
							((BaseTextBox)control).Enabled = false;
						else if(control.GetType() == typeof(ComboBox))
							((WebControl)control).Enabled = false;
						else if(control.GetType() == typeof(ImageButton))
							control.Visible = false;
						else if(control.GetType() == typeof(HyperLink))
							control.Visible = false;
					}
				}
			}
		}

		/// <summary>
		/// Returns the first direct child whose ID equals id, comparing case-sensitively, or null
		/// when none matches; it does not search nested controls.
		/// </summary>
		public Control GetControlByID(ControlCollection controls,string id)
		{
			Control control = null;
			foreach (Control child in controls)
			{
				if(child.ID == id)
				{
					control = child;
					break;
				}
			}
			return control;
		}

		public static string WebCurrentUrl()
		{
			string url = string.Empty;

			NameValueCollection coll;
			coll = HttpContext.Current.Request.ServerVariables;

			string AppPath = "http://" + coll["server_name"];
			// Port 80 is left out of the URL; any other port is appended, and the scheme is always
			// http.
			if(coll["server_port"] != "80")
				AppPath += ":" + coll["server_port"];

			// Return the complete Web application path.
			url = AppPath + coll["url"];
			// The query string is added only when it is not empty, so no lone "?" appears.
			if(coll["query_string"].Length > 0)
				url += "?" + coll["query_string"];

			return url;
		}

		public static string WebServerPath()
		{
			string url = string.Empty;

			NameValueCollection coll;
			coll = HttpContext.Current.Request.ServerVariables;

			string AppPath = "http://" + coll["server_name"];
			if(coll["server_port"] != "80")
				AppPath += ":" + coll["server_port"];

			return AppPath + HttpContext.Current.Request.ApplicationPath;
		}

		/// <summary>
		/// Sends a plain-text UTF-8 message to the recipients listed in strTo, separated by
		/// semicolons. An empty strTo sends nothing.
		/// </summary>
		public void EnvioEmail(string strFrom, string strsubject, string strBody, string strTo)
		{
            MailMessage mail = new MailMessage();
            // No host is set here, so SmtpClient uses the one from its default configuration; port
            // and credentials are set explicitly.
            SmtpClient client = new SmtpClient();

            client.Port = 587;
            client.Credentials = new NetworkCredential("USUARIO_SMTP", "SENHA_SMTP");
            
            mail.From = new MailAddress(strFrom);
            mail.BodyEncoding = Encoding.UTF8;
            mail.IsBodyHtml = false;
            mail.Subject = strsubject;
            mail.Body = strBody;

            if (strTo != "")
            {
                string[] vetor = strTo.Split(Convert.ToChar(";"));

                for (int count = 0; count < vetor.Length; count++)
                {
                    // Empty pieces are skipped, and any remaining semicolon is removed before the
                    // address is added; the MailAddressCollection may still reject an address that
                    // is not valid.
                    if (vetor[count].ToString() != "" && vetor[count].ToString().Trim() != ";")
                        mail.To.Add(vetor[count].ToString().Replace(";", ""));
                }

                // The message is sent only when at least one recipient was added, and it is
                // disposed in both branches.
                if (mail.To.Count > 0)
                {
                    client.Send(mail);
                    mail.Dispose();
                }
                else
                {
                    mail.Dispose();
                }
            }

		}
	
	}
