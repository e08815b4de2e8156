/// <summary>
/// One key and value pair among an analytics event's parameters.
/// </summary>
public class DMOParams
{
    public string Key;
    public string Value;
}
