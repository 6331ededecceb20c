/*
 * Derives an AES key from a pair of salts and encrypts a password into a lowercase hex string.
 * GetNewSalt supplies a random 64-bit salt. The ulong overload formats both salts as hex text and
 * hands them to the string overload, which does the key derivation and encryption. No state is
 * kept between calls, and the initialization vector is the same for every call. So the same
 * password and salts give the same output.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace Scada.WebEngine.CryptShared
{
    /// <summary>
    /// Encrypts passwords with a server and a client salt.
    /// </summary>
    public class PasswordCrypt
    {
        /// <summary>
        /// Number of SHA-1 passes applied to the salt bytes when deriving the key.
        /// </summary>
        private const int KeyHashRounds = 102;
        /// <summary>
        /// Key size in bytes: the 20-byte SHA-1 digest is cut to 16 bytes, which matches the
        /// 128-bit AES key size set below.
        /// </summary>
        private const int KeyLength = 16;

        /// <summary>
        /// Fills 8 bytes from the cryptographic random generator and reads them as one ulong, so
        /// every 64-bit value is possible.
        /// </summary>
        public static ulong GetNewSalt()
        {
            using (var random = new RNGCryptoServiceProvider())
            {
                var buffer = new byte[8];
                random.GetBytes(buffer);
                return BitConverter.ToUInt64(buffer, 0);
            }
        }

        /// <summary>
        /// Formats the salt as 16 lowercase hex digits with leading zeros, e.g. 0x1F gives
        /// "000000000000001f", so both salts always contribute text of the same length.
        /// </summary>
        private static string GetHexString(ulong salt)
        {
            return string.Format("{0:x16}", salt);
        }

        public static string EncryptPasswort(string password, ulong serverSalt, ulong clientSalt)
        {
            string serverSaltText = GetHexString(serverSalt);
            string clientSaltText = GetHexString(clientSalt);
            return EncryptPasswort(password, serverSaltText, clientSaltText);
        }

        /// <summary>
        /// The salts are joined in server-then-client order, so swapping them yields a different
        /// key.
        /// </summary>
        public static string EncryptPasswort(string password, string strServerSalt, string strclientSalt)
        {
            var initVector = new byte[] { 7, 7, 7, 7, 7, 7, 7, 7, 7, 7, 7, 7, 7, 7, 7, 7 };
            // UTF-16 encoding of two 16-character hex salts gives 64 bytes as the starting input
            // for hashing.
            var key = Encoding.Unicode.GetBytes(strServerSalt + strclientSalt);

            // Derive the key by hashing the salts repeatedly
            using (var sha1 = SHA1.Create())
            {
                for (int round = 0; round < KeyHashRounds; round++)
                {
                    key = sha1.ComputeHash(key);
                }
            }

            // Keeps the first 16 of the 20 digest bytes.
            Array.Resize(ref key, KeyLength);

            using var aes = Aes.Create();
            aes.KeySize = 128;
            aes.Key = key;
            aes.IV = initVector;
            aes.Mode = CipherMode.CBC;
            aes.Padding = PaddingMode.PKCS7;

            // The password is encrypted as UTF-16, so "abc" is 6 bytes; PKCS7 pads that to one
            // 16-byte block, giving 32 hex characters, and an empty password also gives one full
            // padding block.
            var plainBytes = Encoding.Unicode.GetBytes(password);
            using var encryptor = aes.CreateEncryptor();
            var cipherBytes = encryptor.TransformFinalBlock(plainBytes, 0, plainBytes.Length);

            // Each cipher byte becomes two lowercase hex digits, so the result is twice the cipher
            // length.
            var result = new StringBuilder(cipherBytes.Length * 2);
            foreach (var cipherByte in cipherBytes)
            {
                result.AppendFormat("{0:x2}", cipherByte);
            }

            return result.ToString();
        }
    }
}
