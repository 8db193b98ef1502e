/*
 * Copies the look and behaviour of one web control onto another, and loads embedded client script
 * text. CopiaAtributos first copies the common WebControl properties and every attribute. It then
 * takes AutoPostBack, MaxLength and a back colour from the source according to its type, and
 * writes them to a destination that is a TextBox or EditBox. It also adds or removes a
 * key-blocking onkeydown handler according to whether the source is enabled. ClientScript reads a
 * named manifest resource from the executing assembly as a string.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Reflection;
using System.IO;
using lormero.Web.Controls.UI;

namespace lormero.Web.Controls
{
  /// <summary>
  /// Summary description for Comum
  /// </summary>
  public class Comum
  {
    public const string CONST_CSS_VALIDATOR_PADRAO = "ErroValidacao";

    /// <summary>
    /// Date bounds are kept as strings in day/month/year order, as the 31/12 in the upper bound
    /// shows.
    /// </summary>
    public const string CONST_MIN_DATE = "01/01/1890";
    public const string CONST_MAX_DATE = "31/12/2100";

    public const string MSG_ERRO_DATA_INVALIDA = "Data inválida.";

    /// <summary>
    /// Static and writable, unlike the constants, so changing it alters the back colour that every
    /// later CopiaAtributos call gives to copies of disabled controls.
    /// </summary>
    public static Color COR_CONTROLE_DESABILITADO = Color.LightGray;

    /// <summary>
    /// Procedimento para copiar as características de um componente para outro.
    /// No caso do componente EditBox muda também o backcolor caso o campo esteja desabilidado ou não.
    /// </summary>
    /// <param name="ctlDestino">Componente onde vai ser aplicado as propriedades.</param>
    /// <param name="ctlOrigem">Componente com as propriedades para serem replicadas.</param>
    public static void CopiaAtributos(WebControl ctlDestino, WebControl ctlOrigem)
    {
      ctlDestino.AccessKey = ctlOrigem.AccessKey;
      ctlDestino.BorderColor = ctlOrigem.BorderColor;
      ctlDestino.BorderStyle = ctlOrigem.BorderStyle;
      ctlDestino.BorderWidth = ctlOrigem.BorderWidth;
      ctlDestino.CssClass = ctlOrigem.CssClass;
      ctlDestino.Font.Bold = ctlOrigem.Font.Bold;
      ctlDestino.Font.Italic = ctlOrigem.Font.Italic;
      ctlDestino.Font.Name = ctlOrigem.Font.Name;
      ctlDestino.Font.Names = ctlOrigem.Font.Names;
      ctlDestino.Font.Overline = ctlOrigem.Font.Overline;
      ctlDestino.Font.Size = ctlOrigem.Font.Size;
      ctlDestino.Font.Strikeout = ctlOrigem.Font.Strikeout;
      ctlDestino.Font.Underline = ctlOrigem.Font.Underline;
      ctlDestino.ForeColor = ctlOrigem.ForeColor;
      ctlDestino.Height = ctlOrigem.Height;
      ctlDestino.TabIndex = ctlOrigem.TabIndex;
      ctlDestino.ToolTip = ctlOrigem.ToolTip;
      ctlDestino.Width = ctlOrigem.Width;
      ctlDestino.Visible = ctlOrigem.Visible;
      // Attributes are copied key by key, so source keys overwrite the same keys on the
      // destination, while keys found only on the destination are kept.
      System.Collections.IEnumerator enumerable = ctlOrigem.Attributes.Keys.GetEnumerator();
      int i = 1;
      while (enumerable.MoveNext())
      {
        string key = (string)enumerable.Current;
        ctlDestino.Attributes[key] = ctlOrigem.Attributes[key];
        i++;
      }

      // These defaults apply when the source is none of the three text-box types checked below;
      // AutoPostBack false and MaxLength 0 are then still written to a TextBox or EditBox
      // destination.
      bool AutoPostBack = false;
      int MaxLength = 0;
      bool Disabled = false;
      Color BackColor;
      if (ctlOrigem.Enabled)
      {
        Disabled = false;
        BackColor = ctlOrigem.BackColor;
      }
      else
      {
        Disabled = true;
        BackColor = COR_CONTROLE_DESABILITADO;
      }
      if (ctlOrigem is BaseTextBox)
      {
        BaseTextBox textBox = (BaseTextBox)ctlOrigem;
        AutoPostBack = textBox.AutoPostBack;
        MaxLength = textBox.MaxLength;
      }
      // The type checks run in sequence without else, so when the source matches more than one
      // type, the last match supplies the values.
      if (ctlOrigem is EditBox)
      {
        EditBox textBox = (EditBox)ctlOrigem;
        AutoPostBack = textBox.AutoPostBack;
        MaxLength = textBox.MaxLength;
      }
      if (ctlOrigem is DatePicker)
      {
        DatePicker textBox = (DatePicker)ctlOrigem;
        AutoPostBack = textBox.AutoPostBack;
        MaxLength = textBox.MaxLength;
      }

      // This runs after the attribute copy, so the onkeydown set or removed here wins over any
      // onkeydown copied from the source.
      if (ctlDestino is TextBox)
      {
        TextBox textBoxDestino = (TextBox)ctlDestino;
        textBoxDestino.AutoPostBack = AutoPostBack;
        textBoxDestino.MaxLength = MaxLength;
        if (Disabled)
          textBoxDestino.Attributes.Add("onkeydown", "javascript:return controlDisableKey(event);");
        else
          textBoxDestino.Attributes.Remove("onkeydown");
        textBoxDestino.BackColor = BackColor;
      }
      // An EditBox destination also takes the source's Enabled flag; if it is also a TextBox, both
      // branches run and set the same values.
      if (ctlDestino is EditBox)
      {
        EditBox textBoxDestino = (EditBox)ctlDestino;
        textBoxDestino.AutoPostBack = AutoPostBack;
        textBoxDestino.MaxLength = MaxLength;
        if (Disabled)
          textBoxDestino.Attributes.Add("onkeydown", "javascript:return controlDisableKey(event);");
        else
          textBoxDestino.Attributes.Remove("onkeydown");
        textBoxDestino.BackColor = BackColor;
        textBoxDestino.Enabled = ctlOrigem.Enabled;
      }
    }

    /// <summary>
    /// Recupera os arquivos de Javascript para controle client-side.
    /// </summary>
    /// <param name="fileName">Nome do arquivo .JS a ser carregado.</param>
    public static string ClientScript(string fileName)
    {
      string result = string.Empty;
      Assembly asAssembly = Assembly.GetExecutingAssembly();
      if (asAssembly != null)
      {
        // The name must be the full manifest resource name; a missing resource raises
        // FileNotFoundException instead of returning an empty string.
        Stream manifestResourceStream = asAssembly.GetManifestResourceStream(fileName);
        if (manifestResourceStream == null)
          throw new FileNotFoundException(fileName);
        StreamReader localStreamReader = new StreamReader(manifestResourceStream);
        result = localStreamReader.ReadToEnd();
        localStreamReader.Close();
        manifestResourceStream.Close();
      }
      return result;
    }
  }
}
