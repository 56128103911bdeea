namespace App.Midi
{
    using System;
    using System.IO;
    using System.Security.Cryptography;
    using System.Text;

    internal static class AesDecryptor
    {
        internal static string Decrypt(string cipherText)
        {
            byte[] bytes = Convert.FromBase64String(cipherText);
            string result = string.Empty;
            UTF8Encoding utf8Encoding = new UTF8Encoding();
            // The key and IV must each be 32 bytes, matching the 256-bit key and block sizes set
            // below.
            byte[] key = utf8Encoding.GetBytes("KEY_PLACEHOLDER_0000000000000000");
            byte[] rgbIV = utf8Encoding.GetBytes("IV_PLACEHOLDER_00000000000000000");

            using (RijndaelManaged rijndaelManaged = new RijndaelManaged())
            {
                try
                {
                    rijndaelManaged.Padding = PaddingMode.PKCS7;
                    rijndaelManaged.Mode = CipherMode.CBC;
                    // The sizes are set before Key and IV. Changing KeySize or BlockSize resets
                    // the key or IV, so a later assignment would be lost.
                    rijndaelManaged.KeySize = 256;
                    // A 256-bit block is Rijndael-only, so AES implementations cannot read this
                    // data.
                    rijndaelManaged.BlockSize = 256;
                    rijndaelManaged.Key = key;
                    rijndaelManaged.IV = rgbIV;

                    using (CryptoStream cryptoStream = new CryptoStream(new MemoryStream(bytes), rijndaelManaged.CreateDecryptor(key, rgbIV), CryptoStreamMode.Read))
                    {
                        using (StreamReader streamReader = new StreamReader(cryptoStream))
                        {
                            result = streamReader.ReadToEnd();
                        }
                    }
                }
                finally
                {
                    // Clear also releases the cryptographic resources when decryption throws on
                    // bad padding or bad input.
                    rijndaelManaged.Clear();
                }
            }
            return result;
        }
    }
}
