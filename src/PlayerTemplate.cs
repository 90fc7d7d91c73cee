/// <summary>
/// Plain data pair of a nickname and a language setting.
/// </summary>
public class PlayerTemplate
{
    public string Nickname;
    public string Language;
}
