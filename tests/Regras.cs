using System;
using System.Data;
using System.Data.SqlClient;
using lormero.AcessoDados;
using lormero.Negocio;
using lormero.Web;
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
            Assert.Equal("SERVER=127.0.0.1;DATABASE=lormero", clsBase.Decrypt(cifrado, "CHAVE_SECRETA", true));
            Assert.ThrowsAny<Exception>(() => clsBase.Decrypt(cifrado, "OUTRA_CHAVE", true));
        }

        private class Base : clsBase
        {
            public static object[] Nulos(params object[] valores) { return MinValueToNull(valores); }
        }

        [Fact]
        public void MinValueToNull_TrocaMinValueEVazioPorNull()
        {
            object[] r = Base.Nulos(int.MinValue, DateTime.MinValue, decimal.MinValue, string.Empty, 5, "a", DayOfWeek.Monday);
            Assert.Equal(new object[] { null, null, null, null, 5, "a", 1 }, r);
        }

        [Theory]
        [InlineData("11222333000181", "##.###.###/####-##", "11.222.333/0001-81")]
        [InlineData("01310100", "#####-###", "01310-100")]
        [InlineData("123", "#####-###", "00000-123")]
        [InlineData("01310-100", "#####-###", "01310-100")]
        public void EditBox_AplicaMascaras(string valor, string mascara, string esperado)
        {
            Assert.Equal(esperado, EditBox.AplicaMascaras(valor, mascara));
        }

        [Fact]
        public void EditBox_Formatar_PorFormato()
        {
            Assert.Equal("11.222.333/0001-81", EditBox.Formatar("11222333000181", EditBox.FormatList.CNPJ));
            Assert.Equal("01.222.333/0001-81", EditBox.Formatar("01222333000181", EditBox.FormatList.CNPJ));
            Assert.Equal("01310-100", EditBox.Formatar("01310100", EditBox.FormatList.ZipCode));
            Assert.Equal("123.456.789-09", EditBox.Formatar("12345678909", EditBox.FormatList.CPF));
        }

        [Fact]
        public void Funcoes_ValidaCPFeCNPJ()
        {
            Assert.True(Funcoes.ValidaCPF("123.456.789-09"));
            Assert.False(Funcoes.ValidaCPF("123.456.789-00"));
            Assert.True(Funcoes.ValidaCNPJ("11.222.333/0001-81"));
            Assert.False(Funcoes.ValidaCNPJ("11.222.333/0001-80"));
        }
    }
}
