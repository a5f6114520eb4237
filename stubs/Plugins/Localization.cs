// Stand-in for the localization plug-in's LocalizationManager: terms are looked up in the game's
// term table (src/Terms.csv, English only).
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace I2.Loc
{
	public static class LocalizationManager
	{
		static Dictionary<string, string> terms;

		public static string CurrentLanguage { get { return "English"; } }
		public static string CurrentLanguageCode { get { return "en"; } }

		/// <summary>The term's text in the current language; an absent term gives an empty text.</summary>
		public static string GetTermTranslation(string Term, bool FixForRTL = true)
		{
			if (terms == null) terms = Load();
			return terms.TryGetValue(Term, out string text) ? text : string.Empty;
		}

		/// <summary>Reads "Key,English" rows; a quoted field may hold commas, newlines and doubled quotes.</summary>
		static Dictionary<string, string> Load()
		{
			var table = new Dictionary<string, string>();
			using (Stream s = typeof(LocalizationManager).Assembly.GetManifestResourceStream("Terms.csv"))
			using (var reader = new StreamReader(s))
			{
				string csv = reader.ReadToEnd();
				var row = new List<string>();
				var field = new StringBuilder();
				bool quoted = false;
				for (int i = 0; i <= csv.Length; i++)
				{
					char c = i < csv.Length ? csv[i] : '\n';
					if (quoted)
					{
						if (c != '"') field.Append(c);
						else if (i + 1 < csv.Length && csv[i + 1] == '"') { field.Append('"'); i++; }
						else quoted = false;
					}
					else if (c == '"') quoted = true;
					else if (c == ',') { row.Add(field.ToString()); field.Clear(); }
					else if (c == '\n')
					{
						row.Add(field.ToString()); field.Clear();
						if (row.Count > 1 && row[0] != "Key") table[row[0]] = row[1];
						row.Clear();
					}
					else if (c != '\r') field.Append(c);
				}
			}
			return table;
		}
	}
}
