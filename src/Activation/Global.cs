/// <summary>
/// Reached with "using static Global": the text of a message key in the chosen language.
/// </summary>
public static class Global
{
    public static string GetMultiLanguage(string key)
    {
        return Activation.ComboItems.GetMsg(key);
    }
}
