/*
 * Represents a user account whose optional password is stored as a salted PBKDF2 hash. A candidate
 * password is checked by hashing it again with the stored salt. The stored string is base64 of a
 * 16-byte salt followed by a 32-byte derived key.
 */
using System;
using System.Linq;
using System.Security.Cryptography;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data
{
    [Serializable]
    public class User
    {
        public User(Guid id, [NotNull] string username, string password, string ntlmUsername, [NotNull] string fullname)
            : this()
        {
            if(username == null)
                throw new ArgumentNullException(nameof(username));
            if(fullname == null)
                throw new ArgumentNullException(nameof(fullname));
            this.id = id;
            Username = username;
            NtlmUsername = ntlmUsername;
            Fullname = fullname;

            // A null password leaves Password null, and HasPassword then returns false for any
            // input. The salt is the 16 bytes of a new Guid, which matches SaltSize.
            if(password != null)
                Password = Hash(password, Guid.NewGuid().ToByteArray());
        }

        private User()
        {
        }

        public bool HasPassword(string passwordSource)
        {
            // Uses the first 16 decoded bytes as the salt, hashes the candidate with that salt,
            // and compares the two base64 strings.
            return Password != null && Password == Hash(passwordSource, PasswordHash.Take(SaltSize).ToArray());
        }

        public Guid Id => id;
        [NotNull]
        public string Username { get; private set; }
        [CanBeNull]
        public string Password { get; private set; } // соль и PBKDF2-хэш пароля в base64

        [CanBeNull]
        public string NtlmUsername { get; private set; } // имя пользователя аутентифицируемого через NTLM

        [NotNull]
        public string Fullname { get; private set; }

        [CanBeNull]
        public byte[] PasswordHash
        {
            get
            {
                if(Password == null)
                    return null;
                // Decodes all 48 bytes, salt first and then key.
                return Convert.FromBase64String(Password);
            }
        }

        private static string Hash(string password, byte[] salt)
        {
            // Changing Iterations or SaltSize stops every existing stored hash from matching.
            using(var pbkdf2 = new Rfc2898DeriveBytes(password, salt, Iterations, HashAlgorithmName.SHA256))
                return Convert.ToBase64String(salt.Concat(pbkdf2.GetBytes(32)).ToArray());
        }

        private const int SaltSize = 16;
        private const int Iterations = 100000;
        private readonly Guid id;
    }
}
