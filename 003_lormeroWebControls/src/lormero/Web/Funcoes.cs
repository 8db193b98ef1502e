using System;
using System.Text;
using System.Globalization;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Web.UI;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Text.RegularExpressions;

namespace lormero.Web
{
	/// <summary>
	/// Classe de funções úteis para trabalhar com os controles web.
	/// </summary>
	public class Funcoes
	{
		// CONSTANTES PARA VALIDAÇÕES DE EXPRESSÕES REGULARES
		public const string CONST_REGEX_DIGIT = @"^\d*$";
		/// <summary>
		/// A CEP is five digits, optionally followed by three more with or without a hyphen. For
		/// example, "01310-100" and "01310100" both match.
		/// </summary>
		public const string CONST_REGEX_CEP = @"^\d{5}((-)?\d{3})?$";
		public const string CONST_REGEX_HORA = @"^((([0]?[1-9]|1[0-2])(:|\.)[0-5][0-9]((:|\.)[0-5][0-9])?( )?)|(([0]?[0-9]|1[0-9]|2[0-3])(:|\.)[0-5][0-9]((:|\.)[0-5][0-9])?))$";
		/// <summary>
		/// Day and month may have one or two digits, and the year two or four. Only ranges are
		/// checked, so 31/02 matches. Inside brackets "|" is a literal, so "1|01/2020" also
		/// matches.
		/// </summary>
		public const string CONST_REGEX_DATA = @"^([0]?[1-9]|[1|2][0-9]|[3][0|1])[./-]([0]?[1-9]|[1][0-2])[./-]([0-9]{4}|[0-9]{2})$";
		/// <summary>
		/// The optional prefix allows $, R$ or a minus sign in either order. The number part
		/// accepts dot thousand groups ("1.234,56"), plain digits with up to two decimals, or a
		/// bare ",5". The whole pattern matches the empty string as well.
		/// </summary>
		public const string CONST_REGEX_MOEDA = @"^(\$|R\$|\-\$|\-R\$|\$\-|R\$\-|-)?([0-9]{1}[0-9]{0,2}(\.[0-9]{3})*(\,[0-9]{0,10})?|[1-9]{1}[0-9]{0,}(\,[0-9]{0,2})?|0(\,[0-9]{0,2})?|(\,[0-9]{1,2})?)$";
		public const string CONST_REGEX_1A_POSICAO = @"^[^a-zA-Z0-9]";
		/// <summary>
		/// This matches any run of 45 word characters and is unanchored.
		/// </summary>
		public const string CONST_REGEX_QTDE_CARACTERES = @"\w{45}";

		private int v_nr_codigo;

		public Funcoes()
		{
			this.v_nr_codigo = 38992;
		}

		/// <summary>
		/// Verifica se o valor é moeda.
		/// </summary>
		/// <param name="strValor">Valos que será validado.</param>
		/// <param name="nfi">Como o valor do Decimal está formatado.</param>
		/// <returns>É Moeda</returns>
		public static bool IsCurrency(string strValor, System.Globalization.NumberFormatInfo nfi)
		{
			double obj;
			// The result is discarded. Only whether the parse succeeds under the given culture's
			// currency rules matters.
			bool bE = double.TryParse(strValor, System.Globalization.NumberStyles.Currency, nfi, out obj);
			return bE;
		}

		/// <summary>
		/// Verifica se o valor é moeda.
		/// </summary>
		/// <param name="strValor">Valos que será validado.</param>
		/// <returns>É Moeda</returns>
		public static bool IsCurrency(string strValor)
		{
			System.Globalization.NumberFormatInfo nfi = System.Globalization.CultureInfo.CurrentCulture.NumberFormat;
			return IsCurrency(strValor, nfi);
		}

		/// <summary>
		/// Verifica se o valor é decimal.
		/// </summary>
		/// <param name="strValor">Valos que será validado.</param>
		/// <param name="nfi">Como o valor do Decimal está formatado.</param>
		/// <returns>É Decimal</returns>
		public static bool IsDouble(string strValor, System.Globalization.NumberFormatInfo nfi)
		{
			double obj;
			bool bE = double.TryParse(strValor, System.Globalization.NumberStyles.Number, nfi, out obj);
			return bE;
		}

		/// <summary>
		/// Verifica se o valor é decimal.
		/// </summary>
		/// <param name="strValor">Valos que será validado.</param>
		/// <returns>É double</returns>
		public static bool IsDouble(string strValor)
		{
			System.Globalization.NumberFormatInfo nfi = System.Globalization.CultureInfo.CurrentCulture.NumberFormat;
			return IsDouble(strValor, nfi);
		}

		/// <summary>
		/// Verifica se o valor é decimal.
		/// </summary>
		/// <param name="strValor">Valos que será validado.</param>
		/// <param name="nfi">Como o valor do Decimal está formatado.</param>
		/// <returns>É Decimal</returns>
		public static bool IsNumber(string strValor, System.Globalization.NumberFormatInfo nfi)
		{
			return IsDouble(strValor, nfi);
		}

		/// <summary>
		/// Verifica se o valor é decimal.
		/// </summary>
		/// <param name="strValor">Valos que será validado.</param>
		/// <returns>É decimal</returns>
		public static bool IsNumber(string strValor)
		{
			return IsDouble(strValor);
		}

		/// <summary>
		/// Verifica se o valor é inteiro.
		/// </summary>
		/// <param name="strValor">Valos que será validado.</param>
		/// <param name="nfi">Como o valor do Decimal está formatado.</param>
		/// <returns>É Inteiro</returns>
		public static bool IsInt(string strValor, System.Globalization.NumberFormatInfo nfi)
		{
			// Inteiro
			double obj;
			// The value is parsed as double with Integer style, so digits too large for int still
			// count as integers.
			bool bE = double.TryParse(strValor, System.Globalization.NumberStyles.Integer, nfi, out obj);
			return bE;
		}

		/// <summary>
		/// Verifica se o valor é inteiro.
		/// </summary>
		/// <param name="strValor">Valos que será validado.</param>
		/// <returns>É Inteiro</returns>
		public static bool IsInt(string strValor)
		{
			System.Globalization.NumberFormatInfo nfi = System.Globalization.CultureInfo.CurrentCulture.NumberFormat;
			return IsInt(strValor, nfi);
		}

		/// <summary>
		/// Calcula o dígito verificador no padrão 11, retornando módulo 10 = 1.
		/// </summary>
		/// <param name="strNumero">Número que será calculado o dígito 11</param>
		/// <returns>Nr Dígito</returns>
		public static int Modulo11(string strNumero)
		{
			int iMulti = 1;
			int iSoma = 0;
			int iMod = 0;

			// Verificar se é um número pois pode conter letras
			if ( ! Regex.Match(strNumero, CONST_REGEX_DIGIT).Success )
				return -1;
			else
			{
				// Digits are read right to left with weights cycling 2..9. The first digit gets 2
				// because iMulti starts at 1 and is incremented first.
				for ( int i = strNumero.Length; i > 0; i-- )
				{
					if ( iMulti == 9 )
						iMulti = 2;
					else
						iMulti++;

					iSoma += int.Parse(strNumero.Substring(i - 1, 1)) * iMulti;
				}

				// (sum*10)%11 is equivalent to the check digit 11-(sum%11). A result of 10 maps
				// to 1, as the summary says. Example: "261533" sums to 3*2+3*3+5*4+1*5+6*6+2*7 = 90,
				// and 900 % 11 = 9.
				iMod = ( iSoma * 10 ) % 11;

				if ( iMod == 10 || iMod == 11 )
					iMod = 1;

				return iMod;
			}
		}

		/// <summary>
		/// Verifica se o valor é DateTime
		/// </summary>
		/// <param name="strValor">Valos que será validado.</param>
		/// <param name="dfi">Como o valor do Decimal está formatado.</param>
		/// <returns>É Decimal</returns>
		public static bool IsDate(string strValor, System.Globalization.DateTimeFormatInfo dfi)
		{
			bool bE = true;
			try 
			{
				// A parse failure of any kind, including null input, yields false.
				DateTime obj = DateTime.Parse(
					strValor, 
					dfi);
			} 
			catch
			{
				bE = false;
			}
			return bE;
		}

		/// <summary>
		/// Verifica se o valor é DateTime
		/// </summary>
		/// <param name="strValor">Valos que será validado.</param>
		/// <returns>É Decimal</returns>
		public static bool IsDate(string strValor)
		{
			System.Globalization.DateTimeFormatInfo dfi = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat;
			return IsDate(strValor, dfi);
		}

		/// <summary>
		/// Verifica se a string é uma hora.
		/// </summary>
		/// <param name="strValor">Hora</param>
		/// <returns>Se é hora.</returns>
		public static bool IsTime(string strValor)
		{
			// Any string DateTime.Parse accepts counts as a time here, including a date with no
			// time.
			return IsDate(strValor);
		}

		/// <summary>
		/// Replica x vêzes a string.
		/// </summary>
		/// <param name="count">Nr de vezes que irá replicar.</param>
		/// <param name="Caracter">String que será replicada.</param>
		/// <returns>String Replicada.</returns>
		public static string ReplicateString(int count, string Caracter)
		{
			string Str = string.Empty;
			for ( int i = 0; i < count; i++ )
				Str += Caracter;

			return Str;
		}

		/// <summary>
		/// Transforma uma string em um array de Bytes.
		/// </summary>
		/// <param name="strString">Valor que será convertido.</param>
		/// <returns>Array de Bytes.</returns>
		public static byte[] StringToByteArray(string strString)
		{
			char[] chrArray = strString.ToCharArray();

			return CharToByteArray(chrArray);
		}
		
		/// <summary>
		/// Transforma uma string em um array de Int.
		/// </summary>
		/// <param name="strString">Valor que será convertido.</param>
		/// <returns>Array de Bytes.</returns>
		public static int[] StringToIntArray(string strString)
		{
			char[] chrArray = strString.ToCharArray();
			return CharToIntArray(chrArray);
		}


		/// <summary>
		/// Transforma uma string em um array de Short.
		/// </summary>
		/// <param name="strString">Valor que será convertido.</param>
		/// <returns>Array de Bytes.</returns>
		public static short[] StringToShortArray(string strString)
		{
			char[] chrArray = strString.ToCharArray();
			return CharToShortArray(chrArray);
		}

		/// <summary>
		/// Transforma uma matriz de chars em um array de bytes.
		/// </summary>
		/// <param name="chrArray">Valor que será convertido.</param>
		/// <returns>Array de Bytes.</returns>
		public static byte[] CharToByteArray(char[] chrArray)
		{
			byte[] btArray = new byte[chrArray.Length];
			for ( int i = 0; i < chrArray.Length; i++ )
			{
				// Each char is truncated to its low 8 bits, so characters above 255 lose
				// information.
				btArray[i] = (byte)chrArray[i];
			}
			return btArray;
		}

		/// <summary>
		/// Transforma uma matriz de chars em um array de int.
		/// </summary>
		/// <param name="chrArray">Valor que será convertido.</param>
		/// <returns>Array de Bytes.</returns>
		public static int[] CharToIntArray(char[] chrArray)
		{
			int[] iArray = new int[chrArray.Length];

			for ( int i = 0; i < chrArray.Length; i++ )
			{
				// Each char must be a single digit, otherwise int.Parse throws. "123" gives
				// {1,2,3}.
				iArray[i] = int.Parse(chrArray[i].ToString());
			}

			return iArray;
		}

		/// <summary>
		/// Transforma uma matriz de chars em um array de short.
		/// </summary>
		/// <param name="chrArray">Valor que será convertido.</param>
		/// <returns>Array de Bytes.</returns>
		public static short[] CharToShortArray(char[] chrArray)
		{
			short[] sArray = new short[chrArray.Length];

			for ( int i = 0; i < chrArray.Length; i++ )
			{
				sArray[i] = short.Parse(chrArray[i].ToString());
			}

			return sArray;
		}

		/// <summary>
		/// Transforma uma matriz de bytes em um array de chars.
		/// </summary>
		/// <param name="btArray">Valor que será convertido.</param>
		/// <returns>Array de Bytes.</returns>
		public static char[] ByteToCharArray(byte[] btArray)
		{
			char[] chrArray = new char[btArray.Length];

			for ( int i = 0; i < btArray.Length; i++ )
			{
				chrArray[i] = (char)btArray[i];
			}

			return chrArray;
		}

		/// <summary>
		/// Converte o array de btyes em texto.
		/// </summary>
		/// <param name="btArray">Array de bytes que será convertido.</param>
		/// <returns>Texto.</returns>
		public static string ByteArrayToString(byte[] btArray)
		{
			StringBuilder sb = new StringBuilder();

			char[] chrArray = ByteToCharArray(btArray);

			sb.Append(chrArray);

			return sb.ToString();
		}

		/// <summary>
		/// Calcula o Produto entre dois arrays.
		/// </summary>
		/// <param name="aArray1">Array</param>
		/// <param name="aArray2">Array</param>
		/// <returns>Valor do Produto somado entre os dois Arrays.</returns>
		public static int ArrayProduto(int[] aArray1, int[] aArray2)
		{
			int iProduto = 0;
			int minSize = 0;

			// Only the common length is summed. This lets the 12- and 13-weight tables run against
			// the full 14-digit array.
			minSize = aArray1.Length;

			if ( aArray2.Length < minSize )
				minSize = aArray2.Length;

			for ( int i = 0; i < minSize; i++ )
			{
				iProduto += aArray1[i] * aArray2[i];
			}

			return iProduto;
		}

		/// <summary>
		/// Calcula o Produto entre dois arrays.
		/// </summary>
		/// <param name="aArray1">Array</param>
		/// <param name="aArray2">Array</param>
		/// <returns>Valor do Produto somado entre os dois Arrays.</returns>
		public static int ArrayProduto(short[] aArray1, short[] aArray2)
		{
			int iProduto = 0;
			int minSize = 0;

			minSize = aArray1.Length;

			if ( aArray2.Length < minSize )
				minSize = aArray2.Length;

			for ( int i = 0; i < minSize; i++ )
			{
				iProduto += aArray1[i] * aArray2[i];
			}

			return iProduto;
		}

		/// <summary>
		/// Valida o CNPJ.
		/// </summary>
		/// <param name="strCNPJ">CNPJ</param>
		/// <returns>Verdadeiro se o CNPJ for válido.</returns>
		public static bool ValidaCNPJ(string strCNPJ)
		{
			bool bE = true;
			int iI = 0;
			if ( strCNPJ == null )
			{
				bE = false;
				return bE;
			}

			// Formatting characters are stripped, so "11.222.333/0001-81" is checked as
			// "11222333000181".
			strCNPJ = strCNPJ.Replace(".", "");
			strCNPJ = strCNPJ.Replace("-", "");
			strCNPJ = strCNPJ.Replace(",", "");
			strCNPJ = strCNPJ.Replace("/", "");

			// Strings of one repeated digit pass the checksum arithmetic, so they are rejected
			// explicitly.
			if (! Regex.Match(strCNPJ, @"^\d{14}$").Success ||
			strCNPJ == ReplicateString(14,"0") ||
			strCNPJ == ReplicateString(14,"1") ||
			strCNPJ == ReplicateString(14,"2") ||
			strCNPJ == ReplicateString(14,"3") ||
			strCNPJ == ReplicateString(14,"4") ||
			strCNPJ == ReplicateString(14,"5") ||
			strCNPJ == ReplicateString(14,"6") ||
			strCNPJ == ReplicateString(14,"7") ||
			strCNPJ == ReplicateString(14,"8") ||
			strCNPJ == ReplicateString(14,"9") )
			{
				bE = false;
				return bE;
			}
			else
			{
				short[] aArray1; //Array de Pesos 1
				int iNumero;

				short[] aArray2 = StringToShortArray(strCNPJ);
				aArray1 = new short[] { 5, 4, 3, 2, 9, 8, 7, 6, 5, 4, 3, 2 };
				iNumero = ArrayProduto(aArray2, aArray1);
				iI = 11 - (iNumero % 11);
				if ( iI == 10 || iI == 11 )
					iI = 0;
				// The computed first check digit overwrites position 12 so that the second pass
				// weighs it instead of the typed digit.
				aArray2[12] = Convert.ToInt16(iI);
	
				aArray1 = new short[] { 6, 5, 4, 3, 2, 9, 8, 7, 6, 5, 4, 3, 2 };
				iNumero = ArrayProduto(aArray2, aArray1);
				iI = 11 - (iNumero % 11);
				if ( iI == 10 || iI == 11 )
					iI = 0;
				aArray2[13] = Convert.ToInt16(iI);

				// Valid only when the two typed check digits equal the computed ones.
				bE = strCNPJ.EndsWith(aArray2[12].ToString() + aArray2[13].ToString());
				return bE;
			}
		}

		/// <summary>
		/// Valida o CPF.
		/// </summary>
		/// <param name="strCPF">CPF</param>
		/// <returns>Verdadeiro se o CPF for válido.</returns>
		public static bool ValidaCPF(string strCPF)
		{
			bool bE = true;
			int iI = 0;

			if ( strCPF == null )
			{
				bE = false;
				return bE;
			}

			strCPF = strCPF.Replace(".", "");
			strCPF = strCPF.Replace("-", "");
			strCPF = strCPF.Replace(",", "");
			strCPF = strCPF.Replace("/", "");

			// As with the CNPJ check, repeated-digit strings would satisfy the checksum and are
			// rejected up front.
			if (! Regex.Match(strCPF, @"^\d{11}$").Success ||
			strCPF == ReplicateString(11,"0") ||
			strCPF == ReplicateString(11,"1") ||
			strCPF == ReplicateString(11,"2") ||
			strCPF == ReplicateString(11,"3") ||
			strCPF == ReplicateString(11,"4") ||
			strCPF == ReplicateString(11,"5") ||
			strCPF == ReplicateString(11,"6") ||
			strCPF == ReplicateString(11,"7") ||
			strCPF == ReplicateString(11,"8") ||
			strCPF == ReplicateString(11,"9") )
			{
				bE = false;
				return bE;
			}
			else
			{
				short[] aArray1; //Array de Pesos 1
				int iNumero;
			
				short[] aArray2 = StringToShortArray(strCPF);
				aArray1 = new short[] { 10,9,8,7,6,5,4,3,2 };
				iNumero = ArrayProduto(aArray2, aArray1);
				iI = 11 - (iNumero % 11);
				if ( iI == 10 || iI == 11 )
					iI = 0;
				aArray2[9] = Convert.ToInt16(iI);

				// The leading 0 weight drops the first digit. The other weights apply 10..2 to
				// digits 2 through 10, including the freshly computed first check digit.
				aArray1 = new short[] { 0,10,9,8,7,6,5,4,3,2 };
				iNumero = ArrayProduto(aArray2, aArray1);
				iI = 11 - (iNumero % 11);
				if ( iI == 10 || iI == 11 )
					iI = 0;
				aArray2[10] = Convert.ToInt16(iI);

				bE = strCPF.EndsWith(aArray2[9].ToString() + aArray2[10].ToString());

				return bE;
			}
		}

		/// <summary>
		/// Valida o Cep
		/// </summary>
		/// <param name="strCEP">CEP</param>
		/// <returns>Verdadeiro se o Cep for válido.</returns>
		public static bool ValidaCEP(string strCEP)
		{
			// A null argument makes Regex.Match throw rather than return false.
			return Regex.Match(strCEP, CONST_REGEX_CEP).Success;
		}

		/// <summary>
		/// Valida a hora.
		/// </summary>
		/// <param name="strHora">Hora</param>
		/// <returns>Verdadeiro se for válida.</returns>
		public static bool ValidaHora(string strHora)
		{
			return Regex.Match(strHora, CONST_REGEX_HORA).Success;

		}

		/// <summary>
		/// Valida a data.
		/// </summary>
		/// <param name="strData">Data</param>
		/// <returns>Verdadeiro se for válida.</returns>
		public static bool ValidaData(string strData)
		{
			return Regex.Match(strData, CONST_REGEX_DATA).Success;

		}

		/// <summary>
		/// Valida o valor monetário.
		/// </summary>
		/// <param name="strValorMoeda">Valor.</param>
		/// <returns>Verdadeiro se for válido.</returns>
		public static bool ValidaMoeda(string strValorMoeda)
		{
			return Regex.Match(strValorMoeda, CONST_REGEX_MOEDA).Success;
		}

		/// <summary>
		/// Valida o texto, respeitando a Regra do
		/// software.
		/// </summary>
		/// <param name="strTexto">Texto que será validado.</param>
		/// <returns>Mensagem de erro.</returns>
		public static string ValidaTexto(string strTexto)
		{
			string strRetorno = string.Empty;
			// Leading spaces are trimmed before the first-character check, so " abc" is accepted.
			// An empty or blank text returns no message.
			strTexto = strTexto.Trim();

			if ( strTexto.Length == 0 )
				return strRetorno;
			
			if ( Regex.Match(strTexto, CONST_REGEX_1A_POSICAO).Success )
			{
				strRetorno = "A 1ª posição do texto deve conter caracteres de A a Z ou de 0 a 9.";
				return strRetorno;
			}

			if ( strTexto.IndexOf("'") >= 0 )
			{
				strRetorno = "Texto não pode contém apóstrofo.";
				return strRetorno;
			}

			return strRetorno;
		}
	}

}
