/*
 * Shared base for the business classes. It supplies three connection strings, each decrypted on
 * every read from an encrypted value taken from the session when present and otherwise from the
 * application settings. It also holds a user code, the MinValueToNull helpers that turn sentinel
 * values into database nulls before stored-procedure calls, and an Encrypt/Decrypt pair built on
 * TripleDES. Subclasses pass their argument arrays through MinValueToNull and hand the connection
 * strings to SqlHelper. Encrypt produces the Base64 text that the getters later give to Decrypt
 * with the same key and hashing flag.
 */
using System;
using System.Data.SqlClient;
using System.Text;
using System.Security.Cryptography;

namespace lormero.Negocio
{
    public abstract class clsBase
    {
        /// <summary>
        /// int.MinValue marks the user code as not set, and MinValueToNull sends that value to the
        /// database as NULL.
        /// </summary>
        private int v_cd_usuario = int.MinValue;

        /// <summary>
        /// pega a connectionstring da configuração
        /// </summary>
        protected string v_connectionstring
        {
            get
            {
                // The Page instance is used only to reach the Session collection.
                System.Web.UI.Page p = new System.Web.UI.Page();
                // A session entry takes precedence over the application setting, and both hold
                // ciphertext, so each read runs Decrypt with hashing on. If neither exists,
                // Decrypt receives null and Convert.FromBase64String throws.
                if (p.Session["v_connectionstring"] != null)
                    return Decrypt(p.Session["v_connectionstring"].ToString(), "CHAVE_SECRETA", true);
                else
                    return Decrypt(System.Configuration.ConfigurationSettings.AppSettings["lormero.ConexaoBaseDeDados"], "CHAVE_SECRETA", true);
            }
        }

        /// <summary>
        /// Same lookup as v_connectionstring, using the _fatura session key and the
        /// ConexaoBaseDeDadosFatura setting.
        /// </summary>
        protected string v_connectionstring_fatura
        {
            get
            {
                System.Web.UI.Page p = new System.Web.UI.Page();
                if (p.Session["v_connectionstring_fatura"] != null)
                    return Decrypt(p.Session["v_connectionstring_fatura"].ToString(), "CHAVE_SECRETA", true);
                else
                    return Decrypt(System.Configuration.ConfigurationSettings.AppSettings["lormero.ConexaoBaseDeDadosFatura"], "CHAVE_SECRETA", true);
            }
        }

        /// <summary>
        /// Same lookup again, with the _interno session key and the ConexaoBaseDeDadosInterno
        /// setting.
        /// </summary>
        protected string v_connectionstring_interno
        {
            get
            {
                System.Web.UI.Page p = new System.Web.UI.Page();
                if (p.Session["v_connectionstring_interno"] != null)
                    return Decrypt(p.Session["v_connectionstring_interno"].ToString(), "CHAVE_SECRETA", true);
                else
                    return Decrypt(System.Configuration.ConfigurationSettings.AppSettings["lormero.ConexaoBaseDeDadosInterno"], "CHAVE_SECRETA", true);
            }
        }

        public int CodigoUsuario
        {
            get { return this.v_cd_usuario; }
            set { this.v_cd_usuario = value; }
        }

        /// <summary>
        /// Para utilização dos métodos das camadas de negócio, os valores MinValue e String.Empty são
        /// convertidos para null para que sejam inseridos no banco como null
        /// </summary>
        protected static object[] MinValueToNull(SqlParameter[] valores)
        {
            // Rewrites each parameter's Value in place and returns the same array, typed as
            // object[] through array covariance. A null array passes through as null.
            if (valores == null)
                return null;

            for (int i = 0; i < valores.Length; i++)
                valores[i].Value = MinValueToNull(valores[i].Value);

            return valores;
        }

        /// <summary>
        /// Para utilização dos métodos das camadas de negócio, os valores MinValue e String.Empty são
        /// convertidos para null para que sejam inseridos no banco como null
        /// </summary>
        protected static object[] MinValueToNull(params object[] valores)
        {
            if (valores == null)
                return null;

            // The caller's array is changed in place, which is why callers build a fresh new
            // object[] for every call.
            for (int i = 0; i < valores.Length; i++)
                valores[i] = MinValueToNull(valores[i]);

            return valores;
        }

        /// <summary>
        /// Para utilização dos métodos das camadas de negócio, os valores MinValue e String.Empty são
        /// convertidos para null para que sejam inseridos no banco como null
        /// </summary>
        protected static object MinValueToNull(object valor)
        {
            if (valor == null)
                return null;

            // Each sentinel is matched on its exact runtime type. A boxed byte 0 (Byte.MinValue)
            // becomes null. A long or float at its minimum is left unchanged because no check
            // covers those types.
            if (valor is byte && (byte)valor == Byte.MinValue)
                valor = null;

            if (valor is int && (int)valor == Int32.MinValue)
                valor = null;            

            if (valor is decimal && (decimal)valor == Decimal.MinValue)
                valor = null;

            if (valor is DateTime && (DateTime)valor == DateTime.MinValue)
                valor = null;

            // An empty string also becomes null, so a blank text field is stored as NULL rather
            // than as ''. The subclasses' Carregar methods map NULL back to string.Empty and
            // int.MinValue, so loaded values are saved as NULL again.
            if (valor is string && (string)valor == String.Empty)
                valor = null;

            if (valor is short && (short)valor == Int16.MinValue)
                valor = null;

            if (valor is double && (double)valor == double.MinValue)
                valor = null;


            // Runs last and only on non-null values. A boxed enum is sent as its Int32 value, so
            // an enum member whose value is 3 reaches the procedure as 3. Enums are never compared
            // with a sentinel.
            if (valor != null && valor.GetType().BaseType.ToString() == "System.Enum")
                valor = Convert.ToInt32(valor);
                

            return valor;
        }

        /// <summary>
        /// Encrypt
        /// </summary>
        public static string Encrypt(string toEncrypt, string key, bool useHashing)
        {
            byte[] keyArray;
            byte[] encryptArray = UTF8Encoding.UTF8.GetBytes(toEncrypt);

            // With hashing, the MD5 of the UTF-8 key gives 16 bytes, a valid TripleDES key length.
            // Without hashing, the raw UTF-8 key must itself be 16 or 24 bytes long, or assigning
            // tdes.Key throws.
            if (useHashing)
            {
                MD5CryptoServiceProvider hashmd5 = new MD5CryptoServiceProvider();
                keyArray = hashmd5.ComputeHash(UTF8Encoding.UTF8.GetBytes(key));
            }
            else
                keyArray = UTF8Encoding.UTF8.GetBytes(key);

            TripleDESCryptoServiceProvider tdes = new TripleDESCryptoServiceProvider();
            tdes.Key = keyArray;
            // ECB takes no IV, so Decrypt needs only the key and the hashing flag to reverse the
            // output. PKCS7 pads to the 8-byte block size, so a 10-byte input becomes 16 bytes of
            // ciphertext.
            tdes.Mode = CipherMode.ECB;
            tdes.Padding = PaddingMode.PKCS7;

            ICryptoTransform cTransform = tdes.CreateEncryptor();
            byte[] resultArray = cTransform.TransformFinalBlock(encryptArray, 0, encryptArray.Length);
            // Base64 lets the ciphertext be kept as text in config, session and XML attributes.
            return Convert.ToBase64String(resultArray, 0, resultArray.Length);
        }

        /// <summary>
        /// Decrypt
        /// </summary>
        public static string Decrypt(string toDecrypt, string key, bool useHashing)
        {
            byte[] keyArray;
            // Input must be the Base64 produced by Encrypt, because invalid Base64 throws
            // FormatException. The key, mode and padding below must match Encrypt for the round
            // trip to work.
            byte[] decryptArray = Convert.FromBase64String(toDecrypt);

            if (useHashing)
            {
                MD5CryptoServiceProvider hashmd5 = new MD5CryptoServiceProvider();
                keyArray = hashmd5.ComputeHash(UTF8Encoding.UTF8.GetBytes(key));
            }
            else
                keyArray = UTF8Encoding.UTF8.GetBytes(key);

            TripleDESCryptoServiceProvider tdes = new TripleDESCryptoServiceProvider();
            tdes.Key = keyArray;
            tdes.Mode = CipherMode.ECB;
            tdes.Padding = PaddingMode.PKCS7;

            ICryptoTransform cTransform = tdes.CreateDecryptor();
            byte[] resultArray = cTransform.TransformFinalBlock(decryptArray, 0, decryptArray.Length);
            // Decoded as UTF-8, the inverse of the encoding Encrypt applied.
            return UTF8Encoding.UTF8.GetString(resultArray);
        }       
    }
}
