// Stand-in for the software lookup service (Constants.SWLSV3_BASE_URL): answers a query with the
// packages of the machine file's "softwareCatalog" whose product numbers hold the query's
// productNumber, or whose model name matches its modelName.
using Newtonsoft.Json.Linq;
using Standin.Http;
using Standin.Machine;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Standin.WebServices
{
    /// <summary>
    /// The software lookup: GET /ediags/solutions/software/v3?client=…&amp;productNumber=…|modelName=….
    /// A catalog entry is {productNumbers[], modelName, title, type, description, version, ftpURL,
    /// helpURL, identifier, pid}.
    /// </summary>
    public static class SoftwareLookup
    {
        public const string Host = "support.vendor.example";
        public const string QueryPath = "/ediags/solutions/software/v3";

        public static StandinResponse Answer(StandinRequest request)
        {
            string[] parts = request.Path.Split(new[] { '?' }, 2);
            if (request.Method != "GET" || !parts[0].Equals(QueryPath, StringComparison.OrdinalIgnoreCase))
            {
                return StandinResponse.Text(404, "not found");
            }
            Dictionary<string, string> query = (parts.Length > 1 ? parts[1] : "").Split('&').Where(p => p.Contains("="))
                .Select(p => p.Split(new[] { '=' }, 2))
                .GroupBy(p => Uri.UnescapeDataString(p[0]), StringComparer.OrdinalIgnoreCase)
                .ToDictionary(g => g.Key, g => Uri.UnescapeDataString(g.First()[1].Replace('+', ' ')), StringComparer.OrdinalIgnoreCase);
            query.TryGetValue("productNumber", out string productNumber);
            query.TryGetValue("modelName", out string modelName);
            if (!query.ContainsKey("client") || (string.IsNullOrWhiteSpace(productNumber) && string.IsNullOrWhiteSpace(modelName)))
            {
                return StandinResponse.Text(400, "{\"message\":\"client and productNumber or modelName are required\"}", "application/json");
            }
            JArray packages = new JArray(MachineFile.Section(MachineFile.Load(), "softwareCatalog").OfType<JObject>().Where(entry =>
                (!string.IsNullOrWhiteSpace(productNumber) && (entry["productNumbers"] ?? new JArray()).Any(p => string.Equals((string)p, productNumber.Trim(), StringComparison.OrdinalIgnoreCase)))
                || (!string.IsNullOrWhiteSpace(modelName) && ((string)entry["modelName"] ?? "").IndexOf(modelName.Trim(), StringComparison.OrdinalIgnoreCase) >= 0)));
            return StandinResponse.Text(200, packages.ToString(), "application/json");
        }
    }
}
