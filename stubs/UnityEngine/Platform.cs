// Stand-in of the Unity engine, not Unity: the phone's side (saved preferences, network, screen,
// vibration, URLs), the inspector's JSON and the scenes.
using System;
using System.IO;
using System.Net.NetworkInformation;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        // The file that keeps the preferences from one start to the next; the tests use their own.
        public static string path = "PlayerPrefs.json";

        public static int GetInt(string key) => Load()[key] is JsonValue v && v.TryGetValue(out int i) ? i : 0;

        public static string GetString(string key) => Load()[key] is JsonValue v && v.TryGetValue(out string s) ? s : "";

        public static void SetInt(string key, int value) => Save(key, value);

        public static void SetString(string key, string value) => Save(key, value);

        static JsonObject Load() => File.Exists(path) ? JsonNode.Parse(File.ReadAllText(path)).AsObject() : new JsonObject();

        static void Save(string key, JsonNode value)
        {
            var prefs = Load();
            prefs[key] = value;
            File.WriteAllText(path, prefs.ToJsonString());
        }
    }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public static string version => "1.0";

        static NetworkReachability? reachability;

        // The phone's network is this machine's: NotReachable while no interface but loopback is up, else reachable;
        // a value set from code stands in its place.
        public static NetworkReachability internetReachability
        {
            get => reachability ?? (NetworkInterface.GetIsNetworkAvailable() ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable);
            set => reachability = value;
        }

        // No browser here: the URL is printed.
        public static void OpenURL(string url) => Console.WriteLine("open URL " + url);

        public static void Quit() => Engine.QuitRequested = true;
    }

    public static class Screen
    {
        public static int sleepTimeout;
    }

    public static class Handheld
    {
        public static void Vibrate() => Console.WriteLine("vibrate");
    }

    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new() { IncludeFields = true, Converters = { new SpriteByName() } };

        // Fills the object's public fields named in the JSON, as Unity fills a component from its scene.
        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            foreach (var property in JsonDocument.Parse(json).RootElement.EnumerateObject())
            {
                var field = objectToOverwrite.GetType().GetField(property.Name);
                field.SetValue(objectToOverwrite, property.Value.Deserialize(field.FieldType, options));
            }
        }

        // A sprite is a blank placeholder with the name the JSON gives.
        class SpriteByName : JsonConverter<Sprite>
        {
            public override Sprite Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options) => new() { name = reader.GetString() };

            public override void Write(Utf8JsonWriter writer, Sprite value, JsonSerializerOptions options) => writer.WriteStringValue(value.name);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        static Scene active;

        public static Scene GetActiveScene() => active;

        // Makes the scene active and drops the old scene's objects, but those under DontDestroyOnLoad.
        public static void LoadScene(string sceneName)
        {
            Engine.DropScene();
            active.name = sceneName;
            Console.WriteLine("scene " + sceneName);
        }
    }
}
