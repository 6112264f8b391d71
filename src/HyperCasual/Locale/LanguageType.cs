/*
 * Supported languages, numbered from zero with no gaps, which the debug cycling relies on.
 */
namespace HyperCasual.Locale
{
    public enum LanguageType
    {
        English = 0,
        Japanese = 1,
        Korean = 2,
    }
}
