/// <summary>
/// Ten employers numbered 0 to 9; Taya here is 3 but 5 in GirlsE, so casting between them
/// mismatches.
/// </summary>
public enum StoryTaskEmployerE
{
    Dania,
    Lia,
    Vasiok,
    Taya,
    Ksuha,
    Dikii,
    Sabina,
    Ruslana,
    Blind,
    Kris
}
