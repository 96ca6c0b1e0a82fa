/*
 * Provides one lazily created text manager whose localization documents are read from the Android
 * asset folder "Localization" instead of from a directory.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Melrotia.Localization
{
	/// <summary>
	/// Implementation of interface <see cref="ITextManager"/> that reads the localization files from the Android assets.
	/// </summary>
	public class TextManager : CoreTextManager
	{
		private static TextManager cInstance;
		public static ITextManager Current
		{
			get
			{
				if (cInstance == null)
					cInstance = new TextManager();
				return cInstance;
			}
		}
		private TextManager()
		{
		}

		public void AddLocalizationFiles(Android.Content.Res.AssetManager manager)
		{
			var fileNames = manager.List("Localization");
			foreach (var file in fileNames)
			{
				var name = file.Split('.');
				// The culture comes from the second-to-last dot-separated part of the name:
				// "Texts.de.xml" yields "de", while a two-part name such as "Texts.xml" falls back
				// to English.
				var lang = new CultureInfo("en");
				if (name.Length > 2)
				{
					lang = new CultureInfo(name[name.Length - 2]);
				}
				ConcurrentBag<XDocument> files;
				if (!mLocalizationFiles.TryGetValue(lang, out files))
				{
					files = new ConcurrentBag<XDocument>();
					// GetOrAdd returns whichever bag ended up stored, so all documents for one
					// culture go into the same bag.
					files = mLocalizationFiles.GetOrAdd(lang, files);
				}

				string res;

				using (var sr = new StreamReader(manager.Open(Path.Combine("Localization", file))))
				{
					res = sr.ReadToEnd();
				}
				
				// The document is only stored here. Its values can be looked up only after
				// ParseLocalizationFiles runs.
				files.Add(XDocument.Parse(res));
			}
			
		}
	}
}
