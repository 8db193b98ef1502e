using System;
using System.IO;
using System.Web;
using System.Drawing;
using System.Drawing.Imaging;

namespace lormero.Web.Controls
{
  /// <summary>
  /// Classe de imagens para a criação dos códigos de barra
  /// </summary>
  public class BarCode39
  {
    /// <summary>
    /// A character's index here selects its pattern in _strCodigod39Char, so both lists must keep
    /// the same order. '*' is reserved for start and stop.
    /// </summary>
    private static string _alphabet39 = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ-. $/+%*";
    /// <summary>
    /// Each pattern has nine elements, read as alternating bar and space starting with a bar. '1'
    /// is drawn wide (3 px) and '0' narrow (1 px).
    /// </summary>
    private static string[] _strCodigod39Char = new string[]{"000110100", 
			"100100001", "001100001", "101100000", "000110001", 
			"100110000", "001110000", "000100101", 
			"100100100", "001100100", "100001001", "001001001", 
			"101001000", "000011001", "100011000", "001011000", 
			"000001101", "100001100", "001001100", "000011100", 
			"100000011", "001000011", "101000010", "000010011", 
			"100010010", "001010010", "000000111", "100000110", 
			"001000110", "000010110", "110000001", 
			"011000001", "111000000", "010010001", "110010000", 
			"011010000", "010000101", "110000100", 
			"011000100", "010101000", "010100010", "010001010", 
			"000101010", "010010100"};

    #region Construtor
    /// <summary>
    ///  Class Construtor
    /// </summary>
    public BarCode39()
    {
    }
        
    #endregion

    #region Método Estáticos

    /// <summary>
    /// Cria a imagem e converte os dados em array de byte para permitir o seu 
    /// carregamento em qualquer banco de dados
    /// </summary>
    /// <param name="strCodigo">Código a ser transformado em imagem</param>
    /// <param name="larguraImagem">Largura da imagem</param>
    /// <param name="alturaBarra">Altura da imagem</param>
    /// <returns>Array de byte da imagem</returns>
    public static byte[] GetImageBytes(string strCodigo, int larguraImagem, int alturaBarra)
    {
      // Default overload: no caption text, GIF output.
      return GetImageBytes(strCodigo, "", System.Drawing.Imaging.ImageFormat.Gif, larguraImagem, alturaBarra);
    }

    /// <summary>
    /// Cria a imagem e converte os dados em array de byte para permitir o seu 
    /// carregamento em qualquer banco de dados
    /// </summary>
    /// <param name="strCodigo">Código a ser transformado em imagem</param>
    /// <param name="strCodigoFormatado">Texto a ser apresentado acimo do Código de Barra</param>
    /// <param name="tipoImagem">Tipo de Imagem</param>
    /// <param name="larguraImagem">Largura da Imagem</param>
    /// <param name="alturaBarra">Altura da Imagem</param>
    /// <returns></returns>
    public static byte[] GetImageBytes(string strCodigo, string strCodigoFormatado, ImageFormat tipoImagem, int larguraImagem, int alturaBarra)
    {
      MemoryStream ms = new MemoryStream();
      Image img = GetImage(
        strCodigo,
        strCodigoFormatado,
        tipoImagem,
        larguraImagem,
        alturaBarra);
      img.Save(ms, tipoImagem);
      img.Dispose();
      ms.Flush();
      byte[] retBytes = ms.ToArray();
      ms.Close();
      return retBytes;
    }

    /// <summary>
    /// Cria a imagem
    /// </summary>
    /// <param name="strCodigo">Código a ser transformado em imagem</param>
    /// <param name="strCodigoFormatado">Texto a ser apresentado acimo do Código de Barra</param>
    /// <param name="tipoImagem">Tipo de Imagem</param>
    /// <param name="larguraImagem">Largura da Imagem</param>
    /// <param name="alturaBarra">Altura da Imagem</param>
    /// <returns></returns>
    public static Image GetImage(string strCodigo, string strCodigoFormatado, ImageFormat tipoImagem, int larguraImagem, int alturaBarra)
    {
      // A narrow element is 1 pixel and a wide one 3 pixels.
      int moduleWidth = 1;

      // Calcula a margem superior
      float topMarginModule = 5.0f;

      // Calcula a altura adicional da parte inferior
      float bottomExtraHeight = 0.0f;

      // Calcula o código interno (Requer fixação dos '*' Start e Stop)
      string str = '*' + strCodigo.ToUpper() + '*';
      // Includes the two added '*', so "AB" gives 4 characters.
      int strLen = str.Length;

      // Prepara a imagem
      Image img = new Bitmap(larguraImagem, alturaBarra);
      Graphics gr = Graphics.FromImage(img);
      gr.Clear(Color.White);

      // Converte o código para uma string Binária
      for (int i = 0; i < strCodigo.Length; i++)
        // Verfica se o caracter existe na tabela do padrão 3 de 9. 
        // ( Não pode ser '*' no meio do caracter, '*' define o inicio e fim da leitura )
        if (_alphabet39.IndexOf(char.ToUpper(strCodigo[i])) == -1 || strCodigo[i] == '*')
        {
          // Invalid input draws an error message into the image and returns it instead of
          // throwing, so callers always receive an image.
          gr.DrawString("Código Inválido",
            new Font("Arial", 10),
            Brushes.Red,
            10.0f,
            10.0f);
          gr.Dispose();
          return img;
        }

      string strCodigod = "";
      System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder(strLen + 2);
      for (int i = 0; i < strLen; i++)
      {
        // A '0' between characters adds a narrow space as the gap. n characters give 10n - 1
        // elements.
        if (i > 0)
          stringBuilder.Append("0");
        stringBuilder.Append(_strCodigod39Char[_alphabet39.IndexOf(str[i])]);
      }
      strCodigod = stringBuilder.ToString();
      int clen = strCodigod.Length;

      int ttlw = 0;
      // Example: a nine-element pattern with three '1's is 3*3 + 6*1 = 15 pixels wide. Each gap
      // adds 1.
      for (int i = 0; i < clen; i++)
      {
        if (strCodigod[i] == '1')
          ttlw = ttlw + 3 * moduleWidth;
        else
          ttlw = ttlw + moduleWidth;
      }

      // Se a largura da imagem não comportar o código, não será gerado o código de barras
      // (as barras começam em topMarginModule, 5 pixels depois da borda)
      if (larguraImagem < ttlw + topMarginModule)
      {
        // When the image is too narrow, no bars are drawn. The required width is written into the
        // image instead.
        gr.DrawString("Largura da Barra insuficiente: ",
          new Font("Arial", 10),
          Brushes.Red,
          10.0f,
          10.0f);
        gr.DrawString(ttlw.ToString(),
          new Font("Arial", 10),
          Brushes.Red,
          10.0f,
          30.0f);
        gr.Dispose();
        return img;

      }

      // Building Source Code Fill <Graph>
      if (strCodigoFormatado.Length > 0)
      {
        Font drawFont = new Font("Arial", 10);
        // The caption's height becomes the bars' top offset, so the bars start below the
        // right-aligned caption text.
        SizeF retSize = gr.MeasureString(strCodigoFormatado, drawFont);

        // Calcula o espaço do código no topo da imagem
        bottomExtraHeight = (int)retSize.Height;

        SolidBrush drawBrush = new SolidBrush(Color.Black);
        StringFormat drawFormat = new StringFormat();
        // Alinhado a direita
        PointF drawPoint = new PointF(larguraImagem - (retSize.Width), 0.0f);
        gr.DrawString(strCodigoFormatado, drawFont, drawBrush, drawPoint, drawFormat);
      }

      // Even elements are black and odd ones white. topMarginModule is used as the x position,
      // starting at 5 pixels. Bars end at alturaBarra - 20: with height 50 and a 15-pixel caption,
      // they span y = 15 to 45.
      for (int i = 0; i < clen; i++)
      {
        int imodww = 0;

        // Define o modulo da Barra
        if (strCodigod[i] == '1')
          imodww = 3 * moduleWidth;
        else
          imodww = moduleWidth;

        // Escreve a barra
        gr.FillRectangle((i % 2 == 0 ? Brushes.Black : Brushes.White),
          topMarginModule,
          bottomExtraHeight,
          imodww,
          alturaBarra - 20);

        // Incrementa a barra
        topMarginModule = topMarginModule + imodww;
      }

      gr.Flush(System.Drawing.Drawing2D.FlushIntention.Flush);
      gr.Dispose();

      return img;
    }
    
    #endregion  
  }
}
