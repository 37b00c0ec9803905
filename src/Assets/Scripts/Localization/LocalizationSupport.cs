/*
 * Holds one language's strings, read from an embedded assembly resource named after the language,
 * one key=value per line. GetString loads English if nothing was loaded and returns the key itself
 * when no entry exists.
 */
using System.Collections.Generic;
using System.IO;

public static class LocalizationSupport
{
    static Dictionary<string, string> texts;

    public static bool HasLanguage(string lang)
    {
        return typeof(LocalizationSupport).Assembly.GetManifestResourceInfo(lang) != null;
    }

    public static void SetLanguage(string lang)
    {
        texts = new Dictionary<string, string>();
        using (StreamReader reader = new StreamReader(typeof(LocalizationSupport).Assembly.GetManifestResourceStream(lang)))
        {
            string line;
            while ((line = reader.ReadLine()) != null)
            {
                int i = line.IndexOf('=');
                // Splits at the first '=', so values may contain '='. Lines without '=' or
                // starting with it are skipped, and a repeated key keeps its last value.
                if (i > 0)
                    texts[line.Substring(0, i)] = line.Substring(i + 1);
            }
        }
    }

    public static string GetString(string key)
    {
        if (texts == null)
            SetLanguage("English");

        string text;
        if (texts.TryGetValue(key, out text))
            return text;
        return key;
    }
}
