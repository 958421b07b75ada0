using Newtonsoft.Json;
using System.Collections.Generic;
using System.IO;

namespace RadioModels
{
    /// <summary>
    /// The genres shipped with the app, in Models/genres.json embedded in its assembly.
    /// </summary>
    public static class GenreDb
    {
        public static List<Genre> ReadAll()
        {
            using (Stream stream = typeof(GenreDb).Assembly.GetManifestResourceStream("Radio_iOS.Models.genres.json"))
            using (StreamReader reader = new StreamReader(stream))
            {
                return JsonConvert.DeserializeObject<List<Genre>>(reader.ReadToEnd());
            }
        }
    }
}
