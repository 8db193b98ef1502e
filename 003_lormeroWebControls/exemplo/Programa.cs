using System;
using System.Drawing.Imaging;
using System.IO;
using lormero.Web;
using lormero.Web.Controls;
using lormero.Web.Controls.UI;

/// <summary>
/// Exemplo da biblioteca de controles: grava os códigos de barras de um texto (Code 39 e
/// Interleaved 2 of 5) em PNG e mostra um CNPJ e um CEP formatados e validados.
/// </summary>
class Programa
{
    static void Main(string[] args)
    {
        string texto = args.Length > 0 ? args[0] : "12345678";
        File.WriteAllBytes("barcode39.png", BarCode39.GetImageBytes(texto, texto, ImageFormat.Png, 300, 80));
        File.WriteAllBytes("barcode2of5.png", BarCode2of5.GetImageBytes(texto, texto, ImageFormat.Png, 300, 80));
        Console.WriteLine("barcode39.png e barcode2of5.png gravados com " + texto);

        string cnpj = EditBox.Formatar("11222333000181", EditBox.FormatList.CNPJ);
        Console.WriteLine("CNPJ " + cnpj + (Funcoes.ValidaCNPJ(cnpj) ? " válido" : " inválido"));
        string cep = EditBox.Formatar("01310100", EditBox.FormatList.ZipCode);
        Console.WriteLine("CEP " + cep + (Funcoes.ValidaCEP(cep) ? " válido" : " inválido"));
    }
}
