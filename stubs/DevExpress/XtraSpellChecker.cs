// Stand-in for DevExpress.XtraSpellChecker: holds only the members this project calls.
// Dictionaries read the word lists of their files (an OpenOffice/hunspell dictionary with its
// affix rules, through the NuGet package WeCantSpell.Hunspell); Check goes through the words of a
// text box that no dictionary of its culture holds in a spelling dialog: each with its suggestions,
// Change (puts the chosen one in its place), Ignore and Cancel.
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

        /// <summary>What the dictionaries of the checker's culture offer for a word.</summary>
        private List<string> GetSuggestions(string word)
        {
            return Used.SelectMany(d => d.Suggest(word)).Distinct().ToList();
        }

        /// <summary>Shows each word of the text box that no dictionary of the checker's culture holds, selected, in
        /// the spelling dialog: Change puts the chosen suggestion in its place, Ignore goes on, Cancel stops.</summary>
        public void Check(Control control)
        {
            var box = (TextBoxBase)control;
            var dicts = Used;
            var word = new Regex(@"\b[^\W\d_]+\b");
            int next = 0;
            for (Match m = word.Match(box.Text); m.Success && dicts.Count > 0; m = word.Match(box.Text, next))
            {
                next = m.Index + m.Length;
                if (dicts.Any(d => d.HasWord(m.Value))) continue;
                box.Select(m.Index, m.Length);
                using (var dialog = new SpellingForm(m.Value, GetSuggestions(m.Value)))
                {
                    DialogResult answer = dialog.ShowDialog(control.FindForm());
                    if (answer == DialogResult.Cancel) return;
                    if (answer != DialogResult.OK) continue;
                    box.SelectedText = dialog.Change;
                    next = m.Index + dialog.Change.Length;
                }
            }
            MessageBox.Show("The spelling check is complete.", "Spelling", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
    }

    /// <summary>The spelling dialog: the unknown word, its suggestions, Change (OK), Ignore and Cancel.</summary>
    internal class SpellingForm : Form
    {
        private readonly ListBox suggestions = new ListBox { Location = new System.Drawing.Point(12, 48), Size = new System.Drawing.Size(220, 108), IntegralHeight = false };

        public SpellingForm(string word, List<string> offered)
        {
            Text = "Spelling";
            ClientSize = new System.Drawing.Size(340, 168);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            Controls.Add(new Label { Text = "Not in dictionary: " + word, Location = new System.Drawing.Point(12, 12), AutoSize = true });
            Controls.Add(new Label { Text = "Suggestions:", Location = new System.Drawing.Point(12, 30), AutoSize = true });
            suggestions.Items.AddRange(offered.Cast<object>().ToArray());
            if (offered.Count > 0) suggestions.SelectedIndex = 0;
            Controls.Add(suggestions);
            var change = new Button { Text = "Change", DialogResult = DialogResult.OK, Location = new System.Drawing.Point(244, 48), Size = new System.Drawing.Size(84, 25), Enabled = offered.Count > 0 };
            var ignore = new Button { Text = "Ignore", DialogResult = DialogResult.Ignore, Location = new System.Drawing.Point(244, 79), Size = new System.Drawing.Size(84, 25) };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new System.Drawing.Point(244, 131), Size = new System.Drawing.Size(84, 25) };
            suggestions.DoubleClick += (s, e) => change.PerformClick();
            Controls.AddRange(new Control[] { change, ignore, cancel });
            AcceptButton = offered.Count > 0 ? change : ignore;
            CancelButton = cancel;
        }

        /// <summary>The suggestion chosen to take the word's place.</summary>
        public string Change { get { return (string)suggestions.SelectedItem; } }
    }
}
