// Stands in for the PreciseLocale package: the device's language, region and currency from .NET's culture data.
using System.Globalization;

public static class PreciseLocale
{
    // RegionInfo.CurrentRegion answers for every culture, the invariant one included (region "IV").
    public static string GetLanguageID()
    {
        return GetLanguage() + "_" + GetRegion();
    }

    public static string GetLanguage()
    {
        return CultureInfo.CurrentCulture.TwoLetterISOLanguageName;
    }

    public static string GetRegion()
    {
        return RegionInfo.CurrentRegion.TwoLetterISORegionName;
    }

    public static string GetCurrencyCode()
    {
        return RegionInfo.CurrentRegion.ISOCurrencySymbol;
    }

    public static string GetCurrencySymbol()
    {
        return RegionInfo.CurrentRegion.CurrencySymbol;
    }
}
