/*
 * Enumerates four date-time serialization modes: Local, Utc, Unspecified, RoundtripKind.
 */
namespace Newtonsoft.Json.Converters
{
    public enum JsonDateTimeSerializationMode
    {
        Local,
        Utc,
        Unspecified,
        RoundtripKind
    }
}
