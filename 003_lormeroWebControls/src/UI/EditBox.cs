using System;
using System.ComponentModel;
using System.Drawing;
using System.Security;
using System.Security.Permissions;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace lormero.Web.Controls.UI
{
	/// <summary>
	/// Callers and subclasses must hold at least Minimal ASP.NET hosting permission. The designer
	/// treats Text as the default property and uses the ToolboxData markup when the control is
	/// dropped on a page.
	/// </summary>
	[
	AspNetHostingPermission(SecurityAction.Demand, Level=AspNetHostingPermissionLevel.Minimal),
	AspNetHostingPermission(SecurityAction.InheritanceDemand, Level=AspNetHostingPermissionLevel.Minimal),
	DefaultProperty("Text"),
	ToolboxData("<{0}:EditBox runat=server></{0}:EditBox>")
	]
	public class EditBox: BaseTextBox, IValidator
	{
		/// <summary>
		/// The chosen member drives the mask, MaxLength, how Value strips or applies separators,
		/// the client script handlers and the validators created. Members not handled in a given
		/// switch fall to its default branch.
		/// </summary>
		public enum FormatList
		{
			ZipCode,
			CPF,
			CNPJ,
			PhoneNumber,
			PhoneNumberDDD,
			ShortDate,
			DateMonthYear,
			DateYear,
			DateTime,
			ShortTime,
			/// <summary>
			/// Custom takes its mask from the Mask property, with backslashes removed by GetMask.
			/// </summary>
			Custom,
			Number,
			Currency,
			/// <summary>
			/// Texto is the default when Format is unset. It has no mask, and its server check is
			/// Funcoes.ValidaTexto.
			/// </summary>
			Texto,
			EMail
		}

		/// <summary>
		/// Each '#' marks one digit slot and every other character is a literal. The backslashes
		/// escape '.' for .NET custom numeric formats in Formatar. GetMask removes them before the
		/// mask reaches AplicaMascaras or the client script, so "##\.###" becomes "##.###".
		/// </summary>
		private const string MASK_CNPJ = @"##\.###\.###/####-##";
		private const string MASK_CPF = @"###\.###\.###-##";
		private const string MASK_SHORTDATE = @"##/##/####";
		private const string MASK_DATEMONTHYEAR = @"##/####";
		private const string MASK_DATEYEAR = @"####";
		private const string MASK_DATETIME = @"##/##/#### ##:##";
		/// <summary>
		/// This is the 8-digit form. The setter of Value and Formatar switch to "#####-####" when
		/// the input is not 8 characters long.
		/// </summary>
		private const string MASK_PHONENUMBER = @"####-####";
		private const string MASK_PHONENUMBERDDD = @"(###) #####-####";
		private const string MASK_SHORTTIME = @"##:##";
		private const string MASK_ZIPCODE = @"#####-###";
		/// <summary>
		/// Portuguese messages assigned to the child validators and to _errorMessage in Validate.
		/// </summary>
		private const string MSG_ERRO_CPF_INVALIDO = "CPF inválido";
		private const string MSG_ERRO_CNPJ_INVALIDO = "CNPJ inválido";
		private const string MSG_ERRO_DATA_INVALIDA = "Data inválida";
		private const string MSG_ERRO_DIAMES_INVALIDA = "Dia e Mês inválido";
		private const string MSG_ERRO_ANO_INVALIDA = "Ano inválido";
		private const string MSG_ERRO_CEP_INVALIDO = "CEP inválido";
		private const string MSG_ERRO_HORA_INVALIDA = "Hora inválida";
		private const string MSG_ERRO_NUMERO_INVALIDO = "Número inválido";
		private const string MSG_ERRO_MOEDA_INVALIDA = "Moeda inválida";
		private const string MSG_ERRO_MOEDA_MENOR = "O valor deve ser maior que $0,00";
		private const string MSG_ERRO_TEXTO_INVALIDO = "Texto inválido";
		private const string MSG_ERRO_EMAIL_INVALIDO = "E-Mail Inválido";

		/// <summary>
		/// These hold the validators built in CreateChildControls. Render also replaces reqVal with
		/// a fresh validator when it has to show a failed server check.
		/// </summary>
		private CustomValidator cvVal = null;
		private RangeValidator rgVal = null;
		private RequiredFieldValidator reqVal = null;

        /// <summary>
        /// Plain fields, not ViewState, so they hold only the outcome of the current request's
        /// Validate call. They are exposed through IsValid and ErrorMessage.
        /// </summary>
        private bool _valid = true;
        private string _errorMessage = string.Empty;

		public EditBox() : base()
		{
		}

		/// <summary>
		/// Indica quantas casa decimais serão aceitas após o usuário digitar a vírgula.
		/// </summary>
		[
		Category("lormeRo"),
		Bindable(true),
		Localizable(true),
		DefaultValue(0),
		Description("Indica quantas casa decimais serão aceitas após o usuário digitar a vírgula.")
		]
		public virtual short Decimals
		{
			get 
			{ 
				// ViewState keeps the boxed short. A missing entry reads as 0 decimal places.
				return ViewState["Decimals"] != null ? 
						Convert.ToInt16(ViewState["Decimals"]): (short)0; 
			}
			set 
			{ 
                // The check reads the current Format, so Currency requires Decimals to be set to 2
                // or more first. Setting it to 0 or 1 while the format is Currency throws.
                if (value < 2 && Format == FormatList.Currency)
                    throw new Exception("Controle do tipo Moeda, não pode ter casas decimais menor que 2 dígitos");
				ViewState["Decimals"] = value; 
			}
		}

		/// <summary>
		/// Permite ao desenvolvedor customizar uma máscara a ser formatada no controle. Ex: (###) ####-####.
		/// Onde no lugar do caracter # será permitida a entrada de números.
		/// </summary>
		[
		Category("lormeRo"),
		Bindable(true),
		Localizable(true),
		DefaultValue(""),
		Description("Permite ao desenvolvedor customizar uma máscara a ser formatada no controle. Ex: (###) ####-####.\nOnde no lugar do caracter # será permitida a entrada de números.")
		]
		public virtual string Mask
		{
			get 
			{ 
				// An empty mask means GetMask returns "" for Number and Custom, and no
				// Textbox_Mask handler is attached.
				return ViewState["Mask"] != null ? (string)ViewState["Mask"]: "";
			}
			set 
			{ 
				ViewState["Mask"] = value; 
			}
		}

		/// <summary>
		/// Indica o formato a ser utilizado pelo controle, filtrando a entrada de dados do usuário. Valor Padrão (Texto)
		/// </summary>
		[
		Category("lormeRo"),
		Bindable(true),
		Localizable(true),
		DefaultValue(FormatList.Texto),
		Description("Indica o formato a ser utilizado pelo controle, filtrando a entrada de dados do usuário. Valor Padrão (Texto)")
		]
		public virtual FormatList Format
		{
			get 
			{ 
				// Returns Texto when no format has been stored.
				return ViewState["Format"] != null ? 
						(FormatList)ViewState["Format"]: FormatList.Texto; 
			}
			set
			{
				ViewState["Format"] = value;
				// MaxLength here counts the escape backslashes: CNPJ gives 20 and CPF gives 16.
				// OnInit's default branch later sets it to the stripped mask length, 18 and 14.
				// Number, Currency, Custom, Texto and EMail change no other setting. The
				// document-style and phone formats clear MinValue and MaxValue. The date and time
				// formats keep them.
				switch (value)
				{
					case FormatList.CNPJ:
						MaxLength = MASK_CNPJ.Length;
						// Format is stored before Decimals is set to 0, so the Currency check in
						// the Decimals setter sees the new format.
						Decimals = 0;
						// ControleExtenso only feeds the Currency onblur call in OnInit, so the
						// masked formats reset it.
						ControleExtenso = string.Empty;
						MaxValue = string.Empty;
						MinValue = string.Empty;
						break;
					case FormatList.CPF:
						MaxLength = MASK_CPF.Length;
						Decimals = 0;
						ControleExtenso = string.Empty;
						MaxValue = string.Empty;
						MinValue = string.Empty;
						break;
					case FormatList.ShortDate:
						MaxLength = MASK_SHORTDATE.Length;
						Decimals = 0;
						ControleExtenso = string.Empty;
						break;
					case FormatList.DateMonthYear:
						MaxLength = MASK_DATEMONTHYEAR.Length;
						Decimals = 0;
						ControleExtenso = string.Empty;
						break;
					case FormatList.DateYear:
						MaxLength = MASK_DATEYEAR.Length;
						Decimals = 0;
						ControleExtenso = string.Empty;
						break;
					case FormatList.DateTime:
						MaxLength = MASK_DATETIME.Length;
						Decimals = 0;
						ControleExtenso = string.Empty;
						break;
					case FormatList.PhoneNumber:
						MaxLength = MASK_PHONENUMBER.Length;
						Decimals = 0;
						ControleExtenso = string.Empty;
						MaxValue = string.Empty;
						MinValue = string.Empty;
						break;
					case FormatList.PhoneNumberDDD:
						MaxLength = MASK_PHONENUMBERDDD.Length;
						Decimals = 0;
						ControleExtenso = string.Empty;
						MaxValue = string.Empty;
						MinValue = string.Empty;
						break;
					case FormatList.ShortTime:
						MaxLength = MASK_SHORTTIME.Length;
						Decimals = 0;
						ControleExtenso = string.Empty;
						break;
					case FormatList.ZipCode:
						MaxLength = MASK_ZIPCODE.Length;
						Decimals = 0;
						ControleExtenso = string.Empty;
						MaxValue = string.Empty;
						MinValue = string.Empty;
						break;
				}
			}
		}

        /// <summary>
        /// Propriedade que permite obter o valor digitado pelo usuário sem formatação ou informar o valor sem formatação e exibi-lo formatado.
        /// </summary>
        [
        Category("lormeRo"),
        Bindable(true),
        Localizable(true),
        DefaultValue(""),
        Description("Propriedade que permite obter o valor digitado pelo usuário sem formatação ou informar o valor sem formatação e exibi-lo formatado.")
        ]
        public string ValueString
        {
            get
            {
                // Plain alias for Value, so it gets the same stripping and masking.
                return Value;
            }
            set
            {
                Value = value;
            }
        }

        /// <summary>
        /// Propriedade que permite obter o valor digitado pelo usuário sem formatação ou informar o valor sem formatação e exibi-lo formatado.
        /// </summary>
        [
        Category("lormeRo"),
        Bindable(true),
        Localizable(true),
        DefaultValue(""),
        Description("Propriedade que permite obter o valor digitado pelo usuário sem formatação ou informar o valor sem formatação e exibi-lo formatado.")
        ]
        public bool ValueBoolean
        {
            get
            {
                // Parses the unmasked Value. An empty Texto field gives "", which makes
                // Convert.ToBoolean throw FormatException.
                return Convert.ToBoolean(Value);
            }
            set
            {
                Value = value.ToString();
            }
        }
        /// <summary>
        /// Propriedade que permite obter o valor digitado pelo usuário sem formatação ou informar o valor sem formatação e exibi-lo formatado.
        /// </summary>
        [
        Category("lormeRo"),
        Bindable(true),
        Localizable(true),
        DefaultValue(""),
        Description("Propriedade que permite obter o valor digitado pelo usuário sem formatação ou informar o valor sem formatação e exibi-lo formatado.")
        ]
        public decimal ValueDecimal
        {
            get
            {
                // For an empty Currency field Value yields the decimal.MinValue text, so this
                // returns decimal.MinValue, not zero.
                return Convert.ToDecimal(Value);
            }
            set
            {
                Value = value.ToString();
            }
        }
        /// <summary>
        /// Propriedade que permite obter o valor digitado pelo usuário sem formatação ou informar o valor sem formatação e exibi-lo formatado.
        /// </summary>
        [
        Category("lormeRo"),
        Bindable(true),
        Localizable(true),
        DefaultValue(""),
        Description("Propriedade que permite obter o valor digitado pelo usuário sem formatação ou informar o valor sem formatação e exibi-lo formatado.")
        ]
        public DateTime ValueDateTime
        {
            get
            {
                // Parses Value using the current culture's date format. ShortDate and DateTime
                // keep their separators in Value, so the masked text parses directly.
                return Convert.ToDateTime(Value);
            }
            set
            {
                Value = value.ToString();
            }
        }
        /// <summary>
        /// Propriedade que permite obter o valor digitado pelo usuário sem formatação ou informar o valor sem formatação e exibi-lo formatado.
        /// </summary>
        [
        Category("lormeRo"),
        Bindable(true),
        Localizable(true),
        DefaultValue(""),
        Description("Propriedade que permite obter o valor digitado pelo usuário sem formatação ou informar o valor sem formatação e exibi-lo formatado.")
        ]
        public int ValueInt
        {
            get
            {
                // For an empty Number field Value yields the int.MinValue text, so this returns
                // int.MinValue. A field showing "1.234" reads as "1234" and returns 1234.
                return Convert.ToInt32(Value);
            }
            set
            {
                Value = value.ToString();
            }
        }

		/// <summary>
		/// Propriedade que permite obter o valor digitado pelo usuário sem formatação ou informar o valor sem formatação e exibi-lo formatado.
		/// </summary>
		[
		Category("lormeRo"),
		Bindable(true),
		Localizable(true),
		DefaultValue(""),
		Description("Propriedade que permite obter o valor digitado pelo usuário sem formatação ou informar o valor sem formatação e exibi-lo formatado.")
		]
		public virtual string Value
		{
			get 
			{ 
				string strRet = base.Text;
				switch (Format)
				{
					// An empty Currency field reads as decimal.MinValue, which the setter turns
					// back into empty text.
					case FormatList.Currency:
						if (strRet.Length == 0) 
							strRet = decimal.MinValue.ToString();
						else
						{
							strRet = string.Format("{0:N" + Decimals.ToString() + "}", strRet);
						}
						break;
					case FormatList.Number:
						if (strRet.Length == 0) 
							strRet = int.MinValue.ToString();
						else
						{
							strRet = strRet.Replace(".","");
							strRet = strRet.Replace("/","");
							strRet = strRet.Replace("-","");
							strRet = strRet.Replace(":","");
							strRet = strRet.Replace("(","");
							strRet = strRet.Replace(")","");
							strRet = strRet.Replace(" ","");
							if (strRet.Length == 0)
								strRet = int.MinValue.ToString();
						}
						break;
					// These formats return their text with separators intact, because the date,
					// time, text and e-mail checks need them.
					case FormatList.ShortDate:
					case FormatList.DateTime:
					case FormatList.ShortTime:
					case FormatList.Texto:
					case FormatList.EMail:
						break;
					// Strips every mask literal, so a CPF typed as "123.456.789-09" reads as
					// "12345678909" and a ZipCode "01310-100" reads as "01310100".
					default:
						strRet = strRet.Replace(".","");
						strRet = strRet.Replace("/","");
						strRet = strRet.Replace("-","");
						strRet = strRet.Replace(":","");
						strRet = strRet.Replace("(","");
						strRet = strRet.Replace(")","");
						strRet = strRet.Replace(" ","");
						break;
				}
				return strRet.Trim();
			}
			set 
			{
				// A null assignment clears the box whatever the format.
				if (value == null) 
					Text = string.Empty;
				else
				{
					string text = string.Empty;
					string val = (string)value;
					int intValue;
					int intNewValue;
					decimal dctValue;
					decimal dctNewValue;
					switch(Format)
					{
						case FormatList.Number:
							if (val.Equals(int.MinValue.ToString()))
							{
								val = "";
								text = val;
							}
							else if (val.Length > 0)
							{
								// For a non-negative parse, the value is converted to an int and
								// then formatted. For example "1234" parses to 1234 and becomes
								// intNewValue 1234.
								int.TryParse(val,out intValue);
								intNewValue = int.MinValue;
								if (intValue >= 0)
								{
									if (Convert.ToDecimal(val) > Convert.ToDecimal(int.MinValue))
										intNewValue = Convert.ToInt32(Convert.ToDecimal(val));
									else if (Convert.ToDecimal(val) == decimal.MinValue)
									{
										val = "";
										text = val;
										break;
									}
								}
								else
								{
									if (intValue == int.MinValue)
									{
										val = "";
										text = val;
										break;
									}
									decimal.TryParse(val,out dctValue);
									if (dctValue >= 0)
									{
										intNewValue = Convert.ToInt32(Convert.ToDecimal(val));
									}
									else if (dctValue == decimal.MinValue)
									{
										val = "";
										text = val;
										break;
									}
								}
								// "N" adds group separators and two decimals, and the text up to
								// the first ',' is kept. In a culture such as pt-BR, 1234 becomes
								// "1.234,00" and is cut to "1.234". The cut needs a ',' in the
								// formatted text.
								text = intNewValue.ToString("N");
								text = text.Substring(0,text.IndexOf(","));
							}
							break;
						case FormatList.Currency:
							if (val.Equals(decimal.MinValue.ToString()))
							{
								val = "";
								text = val;
							}
							else
							{
								// When Funcoes.IsCurrency accepts the text, it is converted and
								// formatted with N plus Decimals. With Decimals 2 and pt-BR,
								// "1234.5" style input yields "1.234,50".
								if (Funcoes.IsCurrency(val))
								{
									dctNewValue = Convert.ToDecimal(val);
									text = string.Format("{0:N" + Decimals.ToString() + "}",dctNewValue);
								}
								else
									text = string.Format("{0:N" + Decimals.ToString() + "}",val);
							}
							break;
						default:
							// Every other format is masked from the right by AplicaMascaras. An
							// empty value leaves text empty, and the final assignment then stores
							// it unchanged.
							if (val.Length > 0)
							{
								string strMask = "";
                                if (Format == FormatList.PhoneNumber)
                                {
                                    // Checks the length of the assigned string: 8 characters use
                                    // "####-####", any other length uses the 9-digit mask
                                    // "#####-####".
                                    if (value.Length == 8) strMask = MASK_PHONENUMBER;
                                    else strMask = "#####-####";
                                }
                                else strMask = GetMask();
								text = AplicaMascaras(val,strMask);
							}
							break;
					}
					// When no formatting produced text, the raw (possibly cleared) val is stored
					// instead.
					base.Text = text.Length == 0 ? val : text;
				}
			}
		}

        /// <summary>
        /// Indica se o texto formatado deve ser repassado para o banco de dados.
        /// </summary>
        [
        Category("lormeRo"),
        Bindable(true),
        Localizable(true),
        DefaultValue(false),
        Description("Indica se o texto formatado deve ser repassado para o banco de dados.")
        ]
        public virtual bool PersistsMask
        {
            get { return ViewState["PersistsMask"] != null ? 
                        (bool)ViewState["PersistsMask"] : false; }
            set { ViewState["PersistsMask"] = value; }
        }

        /// <summary>
        /// Nome do Controle (label ou TextBox) a receber o valor por extenso.
        /// </summary>
        [
        Category("lormeRo"),
        Bindable(true),
        Localizable(true),
        DefaultValue(""),
        Description("Nome do Controle (label ou TextBox) a receber o valor por extenso.")
        ]
        public virtual string ControleExtenso
        {
            get 
            { 
                // The stored name is written unquoted into the Currency onblur script in OnInit,
                // so it must be a valid client-side expression.
                return ViewState["ControleExtenso"] != null ? (string)ViewState["ControleExtenso"] : string.Empty; 
            }
            set 
            { 
                ViewState["ControleExtenso"] = value; 
            }
        }

		/// <summary>
		/// Nome do arquivo de javascript responsável pelas validações. O caminho deverá ser sempre 
		/// absoluto em relação ao diretório virtual.
		/// </summary>
		[Category("lormeRo")]
		[Bindable(true)]
		[Localizable(true)]
		[DefaultValue("Include/FuncoesValidacoes.js")]
		[Description("Nome do arquivo de javascript responsável pelas validações. O caminho deverá ser sempre absoluto em relação ao diretório virtual.")]
		public virtual string JavaScriptFile
		{
			get 
			{
				string sRet = string.Empty;
				if (ViewState["JavaScriptFile"] != null)
					sRet = (string)ViewState["JavaScriptFile"];
				else
					sRet = "Include/FuncoesValidacoes.js";
				// A leading '/' is removed, so "/Include/x.js" is returned as "Include/x.js".
				if (sRet.StartsWith("/"))
					sRet = sRet.Substring(1);
				return sRet; 
			}
			set 
			{ 
				ViewState["JavaScriptFile"] = value; 
			}
		}

		/// <summary>
		/// Indica se o campo é obrigatório
		/// </summary>
		[
		Category("lormeRo"),
		Bindable(true),
		Localizable(true),
		DefaultValue(false),
		Description("Indica se o campo é obrigatório")
		]
		public virtual bool Required
		{
			get 
			{ 
				return ViewState["Required"] != null ? 
						(bool)ViewState["Required"]: false; 
			}
			set 
			{ 
				ViewState["Required"] = value; 
			}
		}
		/// <summary>
		/// Indica se irá validar o campo for obrigatório no client
		/// </summary>
		[
		Category("lormeRo"),
		Bindable(true),
		Localizable(true),
		DefaultValue(true),
		Description("Indica se irá validar o campo for obrigatório no client")
		]
		public virtual bool EnableClientScriptRequired
		{
			get 
			{ 
				// Defaults to true. It becomes the EnableClientScript of the
				// RequiredFieldValidator, and when it is false Render shows server-side failures
				// itself.
				return ViewState["EnableClientScriptRequired"] != null ? 
						(bool)ViewState["EnableClientScriptRequired"]: true; 
			}
			set 
			{ 
				ViewState["EnableClientScriptRequired"] = value; 
			}
		}
 
		/// <summary>
		/// Mensagem de erro quando o campo for obrigatório
		/// </summary>
		[
		Category("lormeRo"),
		Bindable(true),
		Localizable(true),
		DefaultValue(""),
		Description("Mensagem de erro quando o campo for obrigatório")
		]
		public virtual string RequiredErrorMessage
		{
			get 
			{ 
				string strRet = string.Empty;
				// The default message embeds FieldName, which falls back to ClientID. An explicit
				// value in ViewState wins over it.
				strRet = string.Format("É necessário informar o campo '{0}'.",FieldName);
				return ViewState["RequiredErrorMessage"] != null ? 
						(string)ViewState["RequiredErrorMessage"]: strRet; 
			}
			set 
			{ 
				ViewState["RequiredErrorMessage"] = value; 
			}
		}

		/// <summary>
		/// Nome do Campo de edição
		/// </summary>
		[
		Category("lormeRo"),
		Bindable(true),
		Localizable(true),
		DefaultValue(""),
		Description("Nome do Campo de edição")
		]
		public virtual string FieldName
		{
			get 
			{ 
				// With no explicit name, messages show the control's ClientID.
				return ViewState["FieldName"] != null ? 
						(string)ViewState["FieldName"]: ClientID; 
			}
			set 
			{ 
				ViewState["FieldName"] = value; 
			}
		}

		/// <summary>
		/// Nome do CSS do Validator
		/// </summary>
		[
		Category("lormeRo"),
		Bindable(true),
		Localizable(true),
		DefaultValue("ErroValidacao"),
		Description("Nome do CSS do Validator")
		]
		public string CSSValidator
		{
			get 
			{ 
				return ViewState["CSSValidator"] != null ? 
						(string)ViewState["CSSValidator"]: "ErroValidacao"; 
			}
			set 
			{ 
				ViewState["CSSValidator"] = value; 
			}
		}

		/// <summary>
		/// Valor Mínimo permitido no campo
		/// </summary>
		[
		Category("lormeRo"),
		Bindable(true),
		Localizable(true),
		DefaultValue(""),
		Description("Valor Mínimo permitido no campo")
		]
		public virtual string MinValue
		{
			get 
			{ 
				return ViewState["MinValue"] != null ? 
						(string)ViewState["MinValue"]: string.Empty; 
			}
			set
			{ 
				ViewState["MinValue"] = value; 
				// A bound only sets MaxLength when none is set yet. MinValue "1900" on a box with
				// MaxLength 0 gives MaxLength 4. A null value is stored and then throws at
				// value.Length.
				if (MaxLength == 0 && value.Length > 0)
					MaxLength = value.Length;
			}
		}

		/// <summary>
		/// Valor Máximo permitido no campo
		/// </summary>
		[
		Category("lormeRo"),
		Bindable(true),
		Localizable(true),
		DefaultValue(""),
		Description("Valor Máximo permitido no campo")
		]
		public virtual string MaxValue
		{
			get 
			{ 
				return ViewState["MaxValue"] != null ? 
						(string)ViewState["MaxValue"]: string.Empty; 
			}
			set 
			{ 
				ViewState["MaxValue"] = value; 
				// Same rule as MinValue: only a zero MaxLength adopts the bound's length, and a
				// null value throws after being stored.
				if (MaxLength == 0 && value.Length > 0)
					MaxLength = value.Length;
			}
		}

		/// <summary>
		/// Mensagem de erro quando o valor estiver fora da faixa permitida
		/// </summary>
		[
		Category("lormeRo"),
		Bindable(true),
		Localizable(true),
		DefaultValue(""),
		Description("Mensagem de erro quando o valor estiver fora da faixa permitida")
		]
		public virtual string RangeErrorMessage
		{
			get 
			{ 
				string strRet = string.Empty;
				// The default message exists only when at least one bound is set.
				// CreateChildControls fills a missing bound before reading it, so both numbers
				// appear.
				if (MinValue.Length > 0 || MaxValue.Length > 0)
					strRet = string.Format("O campo '{0}' deve estar entre {1} e {2}",FieldName,MinValue, MaxValue);
				return ViewState["RangeErrorMessage"] != null ? 
						(string)ViewState["RangeErrorMessage"]: strRet; 
			}
			set 
			{ 
				ViewState["RangeErrorMessage"] = value; 
			}
		}
		
		public override string ClientID
		{
			get
			{
				// Every ':' in UniqueID becomes '_'. For example "ctl00:txtCpf" becomes
				// "ctl00_txtCpf". The child validator IDs append suffixes to this.
				string fmt = UniqueID.Replace(@":","_");

				return fmt;
			}
		}
		protected override void Render(HtmlTextWriter writer)
		{
			// The input is written first, then each child validator, so the "*" markers appear
			// right after the box.
			base.Render(writer);

			foreach(Control ctrl in Controls)
			{
				ctrl.RenderControl(writer);
			}

			// Applies to any failed server check, not only a required one. A new
			// RequiredFieldValidator is forced invalid so its "*" and the stored ErrorMessage
			// tooltip render.
			if (!IsValid && !EnableClientScriptRequired)
			{
				CreateRequired();
				reqVal.ID = ClientID + "_rfv";
				reqVal.ErrorMessage = ErrorMessage;
				reqVal.ToolTip = reqVal.ErrorMessage;
				reqVal.IsValid = false;
				reqVal.RenderControl(writer);
			}
		}
		protected override void OnInit(EventArgs e)
		{
			base.OnInit(e);

			// Each branch sets the client keydown and blur handlers and may adjust MaxLength.
			// These Attributes entries end up as attributes on the rendered input.
			switch (Format)
			{
				// Without a MaxLength the Number box allows 10 characters, because "-2147483648"
				// has 11 characters and one is subtracted.
				case FormatList.Number:
					if (Enabled)
					{
						// The keydown handler is only wired while the box is enabled. The Decimals
						// count is written as a literal argument.
						Attributes["onkeydown"] = "javascript:Textbox_KeyDown(this, " + Decimals + ", event);";
					}
					Attributes["onblur"] = "this.value = FormataNumero(this.value,0);";
					// Estava dando numero inválido quando era passado o número mínimo
					if (MaxLength == 0)
						MaxLength = int.MinValue.ToString().Length - 1;
					break;
				// Without a MaxLength, Currency allows 29 characters: the decimal.MinValue text
				// "-79228162514264337593543950335" has 30 characters, minus one.
				case FormatList.Currency:
					if (Enabled)
					{
						Attributes["onkeydown"] = "javascript:Textbox_KeyDown(this, " + Decimals + ", event);";
					}
					// Clears any Mask for Currency, so GetMask-based masking never applies to it.
					Mask = "";
					// When ControleExtenso is set, its name is passed as the third FormataMoeda
					// argument. Otherwise null is passed.
					if (ControleExtenso.Length == 0)
						Attributes["onblur"] = "FormataMoeda(this," + Decimals.ToString() + ", null);";
					else
						Attributes["onblur"] = "FormataMoeda(this," + Decimals.ToString() + ", " + ControleExtenso + "); ";
					// Estava dando numero inválido quando era passado o valor mínimo
					if (MaxLength == 0)
						MaxLength = decimal.MinValue.ToString().Length - 1;
					break;
				case FormatList.DateYear:
					if (Enabled)
					{
						Attributes["onkeydown"] = "javascript:Textbox_KeyDown(this, 0, event);";
					}
					Attributes["onblur"] = "this.value = FormataNumero(this.value,0);";
					// Once Init has run, DateYear always carries the 1900–2999 range, so
					// CreateChildControls builds a range validator for it.
					MinValue = "1900";
					MaxValue = "2999";
					MaxLength = 4;
					break;
				case FormatList.PhoneNumber:
					// 10 is the length of the 9-digit mask "#####-####". The explicit attribute
					// copy makes sure the rendered input carries the limit.
					MaxLength = 10;
					Attributes["MaxLength"] = MaxLength.ToString();
					if (Enabled)
						Attributes["onkeydown"] = "javascript:mascaraTelefone(this, mtel);";
					break;
				default:
					// A non-empty mask overrides MaxLength with its stripped length. Texto and
					// EMail have no mask and keep any MaxLength already set.
					string strMask = GetMask();
					if (strMask.Length > 0)
						MaxLength = strMask.Length;
					if (MaxLength > 0)
						Attributes["MaxLength"] = MaxLength.ToString();
					if (strMask.Length > 0)
					{
						if (Enabled)
						{
							Attributes["onkeydown"] = "javascript:Textbox_Mask(this, '" + strMask + "', event);";
						}
					}
					break;
			}
		}

		protected override void CreateChildControls()
		{
			// AutoTab comes from BaseTextBox. Assigning onkeydown here replaces whichever keydown
			// handler is already in Attributes.
			if (AutoTab && MaxLength > 0)
			{
				if (Enabled)
				{
					Attributes["onkeydown"] = "javascript:NextField(this, event);";
				}
			}
			base.CreateChildControls();

			// The range validator is built only when a bound is present. Its ID is derived from
			// ClientID, and ControlToValidate uses the server ID.
			if (MinValue.Length > 0 || MaxValue.Length > 0)
			{
				rgVal = new RangeValidator();
				rgVal.ID = ClientID + "_rgv";
				rgVal.EnableViewState = false;
				rgVal.ControlToValidate = ID;
				// A missing bound is filled with a number for Number and Currency and with a date
				// otherwise, so it parses as the validator Type below. These assignments are also
				// written to ViewState.
				bool bNumerico = Format == FormatList.Number || Format == FormatList.Currency;
				if (MinValue.Length == 0)
					MinValue = bNumerico ? int.MinValue.ToString() : "01/01/1890";
				if (MaxValue.Length == 0)
					MaxValue = bNumerico ? int.MaxValue.ToString() : "31/12/2100";
				rgVal.MinimumValue = MinValue;
				rgVal.MaximumValue = MaxValue;
				rgVal.Text = "&nbsp;*";
				rgVal.ForeColor = Color.Empty;
				rgVal.CssClass = CSSValidator;
				rgVal.ErrorMessage = RangeErrorMessage;
				rgVal.Display = ValidatorDisplay.Dynamic;
				rgVal.ToolTip = RangeErrorMessage;
				// Formats not listed keep the validator's default String type, so DateYear's 1900
				// and 2999 compare as text. Four-digit years still order correctly that way.
				switch(Format)
				{
					case FormatList.Currency:
						rgVal.Type = ValidationDataType.Currency;
						break;
					case FormatList.ShortDate:
						rgVal.Type = ValidationDataType.Date;
						break;
					case FormatList.Number:
						rgVal.Type = ValidationDataType.Integer;
						break;
				}
				Controls.Add(rgVal);
			}
			// The custom validators only name a client-side function. The server-side check runs
			// in this control's own Validate.
			switch (Format)
			{
				case FormatList.CPF:
					cvVal = new CustomValidator();
					cvVal.ClientValidationFunction = "ValidaCPF";
					cvVal.ErrorMessage = MSG_ERRO_CPF_INVALIDO;
					break;
				case FormatList.CNPJ:
					cvVal = new CustomValidator();
					cvVal.ClientValidationFunction = "ValidaCNPJ";
					cvVal.ErrorMessage = MSG_ERRO_CNPJ_INVALIDO;
					break;
				case FormatList.ShortDate:
				case FormatList.DateTime:
					cvVal = new CustomValidator();
					cvVal.ClientValidationFunction = "ValidaData";
					cvVal.ErrorMessage = MSG_ERRO_DATA_INVALIDA;
					break;
				case FormatList.DateYear:
					cvVal = new CustomValidator();
					cvVal.ClientValidationFunction = "ValidaNumero";
					cvVal.ErrorMessage = MSG_ERRO_ANO_INVALIDA;
					break;
				case FormatList.ShortTime:
					cvVal = new CustomValidator();
					cvVal.ClientValidationFunction = "ValidaHora";
					cvVal.ErrorMessage = MSG_ERRO_HORA_INVALIDA;
					break;
				case FormatList.ZipCode:
					cvVal = new CustomValidator();
					cvVal.ClientValidationFunction = "ValidaCEP";
					cvVal.ErrorMessage = MSG_ERRO_CEP_INVALIDO;
					break;
				case FormatList.Number:
					cvVal = new CustomValidator();
					cvVal.ClientValidationFunction = "ValidaNumero";
					cvVal.ErrorMessage = MSG_ERRO_NUMERO_INVALIDO;
					break;
				case FormatList.Currency:
					cvVal = new CustomValidator();
					cvVal.ClientValidationFunction = "ValidaMoeda";
					cvVal.ErrorMessage = MSG_ERRO_MOEDA_INVALIDA;
					break;
				case FormatList.Texto:
					cvVal = new CustomValidator();
					cvVal.ClientValidationFunction = "ValidaTexto";
					cvVal.ErrorMessage = MSG_ERRO_TEXTO_INVALIDO;
					break;
				case FormatList.EMail:
					// EMail uses a regular-expression validator instead of a custom one, with the
					// same display settings, and adds it here directly.
					RegularExpressionValidator rev = new RegularExpressionValidator();
					rev.ID = ClientID + "_rev";
					rev.ControlToValidate = ID;
					rev.EnableViewState = false;
					rev.EnableClientScript = true;
					rev.ErrorMessage = MSG_ERRO_EMAIL_INVALIDO;
					rev.ToolTip = MSG_ERRO_EMAIL_INVALIDO;
					rev.Display = ValidatorDisplay.Dynamic;
					rev.CssClass = CSSValidator;
					rev.Text = "&nbsp;*";
					rev.ForeColor = Color.Empty;
					rev.ValidationExpression = @"\w+([-+.']\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*";

					Controls.Add(rev);
					break;
			}
			// Settings shared by every custom validator chosen above. It is added after the range
			// validator, so its marker renders second.
			if (cvVal != null)
			{
				cvVal.ID = ClientID + "_cvv";
				cvVal.EnableViewState = false;
				cvVal.EnableClientScript = true;
				cvVal.ControlToValidate = ID;
				cvVal.ToolTip = cvVal.ErrorMessage;
				cvVal.Display = ValidatorDisplay.Dynamic;
				cvVal.CssClass = CSSValidator;
				cvVal.Text = "&nbsp;*";
				cvVal.ForeColor = Color.Empty;
				Controls.Add(cvVal);
			}
            if (Required)
            {
                // CreateRequired builds a fresh validator each time. Render builds another one
                // with the same "_rfv" ID when it shows a server failure.
                CreateRequired();
				Controls.Add(reqVal);
			}
            // Registering the control as an IValidator makes Page.Validate call Validate. The
            // Contains check stops a second registration if this method runs again.
            if (!this.Page.Validators.Contains(this)) this.Page.Validators.Add(this);    
		}

		/// <summary>
		/// Replaces reqVal with a new RequiredFieldValidator. Its client script follows
		/// EnableClientScriptRequired, and ViewState is off because every setting is recomputed.
		/// </summary>
		private void CreateRequired()
		{
			reqVal = new RequiredFieldValidator();
			reqVal.ID = ClientID+"_rfv";
			reqVal.ControlToValidate = ID;
			reqVal.EnableClientScript = EnableClientScriptRequired;
			reqVal.CssClass = CSSValidator;
			reqVal.Text = "&nbsp;*";
			reqVal.ForeColor = Color.Empty;
			reqVal.ErrorMessage = RequiredErrorMessage;
			reqVal.Display = ValidatorDisplay.Dynamic;
			reqVal.ToolTip = RequiredErrorMessage;
			reqVal.EnableViewState = false;
		}

		/// <summary>
		/// Retorna a mascara referente ao formato atual
		/// </summary>
		/// <returns></returns>
		private string GetMask()
		{
			// Returns the client and AplicaMascaras form of the current mask, with escape
			// backslashes removed. Texto, EMail and Currency get "".
			string strRet = "";
			
			switch (Format)
			{
				case FormatList.Number:
					// Number uses Mask as given, without the backslash stripping Custom gets.
					strRet = Mask;
					break;
				case FormatList.CNPJ:
					strRet = MASK_CNPJ.Replace(@"\","");
					break;
				case FormatList.CPF:
					strRet = MASK_CPF.Replace(@"\","");
					break;
				case FormatList.ShortDate:
					strRet = MASK_SHORTDATE.Replace(@"\","");
					break;
				case FormatList.DateMonthYear:
					strRet = MASK_DATEMONTHYEAR;
					break;
				case FormatList.DateYear:
					strRet = MASK_DATEYEAR;
					break;
				case FormatList.DateTime:
					strRet = MASK_DATETIME.Replace(@"\","");
					break;
				case FormatList.PhoneNumber:
					strRet = MASK_PHONENUMBER.Replace(@"\","");
					break;
				case FormatList.PhoneNumberDDD:
					strRet = MASK_PHONENUMBERDDD.Replace(@"\","");
					break;
				case FormatList.ShortTime:
					strRet = MASK_SHORTTIME.Replace(@"\","");
					break;
				case FormatList.Custom:
					strRet = Mask.Replace(@"\","");
					break;
				case FormatList.ZipCode:
					strRet = MASK_ZIPCODE.Replace(@"\","");
					break;
				default:
					strRet = "";
					break;
			}
			return strRet;
		}
		
		/// <summary>
		/// Formata um valor em uma determinada máscara
		/// </summary>
		/// <param name="value"></param>
		/// <param name="fmt"></param>
		/// <returns></returns>
		public static string Formatar(object value, FormatList fmt)
		{
			// Empty input returns empty and "&nbsp;" passes through unchanged. Both checks call
			// value.ToString(), so a null value throws here.
			if (value.ToString().Length == 0)
				return string.Empty;
			else if (value.ToString() == "&nbsp;")
				return "&nbsp;";
			else
			{
				string strMask = "";
				// The first switch picks a .NET format string and converts the value to a number
				// where a digit mask must be applied.
				switch (fmt)
				{
					case FormatList.Number:
						strMask = "n";
						break;
					case FormatList.CNPJ:
						strMask = MASK_CNPJ;
						// Numeric conversion lets the '#' placeholders format the digits. The "\."
						// escapes keep the dots literal.
						value = Convert.ToInt64(value);
						break;
					case FormatList.CPF:
						strMask = MASK_CPF;
						value = Convert.ToInt64(value);
						break;
					case FormatList.ShortDate:
						strMask = MASK_SHORTDATE;
						break;
					case FormatList.DateMonthYear:
						strMask = MASK_DATEMONTHYEAR;
						break;
					case FormatList.DateYear:
						strMask = MASK_DATEYEAR;
						break;
					case FormatList.DateTime:
						strMask = MASK_DATETIME;
						break;
					case FormatList.PhoneNumber:
						// The mask depends on the string length before conversion: 8 characters
						// use "####-####", anything else uses "#####-####".
						if (value.ToString().Length == 8)
							strMask = MASK_PHONENUMBER;
						else
							strMask = "#####-####";
						value = Convert.ToInt64(value);
						break;
					case FormatList.PhoneNumberDDD:
						if (value.ToString().Length == 11)
							strMask = MASK_PHONENUMBERDDD;
						else
							strMask = "(###) ####-####";
						value = Convert.ToInt64(value);
						break;
					case FormatList.ShortTime:
						strMask = MASK_SHORTTIME;
						// Colons are removed before conversion. "1430" becomes 1430 and "##:##"
						// formats it as "14:30", while "0930" becomes "9:30" because no padding
						// follows for ShortTime.
						value = Convert.ToInt64(value.ToString().Replace(":",""));
						break;
					case FormatList.ZipCode:
						strMask = MASK_ZIPCODE;
						// A ZipCode must fit in an Int32. Leading zeros are lost here and restored
						// by padding below.
						value = Convert.ToInt32(value);
						break;
					case FormatList.Currency:
						strMask = "C2";
						// Dots become commas before parsing, so "12.5" parses as 12.5 in a culture
						// with a comma decimal separator. It is then formatted with the culture's
						// C2 currency pattern.
						value = Convert.ToDecimal(value.ToString().Replace(".",","));
						break;
					default:
						strMask = "";
						break;
				}
				// Here the mask string becomes the format specifier. For example CPF 12345678909
				// yields "123.456.789-09".
				string strCod = string.Format( "{0:" + strMask + "}", value );
				switch (fmt)
				{
					case FormatList.CNPJ:
						strMask = MASK_CNPJ;
						// A leading '.' is dropped, then zeros from the template fill the missing
						// left part up to 18 characters.
						if (strCod.Substring(0,1) == ".")
							strCod = strCod.Substring(1);
						strCod = @"00.000.000/0000-00".Substring(0, 18-strCod.Length) + strCod;
						break;
					case FormatList.PhoneNumber:
						// This length check reads the converted number, so leading zeros do not
						// count. 32145678 gives "3214-5678", 9 characters, and needs no padding.
						if (value.ToString().Length == 8)
						{
							strMask = MASK_PHONENUMBER;
							strCod = @"0000-0000".Substring(0, 9-strCod.Length) + strCod;
						}
						else
						{
							strMask = "#####-####";
							strCod = @"00000-0000".Substring(0, 10-strCod.Length) + strCod;
						}
						break;
					case FormatList.CPF:
						strMask = MASK_CPF;
						// Missing leading digits are taken from the template. 123456789 formats as
						// "1.234.567-89" (12 characters) and gets the prefix "00", giving
						// "001.234.567-89".
						strCod = @"000.000.000-00".Substring(0, 14-strCod.Length) + strCod;
						break;
					case FormatList.ZipCode:
						strMask = MASK_ZIPCODE;
						// 1310100 formats as "1310-100" (8 characters), and the one-character
						// prefix "0" gives "01310-100".
						strCod = @"00000-000".Substring(0, 9-strCod.Length) + strCod;
						break;
				}
				return strCod;
			}
		}

		/// <summary>
		/// Formats the value as C2 in the current culture, after turning dots into commas, then
		/// swaps the culture's currency symbol for strSimbolo.
		/// </summary>
		public static string FormatarMoeda(object value, string strSimbolo)
		{
			string strMask = "C2";
			value = Convert.ToDecimal(value.ToString().Replace(".",","));
			string strCod = string.Format( "{0:" + strMask + "}", value );
			
			System.Globalization.CultureInfo MyCI = System.Globalization.CultureInfo.CurrentCulture;

			strCod = strCod.Replace(MyCI.NumberFormat.CurrencySymbol,strSimbolo);

			return strCod;
		}

        /// <summary>
        /// Walks mask and value from the right, so the last digits always land in the last slots.
        /// "12345" with "#####-###" gives "00012-345". Extra leading characters are dropped:
        /// "123456789" gives "23456-789".
        /// </summary>
        public static string AplicaMascaras(
            string strValue,
            string strMask)
        {
            string strRetorno = string.Empty;
            int iPosicao = strValue.Length - 1;
            for (int i = strMask.Length - 1; i >= 0; i--)
            {
                // Each '#' takes the next character from the right of the value, whatever that
                // character is.
                if (strMask[i] == '#')
                {
                    if (iPosicao >= 0)
                    {
                        strRetorno = strValue[iPosicao].ToString() + strRetorno;
                        iPosicao--;
                    }
                    else
                    {
                        // Once the value runs out, remaining slots are padded with '0'.
                        strRetorno = "0" + strRetorno;
                    }
                }
                else
                {
                    strRetorno = strMask[i] + strRetorno;
                    // The literal is always emitted. When the value already has that same literal
                    // at this position, it is consumed too, so pre-masked input such as
                    // "12345-678" is not doubled.
                    if (iPosicao >= 0 && strMask[i] == strValue[iPosicao])
                    {
                        iPosicao--;
                    }
                }
            }
            return strRetorno;
        }

		#region IValidator Members

        /// <summary>
        /// Valida se está de acordo com o formato e regras informadas
        /// </summary>
        public virtual void Validate()
        {
            // A required empty box fails with RequiredErrorMessage. A non-required empty box
            // passes without any format check.
            if (Required && Text.Length == 0)
            {
                _valid = false;
                _errorMessage = RequiredErrorMessage;
            }
            else if (Text.Length == 0)
            {
                _valid = true;
            }
            else
            {
                // Only the branches below change _valid. Custom and EMail, and Texto without a
                // message, keep the flag's earlier value, which is true on a new control instance.
                switch (Format)
                {
                    case FormatList.CNPJ:
                        _valid = Funcoes.ValidaCNPJ(Value);
                        if (!_valid)
                            _errorMessage = MSG_ERRO_CNPJ_INVALIDO;
                        break;

                    case FormatList.CPF:
                        _valid = Funcoes.ValidaCPF(Value);
                        if (!_valid)
                            _errorMessage = MSG_ERRO_CPF_INVALIDO;
                        break;

                    case FormatList.DateTime:
                        // Only the first 10 characters, the date part, are checked. The time after
                        // it is not checked here.
                        _valid = Funcoes.ValidaData(Text.Length >= 10 ? Text.Substring(0, 10) : Text);
                        if (!_valid)
                            _errorMessage = MSG_ERRO_DATA_INVALIDA;
                        break;

                    case FormatList.ShortDate:
                        _valid = Funcoes.ValidaData(Text);
                        if (!_valid)
                            _errorMessage = MSG_ERRO_DATA_INVALIDA;
                        break;

                    case FormatList.DateMonthYear:
                        // DateMonthYear checks the stripped Value, so "05/2024" is passed as
                        // "052024".
                        _valid = Funcoes.ValidaData(Value);
                        if (!_valid)
                            _errorMessage = MSG_ERRO_DIAMES_INVALIDA;
                        break;

                    case FormatList.DateYear:
                        // DateYear and Number check the stripped Value, so "1.234" is checked as
                        // "1234".
                        _valid = Funcoes.IsNumber(Value);
                        if (!_valid)
                            _errorMessage = MSG_ERRO_ANO_INVALIDA;
                        break;

                    case FormatList.Number:
                        _valid = Funcoes.IsNumber(Value);
                        if (!_valid)
                            _errorMessage = MSG_ERRO_NUMERO_INVALIDO;
                        break;

                    case FormatList.ZipCode:
                        _valid = Funcoes.ValidaCEP(Value);
                        if (!_valid)
                            _errorMessage = MSG_ERRO_CEP_INVALIDO;
                        break;

                    case FormatList.ShortTime:
                        _valid = Funcoes.ValidaHora(Text);
                        if (!_valid)
                            _errorMessage = MSG_ERRO_HORA_INVALIDA;
                        break;

                    case FormatList.Currency:
                        _valid = Funcoes.ValidaMoeda(Value);
                        if (!_valid)
                        {
                            _errorMessage = MSG_ERRO_MOEDA_INVALIDA;
                        }
                        break;

                    case FormatList.Texto:
                        {
                            // Funcoes.ValidaTexto returns a message, and any non-empty message
                            // marks the box invalid and becomes ErrorMessage.
                            _errorMessage = Funcoes.ValidaTexto(Value);
                            if (_errorMessage.Length > 0) _valid = false;
                            break;
                        }
                    // Phone formats have no server check, so only the required and empty checks
                    // above apply to them.
                    case FormatList.PhoneNumber:
                        break;
                    case FormatList.PhoneNumberDDD:
                        break;
                }
            }
        }

        /// <summary>
        /// Indica se o campo está válido após uma pescagem no servidor
        /// </summary>
        [Browsable(false)]
        public virtual bool IsValid
        {
            get
            {
                // Read by Render to decide whether to show the server-side marker. Set by Validate
                // or directly through the setter.
                return _valid;
            }
            set
            {
                _valid = value;
            }
        }
        /// <summary>
        /// Mensagem de erro que será exibida caso o campo não
        /// esteja de acordo com o formato, seja obrigatório, etc..
        /// </summary>
        [Browsable(false)]
        public virtual string ErrorMessage
        {
            get
            {
                // Holds the message from the last failing check. Render copies it into the tooltip
                // of the forced RequiredFieldValidator.
                return _errorMessage;
            }
            set
            {
                _errorMessage = value;
            }
        }

		#endregion
	}
}
