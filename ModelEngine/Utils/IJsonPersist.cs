namespace Utils
{
    /// <summary>
    /// Reads and writes objects as JSON.
    /// </summary>
    public interface IJsonPersist
    {
        T Deserialize<T>(string json);
        T DeserializeFile<T>(string path);
        string Serialize(object value);
        void SerializeToFile(object value, string path);
    }
}
