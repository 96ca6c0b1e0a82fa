using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;

namespace Melrotia.Localization
{
	/// <summary>
	/// Base class for a <see cref="ITextManager"/>.
	/// This class implements the most common behavior
	/// </summary>
	public abstract class CoreTextManager : ITextManager
	{
		/// <summary>
		/// Files loaded per culture, waiting for ParseLocalizationFiles. Nothing can be looked up
		/// before that runs.
		/// </summary>
		protected readonly ConcurrentDictionary<CultureInfo, ConcurrentBag<XDocument>> mLocalizationFiles = new ConcurrentDictionary<CultureInfo, ConcurrentBag<XDocument>>();
		/// <summary>
		/// Parsed texts keyed by (culture, dotted namespace, key).
		/// </summary>
		protected readonly ConcurrentDictionary<Tuple<CultureInfo, string, string>, string> mLocalizationValues = new ConcurrentDictionary<Tuple<CultureInfo, string, string>, string>();

		/// <summary>
		/// Matches a placeholder without nested braces, such as "{name}" or "{count:N0}".
		/// </summary>
		protected static readonly Regex cParamRegex = new Regex(@"\{([^\{\}]+)\}", RegexOptions.Compiled);

		private CultureInfo mCurrentCulture;

		/// <summary>
		/// Gets a localized resource from a given <see cref="Type"/>
		/// </summary>
		/// <typeparam name="T">The type with the currennt namespace</typeparam>
		/// <param name="key">The key of the resource</param>
		/// <param name="values">The Parameters. Currently only a <see cref="ParameterSet"/> is supported</param>
		/// <returns>The localized string</returns>
		public string Get<T>(string key, params object[] values)
			where T : class
		{
			return Get<T>(CurrentCulture, key, values);
		}

		/// <summary>
		/// Gets a localized resource from a given <see cref="Type"/>
		/// </summary>
		/// <param name="culture">The culture to query</param>
		/// <typeparam name="T">The type with the currennt namespace</typeparam>
		/// <param name="key">The key of the resource</param>
		/// <param name="values">The Parameters. Currently only a <see cref="ParameterSet"/> is supported</param>
		/// <returns>The localized string</returns>
		public string Get<T>(System.Globalization.CultureInfo culture, string key, params object[] values)
			where T : class
		{
			return Get(culture, typeof(T).Namespace, key, values);
		}

		/// <summary>
		/// Gets a localized resource from a given <see cref="Type"/>
		/// </summary>
		/// <param name="nameSpace">The namespace</param>
		/// <param name="key">The key of the resource</param>
		/// <param name="values">The Parameters. Currently only a <see cref="ParameterSet"/> is supported</param>
		/// <returns>The localized string</returns>
		public string Get(string nameSpace, string key, params object[] values)
		{
			return Get(CurrentCulture, nameSpace, key, values);
		}

		/// <summary>
		/// Gets a localized resource from a given <see cref="Type"/>
		/// </summary>
		/// <param name="nameSpace">The namespace</param>
		/// <param name="key">The key of the resource</param>
		/// <param name="values">The Parameters. Currently only a <see cref="ParameterSet"/> is supported</param>
		/// <param name="culture">The target culture</param>
		/// <returns>The localized string</returns>
		public string Get(CultureInfo culture, string nameSpace, string key, params object[] values)
		{
			string value = string.Empty;
			var lookupTuple = Tuple.Create(culture, nameSpace, key);
			// Falls back only one level, for example "de-AT" to "de". If neither has the key, the
			// result is the empty string.
			if (mLocalizationValues.ContainsKey(lookupTuple))
			{
				mLocalizationValues.TryGetValue(lookupTuple, out value);
			}
			else if(culture.Parent != CultureInfo.InvariantCulture)
			{
				lookupTuple = Tuple.Create(culture.Parent, nameSpace, key);
				if (mLocalizationValues.ContainsKey(lookupTuple))
				{
					mLocalizationValues.TryGetValue(lookupTuple, out value);
				}
			}
			if (!string.IsNullOrWhiteSpace(value))
			{
				// Only the first element of values is used as the parameters.
				var parameters = ObjectHelper.ParamsToParameterSet(values.FirstOrDefault(), false);

				var matches = cParamRegex.Matches(value);
				foreach (var match in matches.Cast<Match>())
				{
					// "{count:N0}" gives the key "count" and the format "N0". It becomes
					// string.Format(culture, "{0:N0}", value), so 1234 renders as "1,234" in
					// English.
					var paramKey = match.Value.Substring(1, match.Value.Length - 2);
					string format = null;
					var indexOf = paramKey.IndexOf(':');
					if(indexOf != -1)
					{
						format = paramKey.Substring(indexOf + 1);
						paramKey = paramKey.Substring(0, indexOf);
					}
					// A placeholder without a matching parameter is left in the text unchanged.
					if (parameters.Contains(paramKey))
					{
						value = value.Replace(match.Value, string.Format(culture, format == null ? "{0}" : "{0:" + format + "}", parameters.GetObject(paramKey)));
					}
				}
			}

			return value;
		}

		/// <summary>
		/// Gets or sets the current culture.
		/// If not explictly set the current thread culture ist used.
		/// </summary>
		/// <value>
		/// The current culture.
		/// </value>
		public CultureInfo CurrentCulture
		{
			get
			{
				if (mCurrentCulture == null)
				{
					// Read on every call while unset, so it follows the calling thread's UI
					// culture.
					return System.Threading.Thread.CurrentThread.CurrentUICulture;
				}
				return mCurrentCulture;
			}
			set { mCurrentCulture = value; }
		}

		/// <summary>
		/// Adds the localization files. The origin is depending from the platform.
		/// </summary>
		/// <param name="folder">The localization folder.</param>
		public void AddLocalizationFiles(DirectoryInfo folder)
		{
			if (folder.Exists)
			{
				foreach (var file in folder.GetFiles("*.xml"))
				{
					// "Texts.de.xml" gives the culture "de". A name with only one dot, such as
					// "Texts.xml", counts as English.
					var name = file.Name.Split('.');
					var lang = new CultureInfo("en");
					if (name.Length > 2)
					{
						lang = new CultureInfo(name[name.Length-2]);
					}
					ConcurrentBag<XDocument> files;
					if (!mLocalizationFiles.TryGetValue(lang, out files))
					{
						files = new ConcurrentBag<XDocument>();
						files = mLocalizationFiles.GetOrAdd(lang, files);
					}

					files.Add(XDocument.Load(file.FullName));
				}
			}
		}

		/// <summary>
		/// Parses all localization files.
		/// </summary>
		public void ParseLocalizationFiles()
		{
			foreach (var files in mLocalizationFiles)
			{
				var culture = files.Key;

				foreach (var file in files.Value)
				{
					// Starting with a null namespace means strings directly under the root are
					// ignored.
					AddLocalizedValues(culture, file.Root, null);
				}
			}
		}

		/// <summary>
		/// Adds all localized values of all child nodes.
		/// </summary>
		/// <param name="element">Root element of the child that should be parsed.</param>
		/// <param name="culture">Culture of the localized language</param>
		/// <param name="currentNamespace">The current namespace.</param>
		private void AddLocalizedValues(CultureInfo culture, XElement element, string currentNamespace = null)
		{
			if (!string.IsNullOrWhiteSpace(currentNamespace))
			{
				// A string element without a key attribute throws here and stops parsing.
				foreach (var child in element.Elements(XName.Get("string")))
				{
					var key = child.Attribute(XName.Get("key")).Value;
					// TryAdd keeps the first value for a duplicate key. Which file is first
					// depends on bag enumeration order.
					mLocalizationValues.TryAdd(Tuple.Create(culture, currentNamespace, key), child.Value);
				}
			}
			foreach (var child in element.Elements(XName.Get("namespace")))
			{
				// Nested names are joined with dots, so <namespace name="JobFitness"><namespace
				// name="Settings"> gives "JobFitness.Settings".
				var childNamespace = currentNamespace;
				if (!string.IsNullOrWhiteSpace(currentNamespace))
				{
					childNamespace += ".";
				}
				childNamespace += child.Attribute(XName.Get("name")).Value;
				AddLocalizedValues(culture, child, childNamespace);
			}
		}
	}
}
