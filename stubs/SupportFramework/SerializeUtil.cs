// Stand-in for the support engine's serializer (HP.SupportAssistant.Engine.Utils.SerializeUtil), called by
// SelvoNia.AWS for the JSON exchange files; the work is done by Newtonsoft.Json.
using Newtonsoft.Json;

namespace HP.SupportAssistant.Engine.Utils
{
    /// <summary>
    /// Turns objects into JSON text.
    /// </summary>
    public static class SerializeUtil
    {
        /// <summary>
        /// The object as JSON.
        /// </summary>
        public static string Serialize(object value)
        {
            return JsonConvert.SerializeObject(value);
        }
    }
}
