/// <summary>
/// Sale offer kinds, one value for each of HERO2 through HERO6.
/// </summary>
public enum SaleOffType
{
    HERO2,
    HERO3,
    HERO4,
    HERO5,
    HERO6
}
