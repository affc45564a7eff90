// Stand-in for the Firebase Unity SDK (Firebase.App, Firebase.Database; not served by any registry). The database
// keeps each value as the JSON file <path>.json under FIREBASE_DATABASE_DIR (else a folder under the temp folder),
// so that a file:// URL to that folder reads it back as the Realtime Database's REST API serves <url>/<path>.json.
namespace Firebase
{
    public enum DependencyStatus
    {
        Available
    }

    public class FirebaseApp
    {
        public static FirebaseApp DefaultInstance = new FirebaseApp();

        public static Task<DependencyStatus> CheckAndFixDependenciesAsync()
        {
            return Task.FromResult(DependencyStatus.Available);
        }
    }
}

namespace Firebase.Database
{
    public class FirebaseDatabase
    {
        public static FirebaseDatabase DefaultInstance = new FirebaseDatabase();

        public DatabaseReference RootReference
        {
            get { return new DatabaseReference(Environment.GetEnvironmentVariable("FIREBASE_DATABASE_DIR") ?? Path.Combine(Path.GetTempPath(), "firebase-database")); }
        }
    }

    public class DatabaseReference
    {
        string path;

        internal DatabaseReference(string path)
        {
            this.path = path;
        }

        public DatabaseReference Child(string name)
        {
            return new DatabaseReference(Path.Combine(path, name));
        }

        public Task SetRawJsonValueAsync(string json)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path + ".json", json);
            return Task.CompletedTask;
        }
    }
}
