// Stand-in for Firebase (Firebase, Firebase.Database): the remote database is a JSON file named by FIREBASE_DATABASE, read on each request; no network.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Threading.Tasks;

namespace Firebase
{
    public enum DependencyStatus
    {
        Available, UnavailableDisabled, UnavailableInvalid, UnavilableMissing, UnavailablePermission,
        UnavailableUpdaterequired, UnavailableUpdating, UnavailableOther
    }

    public class AppOptions
    {
        public string DatabaseUrl { get; set; }
    }

    public class FirebaseApp
    {
        public static FirebaseApp DefaultInstance { get; } = new FirebaseApp();

        public AppOptions Options { get; } = new AppOptions();

        /// <summary>Available when FIREBASE_DATABASE names a readable JSON file, else UnavailableOther. Completes at once.</summary>
        public static Task<DependencyStatus> CheckAndFixDependenciesAsync()
        {
            try
            {
                Database.DatabaseFile.Read();
                return Task.FromResult(DependencyStatus.Available);
            }
            catch (Exception)
            {
                return Task.FromResult(DependencyStatus.UnavailableOther);
            }
        }
    }
}

namespace Firebase.Unity.Editor
{
    public static class FirebaseEditorExtensions
    {
        public static void SetEditorDatabaseUrl(this FirebaseApp app, string databaseUrl)
        {
            app.Options.DatabaseUrl = databaseUrl;
        }
    }
}

namespace Firebase.Database
{
    /// <summary>Reads the database tree from the file named by FIREBASE_DATABASE.</summary>
    internal static class DatabaseFile
    {
        /// <summary>The whole tree as plain objects; throws when the variable is unset or the file is unreadable or not JSON.</summary>
        internal static object Read()
        {
            using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(Environment.GetEnvironmentVariable("FIREBASE_DATABASE") ?? "")))
                return ToValue(doc.RootElement);
        }

        static object ToValue(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    Dictionary<string, object> map = new Dictionary<string, object>();
                    foreach (JsonProperty p in e.EnumerateObject()) map[p.Name] = ToValue(p.Value);
                    return map;
                case JsonValueKind.Array:
                    List<object> list = new List<object>();
                    foreach (JsonElement item in e.EnumerateArray()) list.Add(ToValue(item));
                    return list;
                case JsonValueKind.String: return e.GetString();
                case JsonValueKind.Number: return e.TryGetInt64(out long l) ? l : (object)e.GetDouble();
                case JsonValueKind.True: return true;
                case JsonValueKind.False: return false;
                default: return null;
            }
        }

        /// <summary>The node at the path (segments split on '/'), or null when missing.</summary>
        internal static object At(string path)
        {
            object node = Read();
            foreach (string segment in path.Split('/', StringSplitOptions.RemoveEmptyEntries))
                node = node is Dictionary<string, object> map && map.TryGetValue(segment, out object child) ? child : null;
            return node;
        }
    }

    public class FirebaseDatabase
    {
        public static FirebaseDatabase DefaultInstance { get; } = new FirebaseDatabase();

        public DatabaseReference GetReference(string path) { return new DatabaseReference(path); }
    }

    public class DatabaseReference
    {
        readonly string path;

        internal DatabaseReference(string path) { this.path = path; }

        public DatabaseReference Child(string pathString) { return new DatabaseReference(path + "/" + pathString); }

        /// <summary>Reads the file now and gives the node at this path (Value null when missing); an unreadable file faults the task.</summary>
        public Task<DataSnapshot> GetValueAsync()
        {
            try
            {
                return Task.FromResult(new DataSnapshot { Value = DatabaseFile.At(path) });
            }
            catch (Exception e)
            {
                return Task.FromException<DataSnapshot>(e);
            }
        }

        /// <summary>Subscribing calls the new handler once at once with the current value (or a DatabaseError when the file can't be read); the file is not watched afterwards.</summary>
        public event EventHandler<ValueChangedEventArgs> ValueChanged
        {
            add
            {
                ValueChangedEventArgs args = new ValueChangedEventArgs();
                try
                {
                    args.Snapshot = new DataSnapshot { Value = DatabaseFile.At(path) };
                }
                catch (Exception e)
                {
                    args.DatabaseError = new DatabaseError { Message = e.Message };
                }
                value(this, args);
            }
            remove { }
        }
    }

    public class DataSnapshot
    {
        /// <summary>Objects as Dictionary&lt;string, object&gt;, arrays as List&lt;object&gt;, strings, long or double, bool; null when missing.</summary>
        public object Value { get; internal set; }
    }

    public class DatabaseError
    {
        public string Message { get; internal set; }
    }

    public class ValueChangedEventArgs : EventArgs
    {
        public DatabaseError DatabaseError { get; internal set; }

        public DataSnapshot Snapshot { get; internal set; }
    }
}
