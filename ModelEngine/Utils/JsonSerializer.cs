using System.IO;
using Newtonsoft.Json;

namespace Utils
{
    /// <summary>
    /// IJsonPersist through Newtonsoft.Json.
    /// </summary>
    public class JsonSerializer : IJsonPersist
    {
        public T Deserialize<T>(string json)
        {
            return JsonConvert.DeserializeObject<T>(json);
        }

        public T DeserializeFile<T>(string path)
        {
            return Deserialize<T>(File.ReadAllText(path));
        }

        public string Serialize(object value)
        {
            return JsonConvert.SerializeObject(value, Formatting.Indented);
        }

        public void SerializeToFile(object value, string path)
        {
            File.WriteAllText(path, Serialize(value));
        }
    }
}
