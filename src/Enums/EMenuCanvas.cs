/// <summary>
/// Names one of three menu canvases; the values are declared without explicit numbers.
/// </summary>
public enum EMenuCanvas
{
    MainMenu,
    MainCanvas,
    TowerFortune
}
