using System;
using System.IO;
using System.Web;
using System.Drawing;
using System.Drawing.Imaging;

namespace lormero.Web.Controls
{
  /// <summary>
  /// Classe de imagens para a criação dos códigos de barra Interleaved 2 of 5
  /// </summary>
  public class BarCode2of5
  {
    #region Construtor
    /// <summary>
    ///  Class Construtor
    /// </summary>
    public BarCode2of5()
    {
    }

    #endregion
    #region Métodos Privados
    /// <summary>
    /// Recebe uma string com seqüência numérica e retorna uma string com a representação em barras fininas e largas do código.
    /// </summary>
    /// <param name="strData">Seqüência numérica a ser codificada (string)</param>
    private static string Interleaved2of5(string strData)
    {
      // strData may hold only the digits 0-9. Any other character makes Convert.ToInt32 throw
      // FormatException.
      System.Text.StringBuilder strInterleaved = new System.Text.StringBuilder(strData);
      // Maximum capacity is 1000 characters. An Append past it throws ArgumentOutOfRangeException,
      // which limits the code length.
      System.Text.StringBuilder strInter = new System.Text.StringBuilder(0, 1000);
      // A digit's value selects its five-element pattern, where '1' means wide and '0' narrow.
      string[] strEncoding = { "00110", "10001", "01001", "11000", "00101", "10100", "01100", "00011", "10010", "01010" };

      //Adiciona a string um caractere (zero) no início para evitar erros com strings de tamanho ímpar
      if (strInterleaved.Length % 2 != 0) strInterleaved.Insert(0, "0");

      // Digits are taken in pairs. The first digit's elements land on even positions (bars) and
      // the second digit's on odd positions (spaces). For "0123", "01" and "23" form two pairs.
      for (int i = 0; i < strInterleaved.Length; i = i + 2)
      {
        for (int y = 0; y < 5; y++)
        {
          // Intercala os caracteres para formar o código de barras
          int x = System.Convert.ToInt32(strInterleaved[i].ToString());
          strInter.Append(strEncoding[x].Substring(y, 1));
          x = System.Convert.ToInt32(strInterleaved[i + 1].ToString());
          strInter.Append(strEncoding[x].Substring(y, 1));
        }
      }

      // Adiciona o caracter de início ao código de barras
      System.Text.StringBuilder strCodeBar = new System.Text.StringBuilder(0, 1000);
      // The start pattern "BSBS" and the stop pattern "BBBSB" are fixed, whatever the data.
      strCodeBar.Append("BSBS");
      for (int i = 0; i < strInter.Length; i++)
      {
        // A wide element becomes three characters and a narrow one becomes one. The element pair
        // "0","1" gives "BSSS".
        if (i % 2 == 0)
        {
          if (strInter[i].ToString() == "0")
            strCodeBar.Append("B");
          else
            strCodeBar.Append("BBB"); //Barra preta
        }
        else
        {
          if (strInter[i].ToString() == "0")
            strCodeBar.Append("S");
          else
            strCodeBar.Append("SSS");	//Barra branca
        }
      }
      // Adiciona o caracter de final ao código de barras
      strCodeBar.Append("BBBSB");

      return strCodeBar.ToString();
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
      // Each character of the result becomes one pixel column, so the image must be at least that
      // many pixels wide. There is no width check here: columns past larguraImagem are not drawn.
      string strInter = Interleaved2of5(strCodigo);

      // Prepara a imagem
      Image img = new Bitmap(larguraImagem, alturaBarra);
      Graphics gr = Graphics.FromImage(img);
      gr.Clear(Color.White);

      int strLen = strInter.Length;
      for (int i = 0; i < strLen; i++)
      {
        switch (strInter[i])
        {
          case 'B':
            {
              // Lines stop at alturaBarra - 20, so the bottom 20 pixels stay white.
              gr.DrawLine(Pens.Black, i, 0, i, alturaBarra - 20);
              break;
            }
          case 'S':
            {
              gr.DrawLine(Pens.White, i, 0, i, alturaBarra - 20);
              break;
            }
        }
      }

      gr.Flush(System.Drawing.Drawing2D.FlushIntention.Flush);
      gr.Dispose();
      return img;
    }
    #endregion
  }
}
