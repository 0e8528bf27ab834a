/*
 * Applies a repeating-key XOR to strings and byte arrays, and keeps the default and branded
 * application names used in text replacement. The key is one static array shared by all instances
 * and the static methods. The parameterless constructor fills it with 1024 random bytes, the other
 * constructor replaces it with the caller's bytes, and Encode or Decode read it from a file in the
 * given folder only while it is still null. Strings are XORed character by character and then
 * Base64-encoded over their UTF-16 bytes; decoding undoes these steps in reverse order.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using static time.track.utils.Shared;

namespace time.track.logic
{
    public class EncryptDecryptFiles
    {
        /// <summary>
        /// Static, so building any instance replaces the key for every caller, including the static
        /// Encode and Decode.
        /// </summary>
        private static byte[] _Keys;
        public static byte[] Keys
        {
            get { return _Keys; }
            set { _Keys = value; }
        }


        public EncryptDecryptFiles()
        {
            //Chave Encriptação
            _Keys = new byte[1024];
            using (var randomKeys = new RNGCryptoServiceProvider())
            {
                randomKeys.GetBytes(_Keys);
            }
        }

        public EncryptDecryptFiles(byte[] pKeys)
        {
            _Keys = pKeys;
        }

        public static string Encode(string pText, string path)
        {
            // Adds a trailing backslash so the file name can be appended directly: "C:\app"
            // becomes "C:\app\".
            if (!path.EndsWith("\\"))
            {
                path += "\\";
            }
            // The key file is read only the first time; later calls keep that key even when they
            // pass another folder. If the file does not exist the key stays null, and encoding
            // non-empty text then throws inside Convert, which returns "".
            if (_Keys == null)
            {
                if (File.Exists(path + "BrandingItens.dll"))
                    _Keys = File.ReadAllBytes(path + "BrandingItens.dll");
            }
            return Convert(pText, Sentido.OriginalFinal);

        }

        public static string Decode(string pText, string path)
        {
            if (!path.EndsWith("\\"))
            {
                path += "\\";
            }

            if (_Keys == null)
            {
                if (File.Exists(path + "BrandingItens.dll"))
                    _Keys = File.ReadAllBytes(path + "BrandingItens.dll");
            }
            return Convert(pText, Sentido.FinalOriginal);

        }

        /// <summary>
        /// Encode and decode share ConvertObj because XOR with the same key, applied twice, gives
        /// back the original bytes.
        /// </summary>
        public byte[] EncodeObj(byte[] pObj)
        {
            return ConvertObj(pObj);
        }

        public byte[] DecodeObj(byte[] pObj)
        {
            return ConvertObj(pObj);
        }

        /// <summary>
        /// Decoding first turns Base64 back into text; each character is then XORed with the next
        /// key byte, wrapping to the first byte after the last. Encoding Base64-encodes the XOR
        /// result. With key {0x01, 0x02}, "AB" becomes 0x41^0x01 = '@' and 0x42^0x02 = '@', so the
        /// text "@@" is what gets Base64-encoded. Any exception, such as invalid Base64 or a null
        /// key, returns "".
        /// </summary>
        private static string Convert(string pText, Sentido pSentido)
        {
            string strTemp;
            try
            {
                if (pSentido == Sentido.FinalOriginal)
                {
                    pText = DecodeFrom64(pText);
                }

                int i = 0;
                int ixKeys = 0;
                Char[] chrPassTemp = pText.ToCharArray();
                Char[] chrPassTemp2 = new Char[chrPassTemp.Length];

                for (i = 0; i < chrPassTemp.Length; i++)
                {
                    // Only the low eight bits of each character change; the high byte of the
                    // UTF-16 code unit passes through unchanged.
                    chrPassTemp2[i] = (Char)(_Keys[ixKeys] ^ chrPassTemp[i]);
                    // With a 1024-byte key, character 1024 is XORed with key byte 0 again.
                    if (ixKeys < _Keys.Length - 1) { ixKeys++; }
                    else { ixKeys = 0; }
                }
                strTemp = new string(chrPassTemp2);

                if (pSentido == Sentido.OriginalFinal)
                {
                    strTemp = EncodeTo64(strTemp);
                }
            }
            catch (Exception)
            {
                strTemp = "";

            }
            return strTemp;
        }

        /// <summary>
        /// Byte version of the same XOR loop; a null key or null input makes the loop throw, and
        /// null is returned instead.
        /// </summary>
        public byte[] ConvertObj(byte[] pObject)
        {
            try
            {
                int i = 0;
                int ixKeys = 0;

                byte[] pObjNew = new byte[pObject.Length];

                for (i = 0; i < pObject.Length; i++)
                {
                    pObjNew[i] = (byte)(_Keys[ixKeys] ^ pObject[i]);
                    if (ixKeys < _Keys.Length - 1) { ixKeys++; }
                    else { ixKeys = 0; }
                }
                return pObjNew;
            }
            catch (Exception)
            {
                return null;
            }
        }

        public static string EncodeTo64(string toEncode)
        {
            // ASCIIEncoding.Unicode refers to the UTF-16 little-endian encoding, so each character
            // becomes two bytes and characters above 127 are kept.
            byte[] toEncodeAsBytes = ASCIIEncoding.Unicode.GetBytes(toEncode);
            string returnValue = System.Convert.ToBase64String(toEncodeAsBytes);
            return returnValue;
        }

        public static string DecodeFrom64(string encodedData)
        {
            // FromBase64String throws FormatException on invalid input; Convert catches this and
            // returns "".
            byte[] encodedDataAsBytes = System.Convert.FromBase64String(encodedData);
            string returnValue = ASCIIEncoding.Unicode.GetString(encodedDataAsBytes);
            return returnValue;
        }
    }

    /// <summary>
    /// Static name fields shared by the whole process; GetApplicationName changes the branded name,
    /// and the other methods read it.
    /// </summary>
    public class Globals
    {
        #region Variables

        readonly static string _AppName = "time.track";
        /// <summary>
        /// Equals the default name until GetApplicationName is called with brandConfig set to true.
        /// </summary>
        static string _AppNameBranding = "time.track";
        #endregion

        #region Properties
        #endregion

        #region Methods

        /// <summary>
        /// When brandConfig is true, stores brandAppName for later use by ReplaceStrings and
        /// GetItensToTranslateOnResources, and returns it. Otherwise returns the default name and
        /// leaves any earlier branding in place.
        /// </summary>
        public static string GetApplicationName(bool brandConfig, string brandAppName)
        {
            string output = _AppName;
            try
            {
                if (brandConfig)
                {
                    _AppNameBranding = brandAppName;
                    output = _AppNameBranding;
                }
            }
            catch (Exception)
            {
                //não obriga a nada apenas para manter normalidade.
            }
            return output;
        }

        public static string ReplaceStrings(string pString)
        {

            string output = pString;
            try
            {

                // If the branded name were null, reading Length would throw, and the catch would
                // return the input unchanged.
                if (_AppNameBranding.Length > 0)
                {
                    output = pString.Replace(_AppName, _AppNameBranding);
                    output = pString.Replace(_AppName.ToLower(), _AppNameBranding);
                }

            }
            catch (Exception)
            {
                //não obriga a nada apenas para manter normalidade.
            }
            return output;

        }
        /// <summary>
        /// Metodo para tratar as recolhas dos items de traducao com nome do produto qye serao trocados 
        /// </summary>
        /// <returns></returns>
        public static System.Collections.Generic.Dictionary<string, string> GetItensToTranslateOnResources()
        {
            // The default name is already lower case, so the second Add uses a duplicate key and
            // throws ArgumentException. The empty catch then returns the dictionary with its
            // single entry.
            System.Collections.Generic.Dictionary<string, string> output = new System.Collections.Generic.Dictionary<string, string>();
            try
            {

                output.Add(_AppName, _AppNameBranding);
                output.Add(_AppName.ToLower(), _AppNameBranding);

            }
            catch (Exception)
            {

            }
            return output;
        }

        /// <summary>
        /// EncryptDecryptFiles.Decode already turns conversion errors into "". This catch only sees
        /// errors raised before conversion, such as a null path, and in that case logs the error
        /// and returns the input unchanged.
        /// </summary>
        public static string Decode(string pString, string path)
        {

            var output = pString;
            try
            {
                output = EncryptDecryptFiles.Decode(pString, path);
            }
            catch (Exception ex)
            {
                Log.Error("error decode string", ex);
            }
            return output;
        }

        /// <summary>
        /// Same wrapping as Decode, but errors are not logged and the input is returned unchanged.
        /// </summary>
        public static string Encode(string pString, string path)
        {
            string output = pString;
            try
            {
                output = EncryptDecryptFiles.Encode(pString, path);
            }
            catch (Exception)
            {

            }
            return output;
        }

        #endregion
    }
}
