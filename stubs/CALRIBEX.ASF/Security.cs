// Stand-in for the CALRIBEX.ASF framework's sign-in service: accounts with hashed passwords kept in
// App_Data/accounts.xml, random bearer tokens with an expiry, and the password rules.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text.RegularExpressions;
using System.Web;
using System.Xml.Serialization;
using CALRIBEX.ASF.Security.OAuth2.Provider.Authorization;

namespace CALRIBEX.ASF.Security
{
    [Flags]
    public enum AuthorizationLevel
    {
        None = 0,
        Local = 1,
        Read = 2,
        Create = 4,
        Write = 8,
        Change = 16,
        Delete = 32,
        Invocate = 64,
        Active = 128,
        Configure = 256,
        Query = 512,
        View = 1024,
        Visible = 2048,
        Insert = Create,
        Edit = Change,
        Modify = Write,
        Mutate = Write | Change,
        Config = Configure,
        RWO = Read | Write | Change,
    }

    public class SecurityException : Exception
    {
        public SecurityException(string message) : base(message) { }
    }

    public class NotAuthorizedException : SecurityException
    {
        public NotAuthorizedException(string message) : base(message) { }
    }

    public class PasswordRequirement
    {
        private readonly Regex _rule;

        public PasswordRequirement(string name, string rule, string description, string errorDescription)
        {
            Name = name;
            _rule = new Regex(rule);
            Description = description;
            ErrorDescription = errorDescription;
        }

        public string Name { get; }
        public string Description { get; }
        public string ErrorDescription { get; }

        public bool IsMetBy(string password)
        {
            return password != null && _rule.IsMatch(password);
        }

        internal static readonly PasswordRequirement[] Defaults =
        {
            new PasswordRequirement("Length", ".{8,}", "At least 8 characters", "The password is shorter than 8 characters"),
            new PasswordRequirement("Uppercase", "[A-Z]", "At least one capital letter", "The password has no capital letter"),
            new PasswordRequirement("Lowercase", "[a-z]", "At least one small letter", "The password has no small letter"),
            new PasswordRequirement("Digit", "[0-9]", "At least one digit", "The password has no digit"),
        };
    }

    public class PasswordIssue
    {
        public string Name { get; set; }
    }

    public class PasswordNotStrongException : Exception
    {
        public PasswordNotStrongException(IEnumerable<PasswordIssue> issues) : base("The password does not meet the requirements.")
        {
            Issues = issues.ToList();
        }

        public IEnumerable<PasswordIssue> Issues { get; }
    }

    public class Token
    {
        public string AccessToken { get; set; }
        public int ExpiresIn { get; set; }
    }

    public class Account
    {
        public string Name { get; set; }
        public string Email { get; set; }
        public string Salt { get; set; }
        public string Hash { get; set; }
        public bool MustChangePassword { get; set; }
    }

    public static class AuthenticationManager
    {
        private const string FileName = "accounts.xml";
        private const int TokenLifetime = 8 * 3600;
        private static readonly object _lock = new object();
        private static readonly Dictionary<string, Tuple<string, DateTime>> _tokens = new Dictionary<string, Tuple<string, DateTime>>();
        private static List<Account> _accounts;

        private static List<Account> Accounts
        {
            get { return _accounts ?? (_accounts = Application.ReadData<List<Account>>(FileName) ?? new List<Account>()); }
        }

        public static IEnumerable<Account> GetAccounts()
        {
            lock (_lock) return Accounts.ToList();
        }

        private static Account Find(string name)
        {
            return Accounts.FirstOrDefault(a => string.Equals(a.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        private static string HashPassword(string password, string salt)
        {
            using (var pbkdf2 = new Rfc2898DeriveBytes(password, System.Text.Encoding.UTF8.GetBytes(salt), 10000))
            {
                return Convert.ToBase64String(pbkdf2.GetBytes(32));
            }
        }

        private static string Random(int bytes)
        {
            var data = new byte[bytes];
            using (var rng = RandomNumberGenerator.Create()) rng.GetBytes(data);
            return BitConverter.ToString(data).Replace("-", "").ToLowerInvariant();
        }

        private static void SetPassword(Account account, string password)
        {
            account.Salt = Random(16);
            account.Hash = HashPassword(password, account.Salt);
        }

        /// <summary>Lists the rules that the password breaks.</summary>
        public static IEnumerable<PasswordIssue> Validate(string password)
        {
            return Application.Configuration.Security.PasswordRequirements
                .Where(r => !r.IsMetBy(password))
                .Select(r => new PasswordIssue { Name = r.Name })
                .ToList();
        }

        /// <summary>Creates the account, or gives an existing one of that name the new password.</summary>
        public static void CreateAccount(string name, string password, string email)
        {
            lock (_lock)
            {
                var account = Find(name);
                if (account == null)
                {
                    account = new Account { Name = name };
                    Accounts.Add(account);
                }
                account.Email = email;
                account.MustChangePassword = false;
                SetPassword(account, password);
                Application.WriteData(FileName, Accounts);
            }
        }

        /// <summary>A token for the account, or null when the name or password is wrong.</summary>
        public static Token Authenticate(string name, string password)
        {
            lock (_lock)
            {
                var account = Find(name);
                if (account == null || password == null || HashPassword(password, account.Salt) != account.Hash)
                {
                    return null;
                }
                var token = Random(32);
                _tokens[token] = Tuple.Create(account.Name, DateTime.UtcNow.AddSeconds(TokenLifetime));
                return new Token { AccessToken = token, ExpiresIn = TokenLifetime };
            }
        }

        /// <summary>The account name behind a token that has not expired, else null.</summary>
        public static string GetAccountName(RawToken token)
        {
            lock (_lock)
            {
                Tuple<string, DateTime> entry;
                if (token?.Value == null || !_tokens.TryGetValue(token.Value, out entry)) return null;
                if (entry.Item2 <= DateTime.UtcNow)
                {
                    _tokens.Remove(token.Value);
                    return null;
                }
                return entry.Item1;
            }
        }

        /// <summary>Whether the account's password must be changed before it is used.</summary>
        public static bool IsExpired(string name)
        {
            lock (_lock) return Find(name)?.MustChangePassword ?? false;
        }

        /// <summary>Gives the account a new password, to be changed at the next sign-in, and mails it.</summary>
        public static void Reset(string name)
        {
            string email, password = Random(9);
            lock (_lock)
            {
                var account = Find(name);
                if (account == null || string.IsNullOrEmpty(account.Email)) throw new SecurityException("Unknown account.");
                SetPassword(account, password);
                account.MustChangePassword = true;
                email = account.Email;
                Application.WriteData(FileName, Accounts);
            }
            CALRIBEX.ASF.Model.Communication.Email.MailService.Send(email, "Your new password", "Your new password is: " + password);
        }

        public static void ChangePasswordByToken(RawToken token, string password)
        {
            var name = GetAccountName(token);
            if (name == null) throw new NotAuthorizedException("The sign-in has expired.");
            var issues = Validate(password);
            if (issues.Any()) throw new PasswordNotStrongException(issues);
            lock (_lock)
            {
                var account = Find(name);
                SetPassword(account, password);
                account.MustChangePassword = false;
                Application.WriteData(FileName, Accounts);
            }
        }

        /// <summary>The account signed in on this request (cookie or header "Authorization: Bearer …").</summary>
        public static string CurrentAccount
        {
            get
            {
                var context = HttpContext.Current;
                if (context == null) return null;
                var value = context.Request.Headers["Authorization"] ?? context.Request.Cookies["Authorization"]?.Value;
                return value == null ? null : GetAccountName(new RawToken(value));
            }
        }
    }
}

namespace CALRIBEX.ASF.Security.OAuth2.Provider.Authorization
{
    /// <summary>A token as sent by the client: "Bearer &lt;token&gt;", the scheme in any case.</summary>
    public class RawToken
    {
        public RawToken(string value)
        {
            value = (value ?? "").Trim();
            Value = value.StartsWith("bearer ", StringComparison.OrdinalIgnoreCase) ? value.Substring(7).Trim() : value;
        }

        public string Value { get; }
    }
}
