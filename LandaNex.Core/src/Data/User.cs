using System;

using TelnoVik.GARLENOR.LandaNex.Core.Tool;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data
{
    [Serializable]
    public class User
    {
        /// <summary>
        /// Chaining to this() sets stringEncryptor before Encrypt is called below. Without it the
        /// call would hit a null field.
        /// </summary>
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

            // A null password leaves Password null, which also makes PasswordMD5 null.
            if(password != null)
                Password = stringEncryptor.Encrypt(password);
        }

        /// <summary>
        /// The parameterless path always uses MD5Encryptor.
        /// </summary>
        private User()
            : this(new MD5Encryptor())
        {
        }

        private User(IStringEncryptor stringEncryptor)
        {
            this.stringEncryptor = stringEncryptor;
        }

        /// <summary>
        /// Compares encrypted forms, so passwordSource goes through the same encryptor used when
        /// the password was stored.
        /// </summary>
        public bool HasPassword(string passwordSource)
        {
            var encryptedPassword = stringEncryptor.Encrypt(passwordSource);
            return Password == encryptedPassword;
        }

        public Guid Id => id;
        [NotNull]
        public string Username { get; private set; }
        [CanBeNull]
        public string Password { get; private set; } // зашифрованный по md5 алгоритму пароль

        [CanBeNull]
        public string NtlmUsername { get; private set; } // имя пользователя аутентифицируемого через NTLM

        [NotNull]
        public string Fullname { get; private set; }

        /// <summary>
        /// Password must hold Base64 text, otherwise FromBase64String throws.
        /// </summary>
        [CanBeNull]
        public byte[] PasswordMD5
        {
            get
            {
                if(Password == null)
                    return null;
                return Convert.FromBase64String(Password);
            }
        }

        private readonly IStringEncryptor stringEncryptor;
        private readonly Guid id;
    }
}
