public static class LocalizationSupport
{
    public static string GetString(string key)
    {
        return key;
    }
}
