// Stand-in for the C# side of the Prime31 Android plug-ins: only the members that the project calls.
// The billing service and the web view are not here, so their calls are printed.
using System;
using System.Collections;
using System.Linq;
using System.Text.Json;

namespace Prime31
{
    public static class ActionExtensions
    {
        public static void fire(this Action handler) => handler?.Invoke();
        public static void fire<T>(this Action<T> handler, T param) => handler?.Invoke(param);
    }

    public static class StringExtensions
    {
        // Null for text that is not a JSON object.
        public static Hashtable hashtableFromJson(this string json)
        {
            try
            {
                using (JsonDocument document = JsonDocument.Parse(json))
                    return ToValue(document.RootElement) as Hashtable;
            }
            catch (Exception e) when (e is JsonException || e is ArgumentNullException)
            {
                return null;
            }
        }

        static object ToValue(JsonElement element)
        {
            switch (element.ValueKind)
            {
                case JsonValueKind.Object:
                    Hashtable table = new Hashtable();
                    foreach (JsonProperty property in element.EnumerateObject())
                        table[property.Name] = ToValue(property.Value);
                    return table;
                case JsonValueKind.Array: return new ArrayList(element.EnumerateArray().Select(ToValue).ToArray());
                case JsonValueKind.String: return element.GetString();
                case JsonValueKind.Number: return element.GetDouble();
                case JsonValueKind.True: return true;
                case JsonValueKind.False: return false;
                default: return null;
            }
        }
    }
}

public static class IABAndroid
{
    public static void confirmPendingPurchases() => Console.WriteLine("IABAndroid: confirmPendingPurchases");
}

public static class EtceteraAndroid
{
    public static void showWebView(string url) => Console.WriteLine("EtceteraAndroid: showWebView " + url);
}
