// Stand-in for DevExpress.XtraSpellChecker: holds only the members this project calls.
// Dictionaries read the word lists of their files (an OpenOffice/hunspell dictionary with its
// affix rules, through the NuGet package WeCantSpell.Hunspell); the checker lists the words of a
// control's text that no dictionary of its culture holds.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace DevExpress.XtraSpellChecker
{
    public enum SpellCheckMode { OnDemand, AsYouType }
    public enum SpellingFormType { Outlook, Word }

    public abstract class SpellCheckerDictionaryBase
    {
        private readonly HashSet<string> words = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        public CultureInfo Culture { get; set; }
        public string DictionaryPath { get; set; }
        public bool Loaded { get; private set; }
        public int WordCount { get { return words.Count; } }

        /// <summary>Reads the word list of the dictionary file.</summary>
        public void Load()
        {
            words.Clear();
            LoadFiles();
            Loaded = true;
        }

        protected virtual void LoadFiles()
        {
            if (!string.IsNullOrEmpty(DictionaryPath) && File.Exists(DictionaryPath))
                foreach (string line in File.ReadAllLines(DictionaryPath, Encoding.UTF8))
                {
                    string word = line.Split('/')[0].Trim();
                    if (word.Length > 0) words.Add(word);
                }
        }

        public virtual bool HasWord(string word) { return words.Contains(word); }
        public virtual IEnumerable<string> Suggest(string word) { return Enumerable.Empty<string>(); }
        public void AddWord(string word) { words.Add(word); }
    }

    public class SpellCheckerISpellDictionary : SpellCheckerDictionaryBase
    {
        public string AlphabetPath { get; set; }
        public string GrammarPath { get; set; }
    }

    public class SpellCheckerOpenOfficeDictionary : SpellCheckerDictionaryBase
    {
        private WeCantSpell.Hunspell.WordList wordList;

        public string GrammarPath { get; set; }

        /// <summary>The words of the .dic with the affix rules of the .aff (hunspell's format).</summary>
        protected override void LoadFiles() { wordList = WeCantSpell.Hunspell.WordList.CreateFromFiles(DictionaryPath, GrammarPath); }

        public override bool HasWord(string word) { return (wordList != null && wordList.Check(word)) || base.HasWord(word); }
        public override IEnumerable<string> Suggest(string word) { return wordList == null ? base.Suggest(word) : wordList.Suggest(word); }
    }

    public class SpellCheckerCustomDictionary : SpellCheckerDictionaryBase
    {
        public string AlphabetPath { get; set; }
    }

    public class SpellCheckerDictionaryCollection : List<SpellCheckerDictionaryBase> { }

    public class SpellChecker : Component
    {
        public SpellChecker() { Dictionaries = new SpellCheckerDictionaryCollection(); Culture = CultureInfo.CurrentCulture; }
        public SpellChecker(IContainer container) : this() { container.Add(this); }

        public SpellCheckerDictionaryCollection Dictionaries { get; private set; }
        public CultureInfo Culture { get; set; }
        public Control ParentContainer { get; set; }
        public bool UseSharedDictionaries { get; set; }
        public SpellCheckMode SpellCheckMode { get; set; }
        public SpellingFormType SpellingFormType { get; set; }

        private List<SpellCheckerDictionaryBase> Used
        {
            get { return Dictionaries.Where(d => d.Loaded && (Culture == null || Culture.Equals(CultureInfo.InvariantCulture) || Equals(d.Culture, Culture))).ToList(); }
        }

        /// <summary>The words of the text that no loaded dictionary of the checker's culture holds.</summary>
        public List<string> GetMisspelledWords(string text)
        {
            var dicts = Used;
            if (dicts.Count == 0) return new List<string>();
            return Regex.Matches(text ?? "", @"\b[^\W\d_]+\b").Cast<Match>().Select(m => m.Value)
                .Where(w => !dicts.Any(d => d.HasWord(w))).Distinct(StringComparer.OrdinalIgnoreCase).ToList();
        }

        /// <summary>What the dictionaries of the checker's culture offer for a word.</summary>
        private List<string> GetSuggestions(string word)
        {
            return Used.SelectMany(d => d.Suggest(word)).Distinct().ToList();
        }

        /// <summary>Checks the control's text and tells the unknown words, each with its suggestions.</summary>
        public void Check(Control control)
        {
            List<string> wrong = GetMisspelledWords(control.Text);
            MessageBox.Show(wrong.Count == 0 ? "The spelling check is complete." : "Not in the dictionary:\n" +
                string.Join("\n", wrong.Select(w => w + ": " + string.Join(", ", GetSuggestions(w).Take(5).ToArray())).ToArray()),
                "Spelling", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
    }
}
