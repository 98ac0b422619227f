/*
 * Serializes a data-contract object to a JSON string for the script layer: it writes into a memory
 * stream, rewinds, and reads the stream back as text. Serialization failures are logged, reported
 * to the statistics controller and turned into "{}", so callers get an empty object instead of an
 * exception. A null object also yields "{}".
 */
using System;
using System.IO;
using System.Runtime.Serialization.Json;
using ApplicationFramework;
using Util.IO;
using Util.Scripting.JavaScript;
using Util.Statistics;

namespace MacCleaner2.Jsvm
{
    public static class JsonHelper
    {
        static readonly System.Runtime.Serialization.IDataContractSurrogate s_enumContractSurrogate = new EnumContractSurrogate();

        /// <summary>
        /// Makes the json.
        /// </summary>
        /// <param name="obj">The object to convert to json string.</param>
        /// <returns>Json string representation for the specified object or "{}" if an error occurred.</returns>
        public static string MakeJson(object obj)
        {
            if (obj == null)
            {
                return "{}";
            }

            try
            {
                using (Stream stream = IOFactory.CreateMemoryStream())
                {
                    // Uses no known types, no object-graph limit, keeps extension data, applies
                    // the shared enum surrogate, and emits type information only where needed.
                    var serializer = new DataContractJsonSerializer(obj.GetType(), null, Int32.MaxValue, false/*ignoreExtensions*/, s_enumContractSurrogate, false);
                    serializer.WriteObject(stream, obj);
                    // Rewinds before reading; otherwise the reader would start at the end and
                    // return an empty string.
                    stream.Position = 0;

                    using (TextReader reader = IOFactory.CreateStreamReader(stream))
                    {
                        return reader.ReadToEnd();
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                MacCleaner2Application.SharedApplication.StatisticsController.AppendException(ex, "Failed to make Json");

                return "{}";
            }
        }
    }
}
