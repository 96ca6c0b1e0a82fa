using System.Collections.Generic;

namespace Melrotia.Localization
{
	/// <summary>
	/// Turns the value handed to a text lookup into a <see cref="ParameterSet"/>.
	/// </summary>
	public static class ObjectHelper
	{
		/// <summary>
		/// A <see cref="ParameterSet"/> is used as it is, or copied when <paramref name="copy"/> is true;
		/// a dictionary gives its entries, and any other object its public properties, so
		/// new { count = 3 } gives the parameter "count". Null gives an empty set.
		/// </summary>
		public static ParameterSet ParamsToParameterSet(object value, bool copy)
		{
			var set = value as ParameterSet;
			if (set != null && !copy)
				return set;

			var result = new DicitionaryParameterSet();
			var dictionary = value as IDictionary<string, object>;
			if (set != null)
			{
				foreach (var key in set.Keys)
					result[key] = set[key].Clone();
			}
			else if (dictionary != null)
			{
				foreach (var pair in dictionary)
					result.SetObject(pair.Key, pair.Value);
			}
			else if (value != null)
			{
				foreach (var property in value.GetType().GetProperties())
					result.SetObject(property.Name, property.GetValue(value, null));
			}
			return result;
		}
	}
}
