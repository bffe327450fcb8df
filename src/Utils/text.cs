using System;
using System.Security.Cryptography;
using System.Text;

namespace Utils
{
    /// <summary>
    /// Text helpers.
    /// </summary>
    public static class text
    {
        /// <summary>A user's password as stored in table users: its SHA-256 hash in Base64.</summary>
        public static string EncodeUserPasswordBase64(string password)
        {
            // Hashes the UTF-8 bytes; the result is always 44 characters (32 bytes in Base64).
            using (var sha = SHA256.Create())
                return Convert.ToBase64String(sha.ComputeHash(Encoding.UTF8.GetBytes(password)));
        }
    }
}
