using System.Collections.Generic;

/// <summary>
/// The texts shown for the keys that the scripts ask for; an unknown key is shown as it is.
/// </summary>
public static class LocalizationBase
{
    private static readonly Dictionary<string, string> texts = new Dictionary<string, string>
    {
        { "Score", "Score: " },
        { "BestScore", "Best: " }
    };

    public static string GetTranslate(string key)
    {
        return texts.TryGetValue(key, out var text) ? text : key;
    }
}
