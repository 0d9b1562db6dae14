// Stand-in for the CALRIBEX.ASF framework's per-account profile (values by pointer and key, saved
// queries), kept in App_Data/profiles, and the permission context of a call.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Web;
using CALRIBEX.ASF.Mapping;
using CALRIBEX.ASF.Security;

namespace CALRIBEX.ASF
{
    public partial class Application
    {
        public static bool HasProfile => AuthenticationManager.CurrentAccount != null;

        public static AccountProfile Profile => HasProfile ? AccountProfile.Load(AuthenticationManager.CurrentAccount) : null;
    }

    [DataContract]
    public class Query
    {
        [DataMember] public string Name { get; set; }
        [DataMember] public string QueryString { get; set; }
    }

    [DataContract]
    public class AccountProfileInfo
    {
        [DataMember] public string Name { get; set; }
        [DataMember] public string Email { get; set; }
    }

    public class ProfileValue
    {
        public string Path { get; set; }
        public string Key { get; set; }
        public List<string> Values { get; set; } = new List<string>();
    }

    public class AccountProfile
    {
        public string Account { get; set; }
        public List<ProfileValue> Values { get; set; } = new List<ProfileValue>();
        public List<Query> Queries { get; set; } = new List<Query>();

        private static string FileName(string account) => "profile-" + Uri.EscapeDataString(account.ToLowerInvariant()) + ".xml";

        internal static AccountProfile Load(string account)
        {
            return Application.ReadData<AccountProfile>(FileName(account)) ?? new AccountProfile { Account = account };
        }

        private void Save() => Application.WriteData(FileName(Account), this);

        public void SetValue(ContentPointer pointer, string key, object value)
        {
            var path = pointer.ToString();
            Values.RemoveAll(v => v.Path == path && v.Key == key);
            var values = value is IEnumerable<string> list ? list.ToList() : new List<string> { value?.ToString() };
            Values.Add(new ProfileValue { Path = path, Key = key, Values = values });
            Save();
        }

        /// <summary>The values set for the pointer, or else for the nearest pointer above it.</summary>
        public IEnumerable<string> GetListInHierargy(ContentPointer pointer, string key)
        {
            var segments = new Path(pointer.ToString()).Segments.ToList();
            for (int n = segments.Count; n > 0; n--)
            {
                var path = string.Join(".", segments.Take(n));
                var found = Values.FirstOrDefault(v => string.Equals(v.Path, path, StringComparison.OrdinalIgnoreCase) && v.Key == key);
                if (found != null) return found.Values;
            }
            return null;
        }

        public string GetValueInHierargy(ContentPointer pointer, string key) => GetListInHierargy(pointer, key)?.FirstOrDefault();

        public void AddQuery(string name, string queryString)
        {
            Queries.RemoveAll(q => q.Name == name);
            Queries.Add(new Query { Name = name, QueryString = queryString });
            Save();
        }

        public void DeleteQuery(string name)
        {
            Queries.RemoveAll(q => q.Name == name);
            Save();
        }

        public IEnumerable<Query> GetQueries() => Queries.ToList();
    }
}

namespace CALRIBEX.ASF.Mapping
{
    public static partial class MappingStore
    {
        public static List<AccountProfileInfo> GetProfiles()
        {
            return AuthenticationManager.GetAccounts().Select(a => new AccountProfileInfo { Name = a.Name, Email = a.Email }).ToList();
        }
    }
}

namespace CALRIBEX.ASF.Security
{
    public interface ISecurityProfile
    {
    }

    [DataContract]
    public class EnvironmentPermission : ISecurityProfile
    {
        [DataMember] public string Account { get; set; }
        [DataMember] public AuthorizationLevel Level { get; set; }
    }

    public interface IPermissionContext
    {
        ISecurityProfile AuthorizationContext { get; }
        object Pointer { get; }
    }

    /// <summary>The signed-in account's permissions for the request; null for an anonymous one.</summary>
    public class PermissionContext : IPermissionContext
    {
        public ISecurityProfile AuthorizationContext { get; private set; }
        public object Pointer { get; set; }

        public static IPermissionContext Current
        {
            get
            {
                var account = AuthenticationManager.CurrentAccount;
                if (account == null) return null;
                var items = HttpContext.Current.Items;
                var context = items[typeof(PermissionContext)] as PermissionContext;
                if (context == null)
                {
                    items[typeof(PermissionContext)] = context = new PermissionContext
                    {
                        AuthorizationContext = new EnvironmentPermission { Account = account, Level = (AuthorizationLevel)~0 },
                    };
                }
                return context;
            }
        }
    }

    public static class SecurityContext
    {
        /// <summary>The classes of the model that the caller may open, as navigation entries.</summary>
        public static IEnumerable<NavigationStructureItem> GetNavigationStructure(ContentPointer pointer)
        {
            if (AuthenticationManager.CurrentAccount == null) return Enumerable.Empty<NavigationStructureItem>();
            return MappingStore.GetModel().Select(c => new NavigationStructureItem
            {
                Label = c.Label,
                Path = c.Path.ToString(),
                Artwork = c.Artwork,
                Category = c.CategoryName,
            }).ToList();
        }
    }
}
