// Stand-in for Firebase (Firebase, Firebase.Database): the remote database is a JSON file named by FIREBASE_DATABASE, read on each request; no network.
using System;
using System.Collections.Generic;
using System.Globalization;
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
        static FirebaseApp instance;
        static int instanceGeneration;

        readonly AppOptions options = new AppOptions();

        FirebaseApp() { }

        /// <summary>One app per engine lifetime: a fresh one (no database URL) after each engine reset.</summary>
        public static FirebaseApp DefaultInstance
        {
            get
            {
                if (instance == null || instanceGeneration != UnityEngine.World.generation)
                {
                    instance = new FirebaseApp();
                    instanceGeneration = UnityEngine.World.generation;
                }
                return instance;
            }
        }

        public AppOptions Options { get { return options; } }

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
            string path = Environment.GetEnvironmentVariable("FIREBASE_DATABASE");
            if (string.IsNullOrEmpty(path))
                throw new IOException("FIREBASE_DATABASE names no database file");
            using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(path)))
                return ToValue(doc.RootElement);
        }

        static object ToValue(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    var map = new Dictionary<string, object>();
                    foreach (JsonProperty p in e.EnumerateObject()) map[p.Name] = ToValue(p.Value);
                    return map;
                case JsonValueKind.Array:
                    var list = new List<object>();
                    foreach (JsonElement item in e.EnumerateArray()) list.Add(ToValue(item));
                    return list;
                case JsonValueKind.String: return e.GetString();
                case JsonValueKind.Number:
                    if (e.TryGetInt64(out long l)) return l;
                    return e.GetDouble();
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
            {
                if (node is Dictionary<string, object> map)
                    node = map.TryGetValue(segment, out object child) ? child : null;
                else if (node is List<object> list
                         && int.TryParse(segment, NumberStyles.None, CultureInfo.InvariantCulture, out int i) && i < list.Count)
                    node = list[i];
                else
                    node = null;
                if (node == null) break;
            }
            return node;
        }
    }

    public class FirebaseDatabase
    {
        static readonly FirebaseDatabase instance = new FirebaseDatabase();

        FirebaseDatabase() { }

        public static FirebaseDatabase DefaultInstance { get { return instance; } }

        public DatabaseReference GetReference(string path) { return new DatabaseReference(path); }
    }

    public class DatabaseReference
    {
        readonly string path;
        readonly List<EventHandler<ValueChangedEventArgs>> handlers = new List<EventHandler<ValueChangedEventArgs>>();

        internal DatabaseReference(string path) { this.path = Normalize(path); }

        static string Normalize(string path)
        {
            return string.Join("/", (path ?? string.Empty).Split('/', StringSplitOptions.RemoveEmptyEntries));
        }

        public DatabaseReference Child(string pathString)
        {
            return new DatabaseReference(path + "/" + pathString);
        }

        /// <summary>Reads the file now and gives the node at this path (Value null when missing); an unreadable file faults the task.</summary>
        public Task<DataSnapshot> GetValueAsync()
        {
            try
            {
                return Task.FromResult(new DataSnapshot(DatabaseFile.At(path)));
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
                if (value == null) return;
                handlers.Add(value);
                ValueChangedEventArgs args;
                try
                {
                    args = new ValueChangedEventArgs(null, new DataSnapshot(DatabaseFile.At(path)));
                }
                catch (Exception e)
                {
                    args = new ValueChangedEventArgs(new DatabaseError(e.Message), null);
                }
                value(this, args);
            }
            remove
            {
                handlers.Remove(value);
            }
        }
    }

    public class DataSnapshot
    {
        readonly object value;

        internal DataSnapshot(object value) { this.value = value; }

        /// <summary>Objects as Dictionary&lt;string, object&gt;, arrays as List&lt;object&gt;, strings, long or double, bool; null when missing.</summary>
        public object Value { get { return value; } }
    }

    public class DatabaseError
    {
        readonly string message;

        internal DatabaseError(string message) { this.message = message; }

        public string Message { get { return message; } }
    }

    public class ValueChangedEventArgs : EventArgs
    {
        readonly DatabaseError error;
        readonly DataSnapshot snapshot;

        internal ValueChangedEventArgs(DatabaseError error, DataSnapshot snapshot)
        {
            this.error = error;
            this.snapshot = snapshot;
        }

        public DatabaseError DatabaseError { get { return error; } }

        public DataSnapshot Snapshot { get { return snapshot; } }
    }
}
