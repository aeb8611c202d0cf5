/*
 * Adds AsJson, which serializes any object into a UTF-8 JSON HTTP request body.
 */
using System.Net.Http;
using System.Text;
using System.Text.Json;

namespace TELRANOR.Core.Extensions
{
    public static class Extensions
    {
        public static StringContent AsJson(this object o)
        => new StringContent(JsonSerializer.Serialize(o), Encoding.UTF8, "application/json");
    }
}
