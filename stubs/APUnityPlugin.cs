// Stand-in for the AP ad plugin's Unity helper, which can't be had here: a JSON object's members
// as strings, parsed by LitJson.
using System.Collections.Generic;
using LitJson;

public static class APUnityPlugin
{
    public static Dictionary<string, string> parseObjectToDictionary(string json)
    {
        Dictionary<string, string> result = new Dictionary<string, string>();
        JsonData data = JsonMapper.ToObject(json);
        foreach (string key in data.Keys) result[key] = data[key]?.ToString();
        return result;
    }
}
