/// <summary>
/// Turns a string of decimal digits into an int by adding each digit after multiplying by ten, so
/// "42" gives 42.
/// </summary>
public static class intParse
{
    public static int ParseFast(string s)
    {
        int r = 0;
        for (int i = 0; i < s.Length; i++)
        {
            r = r * 10 + (s[i] - '0');
        }
        return r;
    }
}
