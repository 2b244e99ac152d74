// Stand-in for I2.Loc.LanguageSourceData (I2 Localization): the term table read from I2Languages.csv (header "Key,English,Swedish,...", then one row per term).
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace I2.Loc
{
    public class LanguageSourceData
    {
        /// <summary>
        /// Plain language names and per-term text arrays indexed by language column, unlike I2,
        /// whose lists hold LanguageData and TermData objects.
        /// </summary>
        internal readonly List<string> languages = new List<string>();
        internal readonly Dictionary<string, string[]> terms = new Dictionary<string, string[]>();

        /// <summary>Reads the file if it exists; otherwise an empty table with an English column.</summary>
        internal static LanguageSourceData Load(string path)
        {
            var data = new LanguageSourceData();
            // Terms come from a CSV file at load time, unlike I2, which keeps them serialized with
            // its language source.
            List<List<string>> rows = File.Exists(path) ? ParseCsv(File.ReadAllText(path)) : new List<List<string>>();
            if (rows.Count == 0)
            {
                data.languages.Add("English");
                return data;
            }
            for (int c = 1; c < rows[0].Count; c++) data.languages.Add(rows[0][c].Trim());
            if (data.languages.Count == 0) data.languages.Add("English");
            for (int r = 1; r < rows.Count; r++)
            {
                List<string> row = rows[r];
                if (row.Count == 0 || row[0].Trim().Length == 0) continue;
                var texts = new string[data.languages.Count];
                for (int c = 1; c < row.Count && c - 1 < texts.Length; c++) texts[c - 1] = row[c];
                data.terms[row[0].Trim()] = texts;
            }
            return data;
        }

        /// <summary>The term's text in that language; null when missing or empty.</summary>
        internal string Get(string term, string language)
        {
            string[] texts;
            int i = languages.IndexOf(language);
            if (term == null || i < 0 || !terms.TryGetValue(term, out texts)) return null;
            return string.IsNullOrEmpty(texts[i]) ? null : texts[i];
        }

        // Standard CSV: comma separated, fields in double quotes may hold commas, newlines and "" for a quote.
        private static List<List<string>> ParseCsv(string text)
        {
            var rows = new List<List<string>>();
            var row = new List<string>();
            var field = new StringBuilder();
            bool quoted = false, any = false;
            for (int i = 0; i < text.Length; i++)
            {
                char ch = text[i];
                if (quoted)
                {
                    if (ch != '"') field.Append(ch);
                    else if (i + 1 < text.Length && text[i + 1] == '"') { field.Append('"'); i++; }
                    else quoted = false;
                }
                else if (ch == '"') { quoted = true; any = true; }
                else if (ch == ',') { row.Add(field.ToString()); field.Clear(); any = true; }
                else if (ch == '\r' || ch == '\n')
                {
                    if (ch == '\r' && i + 1 < text.Length && text[i + 1] == '\n') i++;
                    if (any || field.Length > 0) { row.Add(field.ToString()); rows.Add(row); }
                    row = new List<string>(); field.Clear(); any = false;
                }
                else { field.Append(ch); any = true; }
            }
            if (any || field.Length > 0) { row.Add(field.ToString()); rows.Add(row); }
            return rows;
        }
    }
}
