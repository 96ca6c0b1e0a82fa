namespace Melrotia.Localization
{
	/// <summary>
	/// Turns the value handed to a text lookup into a <see cref="ParameterSet"/>.
	/// </summary>
	public static class ObjectHelper
	{
		/// <summary>
		/// A <see cref="ParameterSet"/> is used as it is, or copied when <paramref name="copy"/> is true;
		/// anything else, null included, gives an empty set.
		/// </summary>
		public static ParameterSet ParamsToParameterSet(object value, bool copy)
		{
			var set = value as ParameterSet;
			if (set != null && !copy)
				return set;

			var result = new DicitionaryParameterSet();
			if (set != null)
			{
				foreach (var key in set.Keys)
					result[key] = set[key].Clone();
			}
			return result;
		}
	}
}
