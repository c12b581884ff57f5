using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Collections;

using Microsoft.Win32;
using System.IO;

namespace SdkHojaElectronica
{
    /// <summary>
    /// COM-visible session; callers reach it only through ISesion, since no class interface is
    /// generated.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [ProgId("Sesion")]
    [Guid("0290C6CD-D6C1-4eb3-86D1-197B731AC6FC")]
    public class Sesion: ISesion
    {
        private String gBdd;
        private String gServidor;
        /// <summary>
        /// Keys are stored upper-cased by put, so lookups through get ignore case.
        /// </summary>
        protected Hashtable objetos = new Hashtable();

        #region Propiedades
        //*********************************************************************
        /// <summary>
        ///  Obtiene el nombre de la base de datos de la sesión
        /// </summary>
        public String bdd
        {
            get { return gBdd; }
            set { gBdd = value; }
        }
        //*********************************************************************
        /// <summary>
        ///  Obtiene el nombre del servidor de la sesión
        /// </summary>
        public String servidor
        {
            get { return gServidor; }
            set { gServidor = value; }
        }
        #endregion

        //*********************************************************************
        /// <summary>
        ///  Inicializa la conexión.
        /// </summary>
        /// <param name="aNombreBD">Nombre de la base de datos.</param>
        public void setEmpresa(String aNombreBD)
        {
            // An empty name leaves the previous database, server and connection string untouched;
            // a null name passes this check.
            if (aNombreBD == "")
                return;
            gBdd = aNombreBD;
            gServidor = "localhost";
            // Always uses Windows integrated authentication against the local server.
            String strSQL = "database= " + aNombreBD + ";server = localhost;Integrated Security= True";
            put("stringConexion", strSQL);
        }
        //*********************************************************************
        /// <summary>
        ///  Inicializa la conexión.
        /// </summary>
        /// <param name="aNombreBD">Nombre de la base de datos.</param>
        /// <param name="aServidor">Nombre del servidor.</param>
        public void setEmpresaServidor(String aNombreBD, String aServidor)
        {
            // Either empty argument returns early with no state changed, so a half-filled session
            // is never stored.
            if (aNombreBD == "")
                return;
            if (aServidor == "")
                return;
            gBdd = aNombreBD;
            gServidor = aServidor;
            String strSQL = "database= " + aNombreBD + ";server = " + aServidor + ";Integrated Security= True";
            put("stringConexion", strSQL);
        }
        //*********************************************************************
        /// <summary>
        ///  Convierte de Decimal a Binario.
        /// </summary>
        /// <param name="iDec">Número.</param>
        private String DecimalToBinn(int iDec)
        {
            // Builds the binary digits most significant first; for 13 the loop yields "1101". Zero
            // or a negative input gives an empty string.
            String binn = "";
            while ((iDec >= 1))
            {
                // Subtracting one on an odd value makes the following halving exact, so the
                // division never depends on truncation.
                if (iDec % 2 == 1 || iDec == 1) { binn = "1" + binn; iDec = iDec - 1; }
                else { binn = "0" + binn; }; iDec = iDec / 2;
            }
            binn = binn.TrimStart(new char[] { '0' });
            return binn;
        }
        //*********************************************************************
        /// <summary>
        ///  Aplica XOR a dos números binarios.
        /// </summary>
        /// <param name="bin1">Número 1.</param>
        /// <param name="bin2">Número 2.</param>
        private String xor_x(String bin1, String bin2)
        {
            String resu = "";
            // Left-pads the shorter string with zeros so the digits line up from the right; "1101"
            // against "1011" gives "0110".
            while (bin1.Length > bin2.Length) { bin2 = "0" + bin2; }
            while (bin2.Length > bin1.Length) { bin1 = "0" + bin1; }
            for (int i = 0; i < bin1.Length; i++)
            {
                if (bin1[i] == bin2[i])
                { resu += "0"; }
                else
                { resu += "1"; };
            };
            return resu;
        }
        //*********************************************************************
        /// <summary>
        ///  Convierte un número a Decimal.
        /// </summary>
        /// <param name="iBin">Número.</param>
        private int BinnToDecimal(String iBin)
        {
            int iNum = 1;
            int iResu = 0;
            // Walks from the rightmost digit with a doubling weight; "0110" gives 6. Any character
            // other than '1' counts as zero.
            for (int i = iBin.Length - 1; i >= 0; i--)
            {
                if (iBin[i].ToString() == "1")
                { iResu = iResu + iNum; }
                iNum = iNum * 2;
            };
            return iResu;
        }
        //*********************************************************************
        /// <summary>
        ///  Desencripta una cadena.
        /// </summary>
        /// <param name="aStr">Cadena a desencriptar.</param>
        public String desencriptar(string aStr)
        {
            int i, iNum1, iValor;
            String str1;
            String str = "";
            String resu = "";
            String clave = "1011";
            // Reads only selected characters: indexes 2, 4, 7, 11, 16 and so on, each gap one
            // wider than the last. Every other character is skipped.
            i = 2;
            iNum1 = 0;
            while (i < aStr.Length)
            {
                // Each selected character code is XORed with the fixed four-bit pattern, which
                // changes only its lowest four bits.
                resu = DecimalToBinn((int)((char)aStr[i]));
                resu = xor_x(resu, clave);
                iValor = BinnToDecimal(resu);
                str1 = ((char)iValor).ToString();
                str = str + str1;
                i = i + iNum1 + 2;
                iNum1 = iNum1 + 1;
            }
            return str;
        }
        //*********************************************************************
        /// <summary>
        ///  Inicializa la conexión.
        /// </summary>
        public void setEmpresaServidorUsuario(String aNombreBD, String aNombreUsuario, String aPassword, String aServidor)
        {
            if (aNombreBD == "")
            { return; }
            if (aServidor == "")
            { return; }
            // Declared outside the try so finally can close the reader even when reading fails
            // partway.
            StreamReader archivo = null;
            RegistryKey reg = null;
            gBdd = aNombreBD;
            gServidor = aServidor;
            String encripPassword = "false";
            String linea;
            try
            {   /* Obtiene la ruta de la configuración. */
                // Falls back to the 32-bit registry view when the native key is missing.
                reg = Registry.LocalMachine.OpenSubKey("Software\\Computación en Acción, SA CV\\CONTPAQ I NÓMINAS", false);
                if (reg == null)
                    reg = Registry.LocalMachine.OpenSubKey("Software\\WOW6432Node\\Computación en Acción, SA CV\\CONTPAQ I NÓMINAS", false);
                // If neither key exists, reg is null and the exception is swallowed below, so the
                // password is used as given.
                archivo = new StreamReader(String.Concat(reg.GetValue("DirectorioDatosSQL"), "\\BriteVexNOMINAS.properties"));
                /* Lee el archivo hasta encontrar la variable encripPassword. */
                linea = "start";
                while (linea != null)
                {
                    linea = archivo.ReadLine();
                    // Reaching end of file makes linea null and throws here; the empty catch
                    // absorbs it and encripPassword keeps "false".
                    if (linea.Length > 0)
                    {
                        /* Si el primer caracter es # la hilera es un comentario. */
                        if (linea[0] != '#')
                        {
                            /* Divide la hilera. */
                            String[] valores = linea.Split('=');
                            /* Verifica si es la variable que busca. */
                            if (valores[0].Trim() == "encripPassword")
                            {
                                // Only the text between the first and second '=' is taken as the
                                // value.
                                encripPassword = valores[1].Trim();
                                break;
                            }
                        }
                    }
                }
            }
            catch
            { }
            finally
            {
                if (archivo != null)
                    archivo.Close();
                if (reg != null)
                    reg.Close();
            }
            // Decrypts only when the properties file says "true", in any letter case.
            if (encripPassword.ToUpper() == "TRUE")
                aPassword = desencriptar(aPassword);
            // Uses SQL Server authentication with the supplied user instead of integrated
            // security.
            String strSQL = "database= " + aNombreBD + ";server = " + aServidor + ";Uid = " + aNombreUsuario + " ;Pwd=" + aPassword + ";";
            put("stringConexion", strSQL);
        }
        //*********************************************************************
        /// <summary>
        ///  Asigna el valor de "aValor" en el objeto "aIdentificador"
        /// </summary>
        /// <param name="aIdentificador">
        ///  Identificador del objeto en el cual se asignará el valor.
        /// </param>
        /// <param name="aValor">
        ///  Valor que se asignará al objeto.
        /// </param>
        public void put(String aIdentificador, Object aValor)
        {
            // Adds a new key or overwrites an existing one, so repeated setEmpresa calls replace
            // the connection string.
            if (objetos.ContainsKey(aIdentificador.ToUpper()) == false)
                objetos.Add(aIdentificador.ToUpper(), aValor);
            else
                objetos[aIdentificador.ToUpper()] = aValor;
        }
        //*********************************************************************
        /// <summary>
        ///  Obtiene el valor del objeto "aIdentificador"
        /// </summary>
        /// <param name="aIdentificador">
        ///  Identificador del objeto deseado.
        /// </param>
        public Object get(string aIdentificador)
        {
            // Hashtable returns null for a missing key instead of throwing; a null identifier
            // throws on ToUpper.
            return objetos[aIdentificador.ToUpper()];
        }
    }
}
