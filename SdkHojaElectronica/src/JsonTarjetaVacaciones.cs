/*
 * Plain data holder that Newtonsoft.Json fills from, or writes to, a JSON object. Each
 * JsonProperty attribute pins the key to the property's exact lowercase name, so a C# rename keeps
 * the JSON keys unchanged.
 */
using Newtonsoft.Json;

namespace SdkHojaElectronica
{
    public class JsonTarjetaVacaciones
    {
        [JsonProperty("idtcontrolvacaciones")]
        public int idtcontrolvacaciones { get; set; }
        [JsonProperty("idempleado")]
        public int idempleado { get; set; }
        [JsonProperty("ejercicio")]
        public int ejercicio { get; set; }
        [JsonProperty("diasvacaciones")]
        public int diasvacaciones { get; set; }
        [JsonProperty("diasprimavacacional")]
        public float diasprimavacacional { get; set; }
        [JsonProperty("fechainicio")]
        public string fechainicio { get; set; }
        [JsonProperty("fechafin")]
        public string fechafin { get; set; }
        [JsonProperty("diasdescanso")]
        public string diasdescanso { get; set; }
        [JsonProperty("timestamp")]
        public string timestamp { get; set; }
        [JsonProperty("fechapago")]
        public string fechapago { get; set; }
    }
}
