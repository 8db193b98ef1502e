/*
 * Unit tests that call library code directly, without HTTP: a keyed encrypt and decrypt round
 * trip, the MinValueToNull helper reached through a subclass, EditBox masks, formats and range
 * validation, DatePicker and DualListBox validation, barcode images, and the CPF, CNPJ and
 * modulo-11 helpers. Only DatePicker_DiaQueNaoExisteEDataInvalida changes the thread culture, and
 * it restores it.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Drawing.Imaging;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;
using System.Web.UI;
using System.Web.UI.WebControls;
using lormero.AcessoDados;
using lormero.Negocio;
using lormero.Web;
using lormero.Web.Controls;
using lormero.Web.Controls.UI;
using Xunit;

namespace lormero.Tests
{
    public class RegrasTests
    {
        [Fact]
        public void EncryptDecrypt_VoltaAoTextoOriginalSoComAMesmaChave()
        {
            string cifrado = clsBase.Encrypt("SERVER=127.0.0.1;DATABASE=lormero", "CHAVE_SECRETA", true);
            Assert.NotEqual("SERVER=127.0.0.1;DATABASE=lormero", cifrado);
            // Decrypting with the same key must return the plain text, and the next line expects a
            // different key to throw.
            Assert.Equal("SERVER=127.0.0.1;DATABASE=lormero", clsBase.Decrypt(cifrado, "CHAVE_SECRETA", true));
            Assert.ThrowsAny<Exception>(() => clsBase.Decrypt(cifrado, "OUTRA_CHAVE", true));
        }

        /// <summary>
        /// Subclassing lets the test reach MinValueToNull through clsBase's subclass.
        /// </summary>
        private class Base : clsBase
        {
            public static object[] Nulos(params object[] valores) { return MinValueToNull(valores); }
        }

        [Fact]
        public void MinValueToNull_TrocaMinValueEVazioPorNull()
        {
            object[] r = Base.Nulos(int.MinValue, DateTime.MinValue, decimal.MinValue, string.Empty, 5, "a", DayOfWeek.Monday);
            // Min-value sentinels and the empty string become null, while 5 and "a" pass through.
            // The enum is expected as its underlying number, Monday = 1.
            Assert.Equal(new object[] { null, null, null, null, 5, "a", 1 }, r);
        }

        [Theory]
        [InlineData("11222333000181", "##.###.###/####-##", "11.222.333/0001-81")]
        [InlineData("01310100", "#####-###", "01310-100")]
        [InlineData("123", "#####-###", "00000-123")]
        [InlineData("01310-100", "#####-###", "01310-100")]
        public void EditBox_AplicaMascaras(string valor, string mascara, string esperado)
        {
            // The mask fills from the right and pads with zeros, so "123" becomes "00000-123", and
            // an already masked value stays as it is.
            Assert.Equal(esperado, EditBox.AplicaMascaras(valor, mascara));
        }

        [Fact]
        public void EditBox_Formatar_PorFormato()
        {
            Assert.Equal("11.222.333/0001-81", EditBox.Formatar("11222333000181", EditBox.FormatList.CNPJ));
            // The leading zero of the CNPJ must be kept.
            Assert.Equal("01.222.333/0001-81", EditBox.Formatar("01222333000181", EditBox.FormatList.CNPJ));
            Assert.Equal("01310-100", EditBox.Formatar("01310100", EditBox.FormatList.ZipCode));
            Assert.Equal("123.456.789-09", EditBox.Formatar("12345678909", EditBox.FormatList.CPF));
            // Number uses the "n" format of the current culture, so the expected text is built in
            // the same culture.
            Assert.Equal(1234.5m.ToString("n"), EditBox.Formatar(1234.5m, EditBox.FormatList.Number));
        }

        [Fact]
        public void EditBox_TrocaDeFormatoEFaixaComUmLimiteSo()
        {
            EditBox moeda = new EditBox { Format = EditBox.FormatList.Currency, Decimals = 2 };
            // Switching from Currency to CNPJ must keep the new format.
            moeda.Format = EditBox.FormatList.CNPJ;
            Assert.Equal(EditBox.FormatList.CNPJ, moeda.Format);

            // só o máximo: o mínimo que falta tem de ser um número para o validador de inteiros
            Page pagina = new Page();
            EditBox numero = new EditBox { ID = "txtNumero", Format = EditBox.FormatList.Number, MaxValue = "10", Text = "5" };
            pagina.Controls.Add(numero);
            // FindControl calls EnsureChildControls, which makes the EditBox create its child
            // validator so it can be fetched below.
            numero.FindControl("nenhum");
            RangeValidator faixa = numero.Controls.OfType<RangeValidator>().Single();
            faixa.Validate();
            // 5 is within the limit of 10 and valid; 50 on the next check is above it and must
            // fail.
            Assert.True(faixa.IsValid);
            numero.Text = "50";
            faixa.Validate();
            Assert.False(faixa.IsValid);
        }

        [Fact]
        public void DatePicker_DiaQueNaoExisteEDataInvalida()
        {
            CultureInfo cultura = Thread.CurrentThread.CurrentCulture;
            // pt-BR makes the text parse as day/month. The finally block restores the old culture
            // for other tests.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("pt-BR");
            try
            {
                // February 2024 has 29 days, so 31/02/2024 does not exist.
                DatePicker data = new DatePicker { MinValue = "01/01/2000", Text = "31/02/2024" };
                data.Validate();
                Assert.False(data.IsValid);
                Assert.Equal("Data inválida.", data.ErrorMessage);
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = cultura;
            }
        }

        [Fact]
        public void DualListBox_ObrigatorioComADireitaVazia()
        {
            Page pagina = new Page();
            DualListBox chamados = new DualListBox { ID = "dlbChamados" };
            RequiredFieldValidator obrigatorio = new RequiredFieldValidator { ControlToValidate = "dlbChamados" };
            pagina.Controls.Add(chamados);
            pagina.Controls.Add(obrigatorio);
            // With the right list empty the required check fails, and after one item is added it
            // passes, so validation reads the right list.
            obrigatorio.Validate();
            Assert.False(obrigatorio.IsValid);
            chamados.RightBoxItems.Add(new ListItem("101 - Erro", "101"));
            obrigatorio.Validate();
            Assert.True(obrigatorio.IsValid);
        }

        [Fact]
        public void CodigoDeBarras_SoOsBytesDaImagemEMinusculasComoMaiusculas()
        {
            byte[] code39 = BarCode39.GetImageBytes("ab12", "", ImageFormat.Png, 300, 80);
            // Lowercase input must give the same image bytes as uppercase.
            Assert.Equal(BarCode39.GetImageBytes("AB12", "", ImageFormat.Png, 300, 80), code39);
            foreach (byte[] png in new[] { code39, BarCode2of5.GetImageBytes("1234", "", ImageFormat.Png, 300, 80) })
                Assert.Equal("IEND", Encoding.ASCII.GetString(png, png.Length - 8, 4));
        }

        [Fact]
        public void Funcoes_ValidaCPFeCNPJ()
        {
            // Each pair is one number with correct check digits and one with a wrong last digit.
            Assert.True(Funcoes.ValidaCPF("123.456.789-09"));
            Assert.False(Funcoes.ValidaCPF("123.456.789-00"));
            Assert.True(Funcoes.ValidaCNPJ("11.222.333/0001-81"));
            Assert.False(Funcoes.ValidaCNPJ("11.222.333/0001-80"));
        }

        [Fact]
        public void Funcoes_Modulo11_RestoDezDaUm()
        {
            // Expected check digits for two inputs, one long and one single digit.
            Assert.Equal(9, Funcoes.Modulo11("261533"));
            Assert.Equal(1, Funcoes.Modulo11("6"));
        }
    }
}
