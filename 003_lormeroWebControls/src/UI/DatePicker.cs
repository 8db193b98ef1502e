/*
 * Date entry box built on EditBox, fixed to short-date format, that adds a calendar icon and
 * validates itself. OnInit registers a startup script once per page, holding the image folder and
 * an include of the calendar script file. CreateChildControls adds the icon, whose click calls
 * popUpCalendar, and adds the control to the page's validators. Value converts Text to and from
 * DateTime according to Format. Validate stores its result in two fields, which IsValid and
 * ErrorMessage then return.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using lormero.Web;

namespace lormero.Web.Controls.UI
{
	[DefaultProperty("SelectedDate"), ToolboxData("<{0}:DatePicker runat=server></{0}:DatePicker>"), ValidationProperty("Text"),
		ToolboxBitmap(typeof(DatePicker), "Web.UI.DatePicker.bmp"),
	AspNetHostingPermission(System.Security.Permissions.SecurityAction.Demand, Level=AspNetHostingPermissionLevel.Minimal),
	AspNetHostingPermission(System.Security.Permissions.SecurityAction.InheritanceDemand, Level=AspNetHostingPermissionLevel.Minimal)
	]
	public class DatePicker : EditBox, IValidator
	{
		// Constantes
		public const int CONST_LARGURA_TEXTBOX = 80;

		// Usadas para validação
		private string _errorMessage = string.Empty;
		/// <summary>
		/// Starts true, so IsValid reports valid until Validate runs.
		/// </summary>
		private bool _valid = true;

		public DatePicker()
		{
			// Controlo que este controle será somente de data
			base.Format = FormatList.ShortDate;

			// Faz com que seja persistida a mascara e de certa forma tornanado independente
			// um do outro, caso sejam feitas manipulações através do JavaScript.
			base.PersistsMask = true;
		}

		protected override void OnInit(EventArgs e)
		{
			base.OnInit(e);

			// The "DatePicker" key is shared by every instance, so only the first instance to
			// reach this point writes ImagePath and JavaScriptFile to the page.
			if (! this.Page.ClientScript.IsStartupScriptRegistered("DatePicker"))
			{
				// The variable block is placed before the include, so imgDirCalend is already
				// defined when the calendar script file loads.
				string sFIleJS =
					"<script language='javascript'>\n var imgDirCalend='" + ImagePath + "';\n</script>";

				sFIleJS += "\n<script language='javascript' src='" + JavaScriptFile + "' type='text/javascript' charset='iso-8859-1'></script>";
				this.Page.ClientScript.RegisterStartupScript(typeof(DatePicker), "DatePicker", sFIleJS);
			}
			// Only these two formats emit a Format attribute. Other formats, including the default
			// ShortDate, render none.
			if ( this.Format == FormatList.DateMonthYear )
				this.Attributes["Format"] = "DateMonthYear";
			else
				if ( this.Format == FormatList.DateYear )
					this.Attributes["Format"] = "DateYear";
		}

		/// <summary>
		/// Criando os Controles
		/// </summary>
		protected override void CreateChildControls()
		{
			base.CreateChildControls();

			// Controlando o tamanho da caixa de entrada
			this.Width = Unit.Pixel(CONST_LARGURA_TEXTBOX);

			// With ImagePath "Images/Calendario/" and no event function, onclick becomes
			// popUpCalendar(this, '<id>', 'dd/mm/yyyy' ). With "f", it becomes popUpCalendar(this,
			// '<id>', 'dd/mm/yyyy' , f). The pattern argument is fixed whatever Format is.
			string sScriptCAL = @"&nbsp;<img width='16' height='16' style='cursor:hand;' ";
			sScriptCAL += "src='" + ImagePath + "cal.gif' ";
			sScriptCAL += "onclick=\"popUpCalendar(this, '" + base.ClientID + "', 'dd/mm/yyyy' ";
			sScriptCAL += JavaScriptEventFunction.Length > 0 ? ", " + JavaScriptEventFunction : "";
			sScriptCAL += @");"" />";

			LiteralControl img = new LiteralControl(sScriptCAL);
			img.EnableViewState = false;
			img.ID = this.ID + "_imgCal";
			// The icon shows only when the control is enabled and Format is not ShortTime. View
			// state is off, so the icon is rebuilt on each request.
			img.Visible = this.Enabled;

			if ( Format == FormatList.ShortTime )
				img.Visible = false;
			
			this.Controls.Add(img);

			// Registering makes Page.Validate call Validate. The Contains check keeps a repeated
			// CreateChildControls from adding it twice.
			if ( ! this.Page.Validators.Contains(this) )
				this.Page.Validators.Add(this);
		}

		/// <summary>
		/// Só para usar caso não utilize a facilidade de campos tipados
		/// </summary>
		[Category("lormeRo")]
		public DateTime Value
		{
			// Empty or unparseable text yields DateTime.MinValue. For month/year, "03/2024" is
			// parsed as "01/03/2024". For year, "2.024" loses its dots and becomes "01/01/2024".
			// Parsing uses the current culture, so day-first input assumes a day-first culture.
			get
			{
				DateTime obj = DateTime.MinValue;
				string sValue = this.Text;
				if ( sValue.Length > 0 )
				{
					switch ( this.Format )
					{
						case FormatList.DateMonthYear:
							if ( lormero.Web.Funcoes.IsDate("01/" + sValue) )
							{
								obj = Convert.ToDateTime("01/" + sValue);
							}
							break;
						case FormatList.DateYear:
							if ( lormero.Web.Funcoes.IsDate("01/01/" + sValue.Replace(".", "") ) )
							{
								obj = Convert.ToDateTime("01/01/" + sValue.Replace(".", ""));
							}
							break;
						default:
							if ( lormero.Web.Funcoes.IsDate(sValue) )
							{
								obj = Convert.ToDateTime(sValue);
							}
							break;
					}
				}
				return obj;
			}
			set
			{
				// MinValue clears Text. For example, 5 March 2024 becomes "03/2024" in month/year
				// format. The "/" in these patterns is replaced by the current culture's date
				// separator.
				DateTime obj = (DateTime)value;
				string sData = string.Empty;
				if ( obj != DateTime.MinValue )
				{
					switch ( this.Format )
					{
						case FormatList.DateMonthYear:
							sData = obj.ToString("MM/yyyy");
							break;
						case FormatList.DateYear:
							sData = obj.ToString("yyyy");
							break;
						case FormatList.ShortTime:
							sData = obj.ToString("HH:mm");
							break;
						default:
							sData = obj.ToString("dd/MM/yyyy");
							break;
					}
				}
				this.Text = sData;
			}
		}


		/// <summary>
		/// Arquivo de javascript responsável pelo funcionamento das funções de calendário.
		/// </summary>
		[DefaultValue("Include/FuncoesCalendario.js"),
			Category("lormeRo"),
			Description("Nome do arquivo de javascript responsável pelas validações")
		]
		public string JavaScriptFile
		{
			get
			{
				string obj = string.Empty;
				// A value stored in ViewState overrides the default. The path goes into the script
				// src unchanged, so a relative path resolves against the page's URL.
				if ( this.ViewState["JavaScriptFile"] != null )
					obj = (string)this.ViewState["JavaScriptFile"];
				else
					obj = "Include/FuncoesCalendario.js";

				return obj;
			}
			set
			{
				this.ViewState["JavaScriptFile"] = value;
			}
		}


		/// <summary>
		/// Path das Imagens
		/// </summary>
		[Category("lormeRo"),
		DefaultValue("Images/Calendario/")]
		public string ImagePath
		{
			get
			{
				string obj = string.Empty;
				// Must end with "/" because "cal.gif" is appended directly.
				if ( this.ViewState["imagepath"] != null )
					obj = (string)this.ViewState["imagepath"];
				else
					obj = "Images/Calendario/";

				return obj;
			}
			set
			{
				this.ViewState["imagepath"] = value;
			}
		}

		/// <summary>
		/// Path da Função Javascript quando ocorrer um evento
		/// Anterior a chamada a função Calendário
		/// exemplo: alert('ok!');
		/// </summary>
		[Category("lormeRo")]
		public string JavaScriptEventFunction
		{
			get
			{
				// The empty default leaves the extra onclick argument out.
				if ( this.ViewState["javascripteventfunction"] != null )
					return (string)this.ViewState["javascripteventfunction"];
				else
					return "";
			}
			set
			{
				this.ViewState["javascripteventfunction"] = value;
			}
		}

		public override void Validate()
		{
			// The checks run in order: base validation, Required, format, then range. The first
			// failure sets the message. base.IsValid reads the base class's result, not _valid.
			base.Validate();

			if ( ! base.IsValid )
			{
				this._valid = false;
				this._errorMessage = base.ErrorMessage;
			}
			else
			{
				// Obrigatoriedade
				if ( Required && Text.Length == 0 )
				{
					this._valid = false;
					this._errorMessage = this.RequiredErrorMessage;
				}
				else
				{
					// Empty optional text is valid. Both fields are reset here because they keep
					// values from earlier calls.
					if ( Text.Length == 0 )
					{
						this._valid = true;
						this._errorMessage = "";
					}
					else
					{
						// The regex checks the format and IsDate the day itself, so a value such as
						// "31/02/2024" is refused here before Convert.ToDateTime below.
						_valid = lormero.Web.Funcoes.ValidaData(this.Text) && lormero.Web.Funcoes.IsDate(this.Text);
						if ( ! _valid )
						{
							_errorMessage = "Data inválida.";
						}
						else // Data mínima e máxima
							if ( this.MinValue.Length > 0 || this.MaxValue.Length > 0 )
						{
							// Missing bounds default to 1890 and 2100, and both ends are
							// inclusive. With MinValue "01/01/2000" and Text "31/12/1999", the
							// message names 01/01/2000 and 31/12/2100. A bound Convert.ToDateTime
							// cannot parse throws here.
							DateTime dataMin = MinValue.Length == 0 ? Convert.ToDateTime("01/01/1890") : Convert.ToDateTime(MinValue);
							DateTime dataMax = MaxValue.Length == 0 ? Convert.ToDateTime("31/12/2100") : Convert.ToDateTime(MaxValue);
							DateTime dataInformada = Convert.ToDateTime(Text);
							if ( dataInformada < dataMin || dataInformada > dataMax)
							{
								this._valid = false;
								this._errorMessage = "Data inválida. A data precisa estar entre "+dataMin.ToString("dd/MM/yyyy")+" e "+dataMax.ToString("dd/MM/yyyy");
							}
						}
					}
				}
			}
		}

		[Browsable(false)]
		public override bool IsValid
		{ 
			get
			{
				return this._valid;
			}
			set
			{
				this._valid = value;
			}
		}

		public override string ErrorMessage
		{
			get
			{
				return this._errorMessage;
			}
			set
			{
				this._errorMessage = value;
			}
		}

		/// <summary>
		/// These overrides only pass through to base and hide the properties from the designer.
		/// MinValue and MaxValue still act as Validate's date bounds.
		/// </summary>
		[Browsable(false)]
		public override bool Upper
		{
			get
			{
				return base.Upper;
			}
			set
			{
				base.Upper = value;
			}
		}

		[Browsable(false)]
		public override bool Lower
		{
			get
			{
				return base.Lower;
			}
			set
			{
				base.Lower = value;
			}
		}

		[Browsable(false)]
		public override string MinValue
		{
			get
			{
				return base.MinValue;
			}
			set
			{
				base.MinValue = value;
			}
		}

		[Browsable(false)]
		public override string MaxValue
		{
			get
			{
				return base.MaxValue;
			}
			set
			{
				base.MaxValue = value;
			}
		}

		[Browsable(false)]
		public override short Decimals
		{
			get
			{
				return base.Decimals;
			}
			set
			{
				base.Decimals = value;
			}
		}

		[Browsable(false)]
		public override string ControleExtenso
		{
			get
			{
				return base.ControleExtenso;
			}
			set
			{
				base.ControleExtenso = value;
			}
		}


		public override string ClientID
		{
			get
			{
				// For example, "form1:dt" becomes "form1_dt". The calendar onclick uses
				// base.ClientID, not this value.
				string sName = this.UniqueID.Replace(":","_");
				return sName;
			}
		}
	}
}
