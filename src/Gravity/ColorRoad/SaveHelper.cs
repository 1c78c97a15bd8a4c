using System.IO;
using System.Text.Json;

namespace Gravity.ColorRoad
{
    /// <summary>
    /// The save files: the JSON of an object's public fields, encrypted as a whole.
    /// </summary>
    public static class SaveHelper
    {
        private static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        public static T Load<T>(string path, EncryptionService encryptionService)
        {
            return JsonSerializer.Deserialize<T>(encryptionService.Decrypt(File.ReadAllText(path)), options);
        }

        public static void Save<T>(string path, T data, EncryptionService encryptionService)
        {
            File.WriteAllText(path, encryptionService.Encrypt(JsonSerializer.Serialize(data, options)));
        }
    }
}
