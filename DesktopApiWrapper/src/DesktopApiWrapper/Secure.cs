/*
 * Extension methods that convert between SecureString and string and reject null input with
 * ArgumentNullException. One direction copies through an unmanaged buffer that is zeroed
 * afterwards; the other builds a read-only SecureString from the string's pinned characters.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

namespace DesktopApiWrapper
{
    public static class Secure
    {
        public static string ConvertToUnsecureString(this SecureString securePassword)
        {
            if (securePassword == null)
                throw new ArgumentNullException("securePassword");

            var unmanagedString = IntPtr.Zero;
            try
            {
                unmanagedString = Marshal.SecureStringToGlobalAllocUnicode(securePassword);
                return Marshal.PtrToStringUni(unmanagedString);
            }
            finally
            {
                // Zeroes the unmanaged Unicode copy before freeing it, whether the copy succeeded
                // or threw. The managed string already returned still holds the plaintext.
                Marshal.ZeroFreeGlobalAllocUnicode(unmanagedString);
            }
        }

        public static SecureString ConvertToSecureString(this string password)
        {
            if (password == null)
                throw new ArgumentNullException("password");

            unsafe
            {
                fixed (char* passwordChars = password)
                {
                    var securePassword = new SecureString(passwordChars, password.Length);
                    // After MakeReadOnly, any attempt to change the returned instance throws
                    // InvalidOperationException.
                    securePassword.MakeReadOnly();
                    return securePassword;
                }
            }
        }
    }
}
