/*
 * Produces lowercase hexadecimal digests of UTF-8 text: MD5 of a string, and HMAC-MD5 of a string
 * under a UTF-8 key. Each result is 16 bytes written as 32 characters. Api uses MD5 for the
 * password and HmacMD5 for the request signature.
 */
using System.Security.Cryptography;
using System.Text;

namespace VpnClient.Com
{
    public class Crypt
    {
        public static string HmacMD5(string source, string key)
        {
            var hmac = new HMACMD5(Encoding.UTF8.GetBytes(key));
            var bytes = hmac.ComputeHash(Encoding.UTF8.GetBytes(source));

            var stringBuilder = new StringBuilder();
            for (int i = 0; i < bytes.Length; i++)
            {
                stringBuilder.Append(bytes[i].ToString("x2"));
            }

            // Clear releases the key material held by the HMAC instance.
            hmac.Clear();

            return stringBuilder.ToString();
        }

        public static string MD5(string source)
        {
            var bytes = Encoding.UTF8.GetBytes(source);

            bytes = new MD5CryptoServiceProvider().ComputeHash(bytes);

            var stringBuilder = new StringBuilder();
            for (int i = 0; i < bytes.Length; i++)
            {
                stringBuilder.Append(bytes[i].ToString("x2"));
            }

            return stringBuilder.ToString();
        }
    }
}
