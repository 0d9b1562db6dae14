// Stand-in for the CALRIBEX.ASF framework's store administration, database adapter, mail and
// logging. No database server is used: the stores that the install wizard implements are recorded
// in App_Data/stores.xml, and a server is reachable when the connection string names this machine.
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;

namespace CALRIBEX.ASF.Model
{
    public class StoreRecord
    {
        public string Server { get; set; }
        public string Database { get; set; }
        public string Version { get; set; }
    }

    public static class EntityStoreAdministrator
    {
        internal const string FileName = "stores.xml";

        internal static List<StoreRecord> Stores
        {
            get { return Application.ReadData<List<StoreRecord>>(FileName) ?? new List<StoreRecord>(); }
        }

        internal static StoreRecord Find(string connectionString)
        {
            var builder = new DbConnectionStringBuilder { ConnectionString = connectionString ?? "" };
            object server, database;
            builder.TryGetValue("server", out server);
            builder.TryGetValue("database", out database);
            return Stores.FirstOrDefault(s => string.Equals(s.Server, server as string, StringComparison.OrdinalIgnoreCase)
                && string.Equals(s.Database, database as string, StringComparison.OrdinalIgnoreCase))
                ?? new StoreRecord { Server = server as string, Database = database as string };
        }

        /// <summary>The site has a store that it was configured with.</summary>
        public static bool IsConfigured
        {
            get { return !string.IsNullOrEmpty(Application.Configuration.ConnectionString); }
        }

        /// <summary>Creates (or overwrites) the store named by the connection string and its administrator.</summary>
        public static void Implement(string connectionString, bool createStore, bool overwrite, string userName, string password, string email)
        {
            var record = Find(connectionString);
            var stores = Stores.Where(s => !(s.Server == record.Server && s.Database == record.Database)).ToList();
            record.Version = Application.Version.ToString();
            stores.Add(record);
            Application.WriteData(FileName, stores);
            EntityStore.Clear();
            Security.AuthenticationManager.CreateAccount(userName, password, email);
            Application.Configuration.ConnectionString = connectionString;
            Application.Configuration.Save();
        }

        /// <summary>Brings the configured store to the running version.</summary>
        public static void Update()
        {
            var record = Find(Application.Configuration.ConnectionString);
            var stores = Stores.Where(s => !(s.Server == record.Server && s.Database == record.Database)).ToList();
            record.Version = Application.Version.ToString();
            stores.Add(record);
            Application.WriteData(FileName, stores);
        }
    }
}

namespace CALRIBEX.ASF.Adapter
{
    using CALRIBEX.ASF.Model;

    public class StoreInformation
    {
        public string Server { get; set; }
        public string StoreName { get; set; }
        public Version Version { get; set; }
    }

    public static class AdapterFactory
    {
        public static StoreInformation GetStoreInformation()
        {
            var record = EntityStoreAdministrator.Find(Application.Configuration.ConnectionString);
            return new StoreInformation
            {
                Server = record.Server,
                StoreName = record.Database,
                Version = record.Version == null ? null : new Version(record.Version),
            };
        }
    }

    public static class DBFormatter
    {
        /// <summary>Only a server on this machine can be reached.</summary>
        public static bool ServerExists(string connectionString)
        {
            var server = EntityStoreAdministrator.Find(connectionString).Server;
            if (string.IsNullOrEmpty(server)) return false;
            var host = server.Split('\\', ',')[0].Trim();
            if (host == "." || host.Equals("(local)", StringComparison.OrdinalIgnoreCase)
                || host.Equals("localhost", StringComparison.OrdinalIgnoreCase)
                || host.Equals(Environment.MachineName, StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }
            IPAddress address;
            return IPAddress.TryParse(host, out address) && IPAddress.IsLoopback(address);
        }

        public static bool DatabaseExists(string connectionString)
        {
            return EntityStoreAdministrator.Find(connectionString).Version != null;
        }
    }
}

namespace CALRIBEX.ASF.Model.Communication.Email
{
    /// <summary>Writes each message as a file into App_Data/mail; nothing is sent.</summary>
    public static class MailService
    {
        public static void Send(string to, string subject, string body)
        {
            MailQueue.Queue(Application.Configuration.MailServer.From, to, subject, body, DateTime.UtcNow, null, null);
        }
    }

    public static class MailQueue
    {
        public static void Queue(string from, string to, string subject, string body, DateTime date, byte[] attachment, string fileName)
        {
            var folder = System.IO.Path.Combine(Application.DataPath, "mail");
            Directory.CreateDirectory(folder);
            var text = $"From: {from}\r\nTo: {to}\r\nDate: {date:R}\r\nSubject: {subject}\r\n";
            if (attachment != null) text += $"Attachment: {fileName} ({attachment.Length} bytes)\r\n";
            File.WriteAllText(System.IO.Path.Combine(folder, $"{DateTime.UtcNow:yyyyMMddHHmmssfff}-{Guid.NewGuid():N}.eml"), text + "\r\n" + body);
            if (attachment != null) File.WriteAllBytes(System.IO.Path.Combine(folder, $"{DateTime.UtcNow:yyyyMMddHHmmssfff}-{fileName}"), attachment);
        }
    }
}

namespace CALRIBEX.ASF.Model.Communication
{
    public class MessagingChannel
    {
        private readonly Func<bool> _isConfigured;
        internal MessagingChannel(Func<bool> isConfigured) { _isConfigured = isConfigured; }
        public bool IsConfigured => _isConfigured();
    }

    public static class MessagingProvider
    {
        public static MessagingChannel Email { get; } = new MessagingChannel(() => !string.IsNullOrEmpty(Application.Configuration.MailServer.Server));
    }
}

namespace CALRIBEX.ASF.Diagnostics
{
    public static class LoggingExtension
    {
        public static void TraceError<T>(this T source, Exception error)
        {
            Trace.TraceError("{0}: {1}", source, error);
        }

        public static void TraceCritical<T>(this T source, Exception error)
        {
            Trace.TraceError("critical {0}: {1}", source, error);
        }

        public static void TraceWarning<T>(this T source, string format, params object[] args)
        {
            Trace.TraceWarning(format, args);
        }
    }

    public static class Logging
    {
        public static void TraceError(Type source, Exception error)
        {
            Trace.TraceError("{0}: {1}", source, error);
        }
    }

    public static class ExceptionHandler
    {
        public static void Handle(Type source, Exception error)
        {
            Trace.TraceError("{0}: {1}", source, error);
        }
    }
}
