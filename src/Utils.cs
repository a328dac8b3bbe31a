using System.Collections.Generic;
using System.Text.Json;
namespace P2MSampleApp
{
    public class Utils
    {
        /// <summary>
        /// Serializes the dictionary as compact single-line JSON, keys in the dictionary's order;
        /// a nested dictionary becomes a nested object.
        /// </summary>
        public static string ConvertDictionaryToJsonsingleLine(Dictionary<string, object> dictionary)
        {
            return JsonSerializer.Serialize(dictionary);
        }
    }
}
