/*
 * Extension methods that turn a SecureString into a storable Base64 string with Windows DPAPI and
 * back, plus helpers that convert between SecureString and plain text. EncryptString goes from
 * SecureString to UTF-16 bytes, then to protected bytes, then to Base64, and DecryptString
 * reverses each step.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Cryptography;
using System.Text;

namespace NorlaNor.Windows.App.Helpers
{
    public static class PasswordEncryptor
    {
        /// <summary>
        /// The same extra entropy bytes are passed to both Protect and Unprotect, and data
        /// protected with different bytes will not unprotect.
        /// </summary>
        private static readonly byte[] entropy = Encoding.Unicode.GetBytes("ENTROPY_PLACEHOLDER");

        public static string EncryptString(this SecureString input)
        {
            if (input == null)
            {
                return null;
            }

            // CurrentUser scope ties the result to the Windows account that ran this, so
            // unprotecting it under another account fails.
            byte[] encryptedData = ProtectedData.Protect(
                Encoding.Unicode.GetBytes(input.ToInsecureString()),
                entropy,
                DataProtectionScope.CurrentUser);
            return Convert.ToBase64String(encryptedData);
        }

        public static SecureString DecryptString(this string encryptedData)
        {
            if (encryptedData == null)
            {
                return null;
            }

            try
            {
                byte[] decryptedData = ProtectedData.Unprotect(
                    Convert.FromBase64String(encryptedData),
                    entropy,
                    DataProtectionScope.CurrentUser);
                return Encoding.Unicode.GetString(decryptedData).ToSecureString();
            }
            catch
            {
                // Any failure, such as invalid Base64 or data protected for another user, yields
                // an empty SecureString rather than an exception.
                return new SecureString();
            }
        }

        public static SecureString ToSecureString(this IEnumerable<char> input)
        {
            if (input == null)
            {
                return null;
            }

            var secure = new SecureString();
            foreach (var c in input)
            {
                secure.AppendChar(c);
            }

            // Made read-only so callers cannot append to or change the result.
            secure.MakeReadOnly();

            return secure;
        }

        public static string ToInsecureString(this SecureString input)
        {
            if (input == null)
            {
                return null;
            }

            // The BSTR copy is zeroed and freed in the finally block even when the conversion
            // throws.
            IntPtr ptr = Marshal.SecureStringToBSTR(input);
            try
            {
                return Marshal.PtrToStringBSTR(ptr);
            }
            finally
            {
                Marshal.ZeroFreeBSTR(ptr);
            }
        }
    }
}
