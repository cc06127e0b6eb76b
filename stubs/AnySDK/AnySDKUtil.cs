// Stands in for AnySDK's AnySDKUtil: reads a plug-in message ({"code":..,"msg":..}) into a dictionary of strings.
using System.Collections.Generic;
using LitJson;

namespace anysdk
{
    public class AnySDKUtil
    {
        public static Dictionary<string, string> stringToDictionary(string message)
        {
            Dictionary<string, string> dictionary = new Dictionary<string, string>();
            JsonData data = JsonMapper.ToObject(message);
            foreach (string key in data.Keys)
            {
                JsonData value = data[key];
                dictionary[key] = value == null ? null : value.IsString ? (string)value : value.ToJson();
            }
            return dictionary;
        }
    }
}
