/*
 * Declares text lookups by key, scoped either by a type parameter or by a namespace string. Each
 * form has an overload taking an explicit CultureInfo, and all take trailing params values.
 */
using System.Globalization;

namespace Melrotia.Localization
{
    public interface ITextManager
    {
        CultureInfo CurrentCulture { get; set; }

        string Get<T>(string key, params object[] values) where T : class;

        string Get<T>(CultureInfo culture, string key, params object[] values) where T : class;

        string Get(string nameSpace, string key, params object[] values);

        string Get(CultureInfo culture, string nameSpace, string key, params object[] values);
    }
}
