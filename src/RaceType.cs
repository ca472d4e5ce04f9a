/// <summary>
/// Two race kinds; Boss is zero and so the default value.
/// </summary>
public enum RaceType
{
    Boss,
    Grind
}
