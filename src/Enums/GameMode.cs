/// <summary>
/// Run modes; NORMAL is the only value declared.
/// </summary>
public enum GameMode
{
    NORMAL
}
