/*
 * Renders two HTML select lists side by side with four buttons between them, so a user can move
 * items between a left (unselected) and a right (selected) list in the browser, then reads both
 * lists back on postback. Items come either from DataSourceLeft and DataSourceRight during data
 * binding, where any value already on the right is taken out of the left list, or from the two
 * hidden fields posted with the form, which LoadPostData parses into LeftBoxItems and
 * RightBoxItems. OnPreRender registers the script text from Comum.ClientScript, the two hidden
 * fields and a submit statement that fills them. Render writes the markup through the static
 * RenderizaControle, which the nested designer also calls to draw the control at design time. The
 * nested type converters fill property-grid drop-downs for the Data* column properties.
 */
using System;
using System.IO;
using System.Collections;
using System.Data;
using System.Web.Security;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Collections.Specialized;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Web.UI.HtmlControls;

namespace lormero.Web.Controls.UI
{
	/// <summary>
	/// Controle DualListBox
	/// </summary>
	[
	DefaultProperty(""),
	ValidationProperty("RightBoxValue"),
	ToolboxData("<{0}:DualListBox runat=server></{0}:DualListBox>"),
	Designer(typeof(DualListBox.DualListBoxDesigner))
	]
	public class DualListBox : ListControl, INamingContainer, IPostBackDataHandler
	{
		#region Variaveis

		/// <summary>
		/// Created lazily by LeftBoxItems and RightBoxItems. These lists are not stored in view
		/// state, so on a postback they hold only what LoadPostData parsed from the hidden fields
		/// or what OnDataBinding built.
		/// </summary>
		private ListItemCollection _leftItems;
		private ListItemCollection _rightItems;

		// Datasources, temprarios.
		private DataTable _dataSourceLeft = null;
		/// <summary>
		/// These are plain fields rather than ViewState entries, so a table set here lasts only for
		/// the current request and must be set again before each DataBind that should use it.
		/// </summary>
		private DataTable _dataSourceRight = null;

		#endregion

		#region Construtor

		/// <summary>
		/// RenderizaControle reads Width.Value as a pixel count. With the default 200 px, each
		/// select list gets 200 * 0.45 = 90 px.
		/// </summary>
		public DualListBox()
		{
			// o tamanho tem de ser em pixels
			Width= Unit.Pixel(200);
		}


	/// <summary>
		/// Coleção de itens para esquerda
		/// </summary>
		[ DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		PersistenceMode(System.Web.UI.PersistenceMode.InnerProperty),
		NotifyParentProperty(true),
		Browsable(false)]
		public ListItemCollection LeftBoxItems
		{
			get
			{
				// Created on first access, so callers never get null, even before any postback or
				// binding.
				if (_leftItems == null) {
					_leftItems = new ListItemCollection();
				}
				return _leftItems;
			}
		}


		/// <summary>
		/// Coleção de itens para direita
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		PersistenceMode(System.Web.UI.PersistenceMode.InnerProperty),
		NotifyParentProperty(true),
		Browsable(false)]
		public ListItemCollection RightBoxItems
		{
			get
			{
				if (_rightItems == null) {
					_rightItems = new ListItemCollection();
				}
				return _rightItems;
			}
		}

		/// <summary>
		/// Valor do primeiro item da direita, vazio com a lista vazia; é o valor lido pelos validadores
		/// </summary>
		[Browsable(false)]
		public string RightBoxValue
		{
			get { return RightBoxItems.Count > 0 ? RightBoxItems[0].Value : ""; }
		}

		/// <summary>
		/// Nome da coluna da tabela do Listbox do lado esquerdo
		/// </summary>
		/// 
		[
		Category("Data"),
		Description("Nome da coluna a ser mostrada no Listbox do lado esquerdo" ),
		DefaultValue(""),
		NotifyParentProperty(true),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
		TypeConverter(typeof(DualListBoxDesigner.LeftBoxFieldConverter))		]
		public string DataLeftBoxText 
		{
			// An unset value comes back as an empty string, never null; every ViewState-backed
			// property below uses the same pattern. In OnDataBinding this column is also the sort
			// expression for the left table's default view, so it must name a column of that
			// table.
			get 
			{
				String s = (String)ViewState["DataLeftBoxText"];
				return((s == null) ? string.Empty : s);
			}


			set 
			{
				ViewState["DataLeftBoxText"] = value;
			}
		}

		/// <summary>
		/// Nome da coluna da tabela do Listbox do lado esquerdo
		/// </summary>
		/// 
		[
		Category("Data"),
		Description("Nome da coluna da tabela do Listbox do lado esquerdo" ),
		DefaultValue(""),
		NotifyParentProperty(true),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
		TypeConverter(typeof(DualListBoxDesigner.LeftBoxFieldConverter))		
		]
		public string DataLeftBoxValue 
		{
			// This column supplies each left item's value in OnDataBinding. Removing items already
			// on the right compares these strings with the ones read from DataRightBoxValue.
			get 
			{
				String s = (String)ViewState["DataLeftBoxValue"];
				return((s == null) ? string.Empty : s);
			}


			set 
			{
				ViewState["DataLeftBoxValue"] = value;
			}
		}
		/// <summary>
		/// Nome da coluna da tabela do Listbox do lado direito
		/// </summary>
		[
		Category("Data"),
		Description("Nome da coluna de texto da tabela do Listbox do lado direito" ),
		DefaultValue(""),
		NotifyParentProperty(true),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
		TypeConverter(typeof(DualListBoxDesigner.RightBoxFieldConverter))		]
		public string DataRightBoxText 
		{
			// Used both as the right table's sort expression and as the column for each right
			// item's text, so it must name a column of DataSourceRight when that table has rows.
			get 
			{
				String s = (String)ViewState["DataRightBoxText"];
				return((s == null) ? string.Empty : s);
			}


			set 
			{
				ViewState["DataRightBoxText"] = value;
			}
		}


		/// <summary>
		/// Nome da coluna da tabela do Listbox do lado direito
		/// </summary>
		/// 
		[
		Category("Data"),
		Description("Nome da coluna da tabela do Listbox do lado direito" ),
		DefaultValue(""),
		NotifyParentProperty(true),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
		TypeConverter(typeof(DualListBoxDesigner.RightBoxFieldConverter))		
		]
		public string DataRightBoxValue 
		{
			get 
			{
				String s = (String)ViewState["DataRightBoxValue"];
				return((s == null) ? string.Empty : s);
			}


			set 
			{
				ViewState["DataRightBoxValue"] = value;
			}
		}
		/// <summary>
		/// Origem dos Dados
		/// </summary>
		/// 
		[
		Bindable(true),
		Category("Data"),
		Description("Tabela de onde serco lidos os dados"),
		DefaultValue(null),
		NotifyParentProperty(true),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public DataTable DataSourceLeft
		{
			get 
			{
				return(_dataSourceLeft);
			}
			set
			{
				_dataSourceLeft = value;
			}
		}

		/// <summary>
		/// Origem dos Dados
		/// </summary>
		/// 
		[
		Bindable(true),
		Category("Data"),
		Description("Tabela de itens selecionados"),
		DefaultValue(null),
		NotifyParentProperty(true),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public DataTable DataSourceRight
		{
			get 
			{
				return(_dataSourceRight);
			}
			set
			{
				_dataSourceRight = value;
			}
		}

		/// <summary>
		/// CSS da tabela do DualListBox
		/// </summary>
		/// 
		[
		Category("Behavior"),
		Description("CSS da tabela onde sera renderizado o controle"),
		DefaultValue(""),
		NotifyParentProperty(true),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)
		]
		public string CssTable 
		{
			// Each Css* value is written as a class attribute only when it is not empty, so
			// leaving it unset emits no class at all.
			get 
			{
				String s = (String)ViewState["CssTable"];
				return((s == null) ? string.Empty : s);
			}


			set 
			{
				ViewState["CssTable"] = value;
			}
		}

		/// <summary>
		/// CSS do listbox da direita
		/// </summary>
		/// 
		[
		Category("Behavior"),
		Description("CSS do listbox da direita"),
		DefaultValue(""),
		NotifyParentProperty(true),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)
		]
		public string CssListBoxRight 
		{
			get 
			{
				String s = (String)ViewState["CssListBoxRight"];
				return((s == null) ? string.Empty : s);
			}


			set 
			{
				ViewState["CssListBoxRight"] = value;
			}
		}

		/// <summary>
		/// CSS do listbox da esquerda
		/// </summary>
		/// 
		[
		Category("Behavior"),
		Description("CSS do listbox da esquerda"),
		DefaultValue(""),
		NotifyParentProperty(true),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)
		]
		public string CssListBoxLeft 
		{
			get 
			{
				String s = (String)ViewState["CssListBoxLeft"];
				return((s == null) ? string.Empty : s);
			}


			set 
			{
				ViewState["CssListBoxLeft"] = value;
			}
		}


		/// <summary>
		/// CSS dos botoes do DualListBox
		/// </summary>
		/// 
		[
		Category("Behavior"),
		Description("CSS dos botões onde sera renderizado o controle"),
		DefaultValue(""),
		NotifyParentProperty(true),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)
		]
		public string CssButton 
		{
			get 
			{
				String s = (String)ViewState["CssButton"];
				return((s == null) ? string.Empty : s);
			}


			set 
			{
				ViewState["CssButton"] = value;
			}
		}

		#endregion

		#region Métodos
		/// <summary>
		/// Every id lookup that reaches this control, whatever the id or offset, returns the
		/// control itself instead of searching child controls.
		/// </summary>
		protected override Control FindControl(string id, int pathOffset)
		{
			return this;
		}

		protected override void OnInit(EventArgs e)
		{
			base.OnInit(e);
			// Registering here makes the page call LoadPostData on every postback, even though no
			// posted field carries this control's UniqueID. The values arrive under the
			// ClientID-based hidden field names instead.
			if ( Page != null )
				Page.RegisterRequiresPostBack(this);
		}

		// implementa IPostBackDataHandler
		bool IPostBackDataHandler.LoadPostData(string postDataKey
			, NameValueCollection postCollection)
		{
			string[] myListItemsLeft = null;
			string[] myListItemsRight = null;
			string leftTemp;
			string rightTemp;

			// recupera os dados dos campos ocultos no cliente.
			leftTemp = postCollection[ClientID + "_LeftListBoxValues"];
			rightTemp = postCollection[ClientID + "_RightListBoxValues"];

			// In the posted text, items are separated by |^| and text is separated from value by
			// |~|, while literal commas and colons stay as they are. The replaces first hide
			// literal commas as |´| and colons as |`|, then turn the separators into , and :.
			// Example: A,b|~|1|^|C|~|2 becomes A|´|b:1,C:2, which splits into text A,b with value
			// 1 and text C with value 2 once the markers are restored.
			if (leftTemp == null)
				leftTemp = "";
			else 
				leftTemp = leftTemp.Replace(",","|´|").Replace("|^|",",").Replace(":","|`|").Replace("|~|",":");


			// Decoded the same way as the left field. A missing field leaves this list empty
			// instead of failing.
			if (rightTemp == null)
				rightTemp = "";
			else 
				rightTemp = rightTemp.Replace(",","|´|").Replace("|^|",",").Replace(":","|`|").Replace("|~|",":");



			// An empty string would split into one entry with no value part, so it is skipped and
			// the array stays null.
			if (leftTemp != "")
				myListItemsLeft= leftTemp.Split(new Char[] { ',' });

			if (rightTemp != "" )
				myListItemsRight= rightTemp.Split(new Char[] { ',' });

			// Both lists are cleared before refilling, so whatever they held is replaced by the
			// posted state, even when both fields were empty.
			LeftBoxItems.Clear();
			RightBoxItems.Clear();

			// Para cada item na lista da esquerda
			if (myListItemsLeft != null)
			{
				for (int i = 0; i < myListItemsLeft.Length; i++)
				{
					// Each entry must contain the : separator because info[1] is read. Any further
					// pieces after the second are ignored.
					string[] info = myListItemsLeft[i].Split(new Char[]{':'});
					LeftBoxItems.Add(new ListItem(info[0].Replace("|´|",",").Replace("|`|",":"), info[1].Replace("|´|",",").Replace("|`|",":")));
					info = null;
				}
			}

			// Para cada item na lista da direita
			if (myListItemsRight != null)
			{
				for (int i= 0; i < myListItemsRight.Length; i++)
				{
					string[] info = myListItemsRight[i].Split(new Char[]{':'});
					RightBoxItems.Add(new ListItem(info[0].Replace("|´|",",").Replace("|`|",":"), info[1].Replace("|´|",",").Replace("|`|",":")));
					info = null;
				}
			}

			// Nao esta processando eventos apos o OnBound
			return false;
		}

		// implementa IPostBackDataHandler
		void IPostBackDataHandler.RaisePostDataChangedEvent()
		{
		}

		/// <summary>
		///  Renderiza o conteúdo no cliente
		/// </summary>
		public static void RenderizaControle(DualListBox ctl, HtmlTextWriter writer)
		{
			// Static so the designer can render the same markup for a DualListBox instance. The id
			// is written as part of the tag name because WriteBeginTag emits the text after <
			// unchanged.
			writer.WriteBeginTag("table id=\"" + ctl.ClientID + "\"");

			//largura
			writer.WriteAttribute("width", ctl.Width.ToString());
			writer.WriteAttribute("height", ctl.Height.ToString());

			if ( ctl.CssTable.Length > 0 )
				writer.WriteAttribute("class", ctl.CssTable);
			
			// WriteBeginTag leaves the tag open so attributes can follow; each > written by hand
			// closes it.
			writer.Write(">");
			writer.WriteBeginTag("tr");
			writer.Write(">");

			// coluna, para a lista de itens da esquerda
			writer.WriteBeginTag("td");
			writer.WriteAttribute("width", "42%");
			writer.WriteAttribute("align", "center%");
			writer.Write(">");

			// lista de itens do lado esquerdo, contendo toos os itens nao selecionados.
			writer.WriteBeginTag("select");
			if ( ctl.CssListBoxLeft.Length > 0 )
				writer.WriteAttribute("class", ctl.CssListBoxLeft);
			// The select ids come from ClientID, so each instance on a page has its own lists. The
			// double-click handlers and setHiddenFields refer to them by these names.
			writer.WriteAttribute("id", ctl.ClientID + "_lb");
			writer.WriteAttribute("size", "6");
			writer.WriteAttribute("multiple", null, false);
			// Double-clicking in the left list moves the selected options to the right list, the
			// same call the > button makes.
			writer.WriteAttribute("ondblclick","moveDualList('" + ctl.ClientID + "_lb','" + ctl.ClientID + "_rb',false);return false;");
			
			// O tamanho deste LisBox eh 45% da largura total 
			int w = (int)(ctl.Width.Value * 0.45);
			// Example: Width 200 px and Height 150 px give w = 90 and h = 140. The right list uses
			// the same formula, so both lists get equal size.
			int h = (int) (ctl.Height.Value-10);

			// The style attribute is assembled by hand because WriteStyleAttribute writes only
			// name:value; pairs, so the surrounding style="..." must be written around them.
			writer.Write(" ");
			writer.Write("style");
			writer.Write("=\"");
			writer.WriteStyleAttribute("width", w.ToString());
			writer.WriteStyleAttribute("height", h.ToString());
			writer.Write('"');

			writer.Write(">");
			writer.WriteLine();

			// Mostra todos os itens indentificados no cliente.
			foreach ( ListItem li in ctl.LeftBoxItems ) 
			{
				// Values are attribute-encoded and texts HTML-encoded, so quotes and angle
				// brackets in item data are written as entities. Commas and colons pass through
				// unchanged and are handled by the posted-field encoding.
				writer.Write("<option value='" + System.Web.HttpUtility.HtmlAttributeEncode(li.Value) + "'>" + System.Web.HttpUtility.HtmlEncode(li.Text) + "</option>");
			}

			writer.WriteEndTag("select");			
			writer.WriteEndTag("td");
			writer.WriteLine();

			// segunda coluna, onde setem os botoes utilizados para mover os itens.
			writer.WriteBeginTag("td");
			writer.WriteAttribute("align", "center");
			writer.Write(">");

			string onClickcode;

			// prepara codigos de execução dos botoes.

			onClickcode = "moveDualList(\"" + ctl.ClientID + "_lb\",\"" + ctl.ClientID + "_rb\",false);return false;";
			// Each button calls moveDualList with the source list id first and the target second.
			// The last argument is false for the two single-move buttons and true for the two
			// move-all buttons.
			writer.Write("<input type='button' value='>' style='width:38px'" 
				+ " id='moveRight'");

			if ( ctl.CssButton.Length > 0 )
				writer.Write(" class=\""+ ctl.CssButton + "\"");

			writer.Write("\tonclick='" + onClickcode + "' ");
			writer.Write("\ttitle='Incluir um ou varios'>");
			writer.Write("<br>");

			onClickcode = "moveDualList(\"" + ctl.ClientID + "_rb\",\"" + ctl.ClientID + "_lb\",false);return false;";
			writer.Write("<input type='button' value='<' style='width:38px'" 
				+ " id='moveLeft'");

			if ( ctl.CssButton.Length > 0 )
				writer.Write(" class=\""+ ctl.CssButton + "\"");

			writer.Write("\tonclick='" + onClickcode + "' ");
			writer.Write("\ttitle='Excluir um ou varios'>");
			writer.Write("<br>");

			// The two extra line breaks separate the single-move pair from the move-all pair.
			writer.Write("<br>");
			writer.Write("<br>");
			onClickcode = "moveDualList(\"" + ctl.ClientID + "_lb\",\"" + ctl.ClientID + "_rb\",true);return false;";

			writer.Write("<input type='button' value='>>' style='width:38px'" 
				+ " id='moveAllRight'");

			if ( ctl.CssButton.Length > 0 )
				writer.Write(" class=\""+ ctl.CssButton + "\"");

			writer.Write(" onclick='" + onClickcode + "'");	
			writer.Write("\ttitle='Incluir todos'>");
			writer.Write("<br>");

			onClickcode = "moveDualList(\"" + ctl.ClientID + "_rb\",\"" + ctl.ClientID + "_lb\",true);return false;";
			writer.Write("<input type='button' value='<<' style='width:38px'" 
				+ " id='moveAllLeft'");

			if ( ctl.CssButton.Length > 0 )
				writer.Write(" class=\""+ ctl.CssButton + "\"");

			writer.Write(" onclick='" + onClickcode + "' ");
			writer.Write("\ttitle='Excluir todos'>");
			writer.Write("<br>");

			writer.WriteEndTag("td");
			writer.WriteLine();

			//  Terceira coluna para o listbox do lado direito
			// Ele contem todos os itens indentificados com selecionados
			// no inicio da renderizacao
			writer.WriteBeginTag("td");
			writer.WriteAttribute("align", "center%");
			writer.WriteAttribute("width", "48%");
			writer.Write(">");

			writer.WriteBeginTag("select");
			if ( ctl.CssListBoxRight.Length > 0 )
				writer.WriteAttribute("class", ctl.CssListBoxRight);
			// The script functions and the double-click handler on this list refer to it by this
			// _rb id, so it must match the id given to setHiddenFields.
			writer.WriteAttribute("id", ctl.ClientID + "_rb");
			writer.WriteAttribute("size", "6");
			writer.WriteAttribute("multiple", null, false);
			writer.WriteAttribute("ondblclick","moveDualList('" + ctl.ClientID + "_rb','" + ctl.ClientID + "_lb',false);return false;");
			
			// Recomputed with the same formula as the left list, so both lists always match in
			// size.
			w = (int)(ctl.Width.Value * 0.45);
			h = (int) (ctl.Height.Value-10);

			writer.Write(" ");
			writer.Write("style");
			writer.Write("=\"");
			writer.WriteStyleAttribute("width", w.ToString());
			writer.WriteStyleAttribute("height", h.ToString());
			writer.Write('"');

			writer.Write(">");
			writer.WriteLine();

			// preenche o listbox.
			foreach (ListItem li2 in ctl.RightBoxItems) 
			{
				writer.Write("<option value='" + System.Web.HttpUtility.HtmlAttributeEncode(li2.Value) + "'>" + System.Web.HttpUtility.HtmlEncode(li2.Text) + "</option>");
			}

			writer.WriteEndTag("select");			
			writer.WriteEndTag("td");
			writer.WriteEndTag("tr");
			writer.WriteEndTag("table");
			
			writer.WriteLine();
		}

		/// <summary>
		/// Executa o controle no cliente
		/// </summary>
		protected override void Render(HtmlTextWriter writer)
		{
			// VerifyRenderingInServerForm throws unless the control sits inside a server form. The
			// hidden fields and the submit statement depend on that form to post back.
			if (Page != null)
				Page.VerifyRenderingInServerForm(this);

			RenderizaControle(this, writer);
		}

		protected override void OnPreRender(EventArgs e)
		{
			base.OnPreRender(e);

			if ( Page != null )
				Page.RegisterRequiresPostBack(this);

			// The script is registered once per page under a fixed key, so several DualListBox
			// instances share one copy, while each registers its own hidden fields and submit
			// statement.
			string sr = Comum.ClientScript("lormero.Web.UI.DualListBox.js");

			if ( !Page.IsClientScriptBlockRegistered("lic_DualListBox") )
				Page.RegisterClientScriptBlock("lic_DualListBox", sr);
			
			// preparar campos ocultos para leitura.
			Page.RegisterHiddenField(ClientID + "_LeftListBoxValues", "");
			// These field names are the exact keys LoadPostData reads, so any change to a suffix
			// here needs the same change there.
			Page.RegisterHiddenField(ClientID + "_RightListBoxValues","");

			// The ids passed here must match the ClientID + "_lb" and "_rb" ids written in
			// RenderizaControle.
			Page.RegisterOnSubmitStatement("GetHidden" + ClientID,"setHiddenFields('" + ClientID + "_lb','" + ClientID + "_rb','" + ClientID + "');");
		}

		/// <summary>
		/// Popular o controle com os itens utilizando o Origem dos Dados
		/// Quando este evento é disparado é porque existe algum origem de
		/// Dados informado para o controle, e ele esta renderizando a partir
		/// do servidor.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnDataBinding(EventArgs e)
		{
			// Não tem origem de dados, utiliza os itens indentificados.
			if ( _dataSourceLeft == null )
				base.OnDataBinding(e);
			else 
			{
				// Tem origem de dados popula os 2 itens.
				LeftBoxItems.Clear();
				ListItem li; 

				DataTable rs = DataSourceLeft;

				// A table with no rows leaves LeftBoxItems empty, since it was cleared just above.
				if ( rs.Rows.Count > 0 )
				{
					DataView dvPrincipal = rs.DefaultView;
					// Sorting the default view and copying it with ToTable gives the rows in text
					// order. The sort is reset to empty afterward, whatever it was before.
					dvPrincipal.Sort = DataLeftBoxText;

					foreach (DataRow dr in dvPrincipal.ToTable().Rows) 
					{
						li = new ListItem();
						// A DBNull cell becomes an empty string through ToString, but a missing
						// column name throws.
						li.Text = dr[this.DataLeftBoxText].ToString();
						li.Value = dr[this.DataLeftBoxValue].ToString();
						LeftBoxItems.Add(li);
					}

					dvPrincipal.Sort = "";
				}

				// The right table is read only when a left table is set, because this block sits
				// in the else branch.
				if (_dataSourceRight != null)
				{
					DataTable rs2 = DataSourceRight;

					// When the right table has no rows, RightBoxItems is not cleared and keeps
					// whatever it held.
					if ( rs2.Rows.Count > 0 )
					{
						DataView dvPrincipal = rs2.DefaultView;
						dvPrincipal.Sort = DataRightBoxText;
						RightBoxItems.Clear();

						foreach (DataRow dr in dvPrincipal.ToTable().Rows) 
						{
							li = new ListItem();
							li.Text = dr[this.DataRightBoxText].ToString();
							li.Value = dr[this.DataRightBoxValue].ToString();
							RightBoxItems.Add(li);

							// An item already on the right is taken out of the left list so that
							// it appears in only one box. FindByValue returns the first match, so
							// at most one left item is removed per right row.
							ListItem li2 = LeftBoxItems.FindByValue(li.Value);

							if (li2 != null)
							{
								LeftBoxItems.Remove(li2);
							}
						}
					
						dvPrincipal.Sort = "";
					}
				}

			}
		}


		/// <summary>
		/// The item collections are kept out of view state. On postback they are rebuilt from the
		/// hidden fields in LoadPostData instead.
		/// </summary>
		protected override object SaveViewState()
		{
			
			return base.SaveViewState();
		}

		protected override void LoadViewState(object savedState)
		{
			base.LoadViewState(savedState);
		}



		#endregion

		

		#region Designer

		/// <summary>
		/// Designer that draws the control through RenderizaControle and exposes a string
		/// DataSource binding expression to the property grid in place of the control's own
		/// DataSource.
		/// </summary>
		public class DualListBoxDesigner : System.Web.UI.Design.ControlDesigner, System.Web.UI.Design.IDataSourceProvider
		{
			private DualListBox _component;

			public DualListBoxDesigner() : base() 
			{
			}

			public override void Initialize(System.ComponentModel.IComponent component)
			{

				// Deve ser um control ou um container de controle sempre.
				if ( !(component is Control) && !(component is INamingContainer) ) 
				{
					throw new ArgumentException( "Component must be a container controls", "Component");
				}

				// The check above accepts any Control, so this cast throws for any component that
				// is not a DualListBox.
				_component = (DualListBox)component;
				base.Initialize(component); 
			}

			// Isto faz com que os novos redimensionamentos funcionem
			// esse metodo verifica e retorna true, sempre que eh redmensionada
			// essa é a hora de atualizar os parametros do componente. 
			public override bool AllowResize
			{ 
				get 
				{
					return true;
				}
			}
			
			/// <summary>
			/// Renderiza o conteudo no Designer view
			/// </summary>
			public override string GetDesignTimeHtml() 
			{
				// Before Initialize has run there is no component, so the standard empty
				// placeholder is returned.
				if (_component == null)
					return GetEmptyDesignTimeHtml();

				System.IO.StringWriter sw = new System.IO.StringWriter();
				HtmlTextWriter writer = new HtmlTextWriter(sw); 

				// Tem que por os items na collection apenas
				// para mostrar. E nao deixar controle - INamingContainer
				if (_component.HasControls()) 
					_component.Controls.Clear();

				DualListBox ctl = (DualListBox)_component;

				// a propria collection vai retornar os dados 
				DualListBox.RenderizaControle(ctl, writer); 

				// This method does not bind data; the HTML shows whatever LeftBoxItems and
				// RightBoxItems currently hold.
				return sw.ToString();
			}

			public override bool DesignTimeHtmlRequiresLoadComplete
			{ 
				get 
				{
					// True only when a DataSource binding expression is set.
					return (DataSource.Length != 0); 
				}
			}

			protected override void PreFilterProperties(IDictionary properties) 
			{ 
				base.PreFilterProperties(properties); 
                
				// The control's DataSource entry is replaced by a string property defined on this
				// designer. It keeps the original attributes and adds DataSourceConverter, so the
				// property grid edits the binding expression through DataSource below.
				PropertyDescriptor dataSourcePropDescriptor = 
					(PropertyDescriptor)properties["DataSource"]; 

				if (dataSourcePropDescriptor != null) 
				{ 
					System.ComponentModel.AttributeCollection attributes = 
						dataSourcePropDescriptor.Attributes; 

					// The one extra slot holds the added TypeConverterAttribute after the copied
					// attributes.
					Attribute[] attrArray = new Attribute[attributes.Count + 1]; 

					attributes.CopyTo(attrArray, 0); 

					attrArray[attributes.Count] = 
						new TypeConverterAttribute( 
						typeof(System.Web.UI.Design.DataSourceConverter));                     

					dataSourcePropDescriptor = 
						TypeDescriptor.CreateProperty(this.GetType(), 
						"DataSource", 
						typeof(string),
						attrArray); 

					properties["DataSource"] = dataSourcePropDescriptor; 
				} 
			} 

			public string DataSource 
			{ 
				get 
				{ 
					System.Web.UI.DataBinding binding = 
						this.DataBindings["DataSource"]; 

					if (binding != null) 
						return binding.Expression;
					else 
						return string.Empty; 
				} 

				set 
				{ 
					// A null or empty expression removes the binding entirely instead of storing
					// an empty one.
					if (value == null || value.Length == 0) 
					{ 
						this.DataBindings.Remove("DataSource"); 
					} 
					else 
					{ 
						System.Web.UI.DataBinding binding = 
							this.DataBindings["DataSource"]; 

						if (binding == null) 
							binding = new DataBinding("DataSource", 
								typeof(IEnumerable), 
								value); 
						else 
							binding.Expression = value; 

						// Add runs on both the new and the updated path, so the collection holds
						// the current binding under the DataSource name.
						this.DataBindings.Add(binding); 
					} 

					// Raised on removal as well as on update, so the designer always learns that
					// the DataSource binding changed.
					this.OnBindingsCollectionChanged("DataSource"); 
				} 
			} 


			#region IDataSourceProvider Members

			IEnumerable System.Web.UI.Design.IDataSourceProvider.GetResolvedSelectedDataSource()
			{
				DataBinding binding = this.DataBindings["DataSource"]; 

				if (binding != null) 
				{ 

					// The empty data member selects the data source itself rather than one of its
					// members.
					return System.Web.UI.Design.DesignTimeData.GetSelectedDataSource( this.Component,
						binding.Expression, "");
				} 
				else 
					return (IEnumerable)null; 
			} 

			object System.Web.UI.Design.IDataSourceProvider.GetSelectedDataSource()
			{ 
				DataBinding binding = 
					this.DataBindings["DataSource"]; 
			
				if (binding != null) 
					return System.Web.UI.Design.DesignTimeData.GetSelectedDataSource( this.Component,
						binding.Expression);			
				else 
					return null; 
			}

			#endregion


			/// <summary>
			/// Converter for the left Data* column properties. It accepts any string and suggests
			/// the column names of DataSourceLeft.
			/// </summary>
			public class LeftBoxFieldConverter : TypeConverter
			{ 
				public LeftBoxFieldConverter()
				{
				}

				public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
				{
					if (sourceType == typeof(string))
						return true;
				
					return false;
				}

				public override object ConvertFrom(ITypeDescriptorContext context, 
					System.Globalization.CultureInfo culture, object value)
				{
					// A null value becomes an empty string; any value that is not a string throws
					// through GetConvertFromException.
					if (value == null)
						return string.Empty;
					else if (value.GetType() == typeof(string))
						return (string)value;

					throw GetConvertFromException(value);
				}


				// Retorna os nosmes do dados para as barras
				public override TypeConverter.StandardValuesCollection GetStandardValues( ITypeDescriptorContext context)
				{
					object[] objValues = null;

					// Without a context, objValues stays null and is passed to
					// StandardValuesCollection as it is.
					if (context != null)
					{ 
						ArrayList alValues = new ArrayList(); 

						IComponent component = context.Instance as IComponent; 

						if (component != null) 
						{ 
							ISite site = component.Site; 

							if (site != null) 
							{ 
								// Each step from instance to site to designer host to designer may
								// be null; a null at any step, or a designer that is not an
								// IDataSourceProvider, leaves alValues empty.
								IDesignerHost designerHost = (IDesignerHost)site.GetService(typeof(IDesignerHost)); 

								if (designerHost != null) 
								{
									System.ComponentModel.Design.IDesigner designer = designerHost.GetDesigner(component); 

									if (designer as System.Web.UI.Design.IDataSourceProvider != null)
									{ 
										DualListBox ctl = (DualListBox)component; 

										// Column names are offered only when the designer's
										// selected data source is a DataSet, and even then they
										// come from DataSourceLeft, not from that DataSet.
										DataSet ds = ((System.Web.UI.Design.IDataSourceProvider)designer).GetSelectedDataSource() as DataSet; 
					
										if (ds == null) 
											alValues.Add("No DataSource Set"); 
										else 
										{
											if (ctl.DataSourceLeft != null)
											{ 
												DataTable table = ctl.DataSourceLeft;

												foreach (DataColumn column in table.Columns)
													alValues.Add(column.ColumnName); 
											} 
											else 
												alValues.Add("No DataLeftBoxMember Set"); 
										} 
									} 
								} 
							} 
						} 

						objValues = alValues.ToArray(); 

						// Sorting makes the drop-down alphabetical; any placeholder message is
						// sorted along with the column names.
						System.Array.Sort(objValues);
					} 

					return new StandardValuesCollection(objValues); 
				} 

				public override bool GetStandardValuesExclusive( ITypeDescriptorContext context) 
				{ 
					// False lets the user type a column name that is not in the list.
					return false; 
				}

				public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
				{ 
					if (context.Instance as IComponent != null) 
						return true; 
					else 
						return false; 
				} 

			} 

			/// <summary>
			/// Same behaviour as LeftBoxFieldConverter, except that the column names come from
			/// DataSourceRight.
			/// </summary>
			public class RightBoxFieldConverter : TypeConverter
			{ 
				public RightBoxFieldConverter()
				{
				}

				public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
				{
					if (sourceType == typeof(string))
						return true;
				
					return false;
				}

				public override object ConvertFrom(ITypeDescriptorContext context, 
					System.Globalization.CultureInfo culture, object value)
				{
					if (value == null)
						return string.Empty;
					else if (value.GetType() == typeof(string))
						return (string)value;

					throw GetConvertFromException(value);
				}


				// Retorna os nosmes do dados para as barras
				public override TypeConverter.StandardValuesCollection GetStandardValues( ITypeDescriptorContext context)
				{
					object[] objValues = null;

					if (context != null)
					{ 
						ArrayList alValues = new ArrayList(); 

						IComponent component = context.Instance as IComponent; 

						if (component != null) 
						{ 
							ISite site = component.Site; 

							if (site != null) 
							{ 
								IDesignerHost designerHost = (IDesignerHost)site.GetService(typeof(IDesignerHost)); 

								if (designerHost != null) 
								{
									System.ComponentModel.Design.IDesigner designer = designerHost.GetDesigner(component); 

									if (designer as System.Web.UI.Design.IDataSourceProvider != null)
									{ 
										DualListBox ctl = (DualListBox)component; 
										DataSet ds = ((System.Web.UI.Design.IDataSourceProvider)designer).GetSelectedDataSource() as DataSet; 
					
										if (ds == null) 
											alValues.Add("No DataSource Set"); 
										else 
										{
											if (ctl.DataSourceRight != null)
											{ 
												DataTable table = ctl.DataSourceRight;

												foreach (DataColumn column in table.Columns)
													alValues.Add(column.ColumnName); 
											} 
											else 
												alValues.Add("No DataRightBoxMember Set"); 
										} 
									} 
								} 
							} 
						} 

						objValues = alValues.ToArray(); 

						System.Array.Sort(objValues);
					} 

					return new StandardValuesCollection(objValues); 
				} 

				public override bool GetStandardValuesExclusive( ITypeDescriptorContext context) 
				{ 
					return false; 
				}

				public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
				{ 
					if (context.Instance as IComponent != null) 
						return true; 
					else 
						return false; 
				} 

			} 

			/// <summary>
			/// Converter that suggests the data member names of the designer's selected data
			/// source, as returned by DesignTimeData.GetDataMembers.
			/// </summary>
			public class DataSourceMemberConverter : TypeConverter
			{ 
				public DataSourceMemberConverter()
				{
				}

				public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
				{
					if (sourceType == typeof(string))
						return true;
				
					return false;
				}

				public override object ConvertFrom(ITypeDescriptorContext context, 
					System.Globalization.CultureInfo culture, object value)
				{
					if (value == null)
						return string.Empty;
					else if (value.GetType() == typeof(string))
						return (string)value;

					throw GetConvertFromException(value);
				}

				public override TypeConverter.StandardValuesCollection GetStandardValues( 
					ITypeDescriptorContext context) 
				{ 
					object[] objValues; 
					ArrayList alValues = new ArrayList(); 

					objValues = null; 

					if (context != null) 
					{ 
						IComponent component = context.Instance as IComponent; 

						if (component != null) 
						{ 
							ISite site = component.Site; 

							if (site != null) 
							{ 
								IDesignerHost designerHost = (IDesignerHost)site.GetService(typeof(IDesignerHost)); 

								if (designerHost != null) 
								{ 
									System.ComponentModel.Design.IDesigner designer = designerHost.GetDesigner(component); 

									if (designer as System.Web.UI.Design.IDataSourceProvider != null) 
									{ 
										object selDataSource = ((System.Web.UI.Design.IDataSourceProvider)designer).GetSelectedDataSource(); 
										
										// A null selected data source adds no entries, while a
										// null member list from GetDataMembers adds a single
										// message entry.
										if (selDataSource != null) 
										{ 
											string[] data = System.Web.UI.Design.DesignTimeData.GetDataMembers( 
												selDataSource); 
                                            
											if (data != null) 
											{ 
												for (int x = 0; x < data.Length; x++) 
												{ 
													alValues.Add(data[x]); 
												} 
											} 
											else 
												alValues.Add("Unable to get DataSource"); 
										} 
									} 
								} 
							} 
						} 

						objValues = alValues.ToArray(); 

						System.Array.Sort(objValues);
					} 

					return new StandardValuesCollection(objValues); 
				} 

				public override bool GetStandardValuesExclusive(ITypeDescriptorContext context) 
				{ 
					return false; 
				} 

				public override bool GetStandardValuesSupported(ITypeDescriptorContext context) 
				{ 
					if (context.Instance as IComponent != null) 
						return true; 
					else 
						return false; 
				} 
			} 


		}
		#endregion




	}
}
