/// <summary>
/// Stored by PREF.SetLanguage as its number, so the order must not change.
/// </summary>
public enum CountryLanguage
{
    English = 0,
    Burmese = 1,
}
