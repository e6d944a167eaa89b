/*
 * Fills four drop-downs and a checked category list from the model's contact data, preselects
 * entries from the model's current ContactViewFilter, and builds a new ContactViewFilter from the
 * current selection when ContactFilter is read. The ignoreEvents flag keeps SettingsChanged quiet
 * while Load fills the controls. After that, any combo selection change or category check raises
 * SettingsChanged, so a listener can read ContactFilter again. All and None set the check on every
 * category, Invert flips each one, and Reset returns every combo to index 0 and checks all
 * categories.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using DevComponents.DotNetBar;
using EvbeBex;
using EvbeBex.ModelClasses;

namespace Gartarel.Components
{
    public partial class ContactFilterControl : UserControl
    {
        /// <summary>
        /// Starts true so the SelectedIndexChanged and ItemChecked handlers ignore the changes Load
        /// makes while filling and preselecting; Load clears it only as its last step.
        /// </summary>
        private bool ignoreEvents = true;

        public ContactFilterControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Builds the small-icon list for the category view, keyed by category name so that each
        /// item's ImageKey finds its icon; categories without an image get no entry and show no
        /// icon.
        /// </summary>
        private ImageList GetImageList(List<Category> cats)
        {
            try
            {
                ImageList imageList = new ImageList();
                imageList.ImageSize = new Size(16, 16);
                imageList.ColorDepth = ColorDepth.Depth32Bit;
                foreach (Category cat in cats)
                {
                    if (cat.Image != null)
                    {
                        imageList.Images.Add(cat.Name, cat.Image);
                    }
                }
                return imageList;
            }
            catch (Exception e)
            {
                Debug.WriteLogLine(e);
                return null;
            }
        }

        private void ContactFilterControl_Load(object sender, EventArgs e)
        {
            // Without local configuration nothing is loaded, and ignoreEvents stays true, so
            // change events remain suppressed.
            if (Controller.ConfigLocal == null)
                return;

            List<string> countries = Model.Instance.GetAllContactCountries();
            comboBoxCountry.BeginUpdate();
            comboBoxCountry.Items.Clear();
            comboBoxCountry.Items.Add(Resources.Strings.ALL_COUNTRIES);
            int index;

            foreach (string country in countries)
            {
                // Add returns the position the item actually landed at, which is the index to
                // select. If the list holds the stored value more than once, the last match stays
                // selected.
                index = comboBoxCountry.Items.Add(country);
                if (Model.Instance.ContactViewFilter != null && !string.IsNullOrEmpty(Model.Instance.ContactViewFilter.country) &&
                    country == Model.Instance.ContactViewFilter.country)
                {
                    comboBoxCountry.SelectedIndex = index;
                }
            }
            // When no stored country matched, the first entry is selected so the combo always has
            // a selection.
            if (comboBoxCountry.SelectedIndex == -1)
            {
                comboBoxCountry.SelectedIndex = 0;
            }
            comboBoxCountry.EndUpdate();

            // get all states
            List<string> states = Model.Instance.GetAllContactStates();
            // The state, city and language blocks follow the same pattern as the country block:
            // fill the combo, select the item that equals the stored value, otherwise fall back to
            // index 0.
            comboBoxState.BeginUpdate();
            comboBoxState.Items.Clear();
            comboBoxState.Items.Add(Resources.Strings.ALL_STATES);

            foreach (string state in states)
            {
                int index2 = comboBoxState.Items.Add(state);
                if (Model.Instance.ContactViewFilter != null && !string.IsNullOrEmpty(Model.Instance.ContactViewFilter.state) &&
                    state == Model.Instance.ContactViewFilter.state)
                {
                    comboBoxState.SelectedIndex = index2;
                }
            }

            if (comboBoxState.SelectedIndex == -1)
            {
                comboBoxState.SelectedIndex = 0;
            }
            comboBoxState.EndUpdate();

            // get all cities
            List<string> cities = Model.Instance.GetAllContactCities();
            comboBoxCity.BeginUpdate();
            comboBoxCity.Items.Clear();
            comboBoxCity.Items.Add(Resources.Strings.ALL_CITIES);

            foreach (string city in cities)
            {
                int index2 = comboBoxCity.Items.Add(city);
                if (Model.Instance.ContactViewFilter != null && !string.IsNullOrEmpty(Model.Instance.ContactViewFilter.city) &&
                    city == Model.Instance.ContactViewFilter.city)
                {
                    comboBoxCity.SelectedIndex = index2;
                }
            }

            if (comboBoxCity.SelectedIndex == -1)
            {
                comboBoxCity.SelectedIndex = 0;
            }
            comboBoxCity.EndUpdate();

            // get all languages
            List<string> languages = Model.Instance.GetAllContactLanguages();
            comboBoxLanguage.BeginUpdate();
            comboBoxLanguage.Items.Clear();
            comboBoxLanguage.Items.Add(Resources.Strings.ALL_LANGUAGES);

            foreach (string language in languages)
            {
                int index2 = comboBoxLanguage.Items.Add(language);
                if (Model.Instance.ContactViewFilter != null && !string.IsNullOrEmpty(Model.Instance.ContactViewFilter.language) &&
                    language == Model.Instance.ContactViewFilter.language)
                {
                    comboBoxLanguage.SelectedIndex = index2;
                }
            }

            if (comboBoxLanguage.SelectedIndex == -1)
            {
                comboBoxLanguage.SelectedIndex = 0;
            }
            comboBoxLanguage.EndUpdate();

            // The language flag from the local configuration is passed through to choose how the
            // category list is loaded.
            List<Category> cats = Model.Instance.GetAllContactCategories(Controller.ConfigLocal.GermanLanguage);
            listViewCategory.Items.Clear();
            listViewCategory.SmallImageList = GetImageList(cats);
            foreach (Category cat in cats)
            {
                ListViewItem lvi = new ListViewItem(cat.Name);
                lvi.ImageKey = cat.Name;
                lvi.Tag = cat;
                lvi.ForeColor = cat.Color;
                lvi.IndentCount = cat.Indentation;
                // A null id list means no category restriction, so every item starts checked.
                // Otherwise only categories whose ItemId is in the stored list start checked.
                if (Model.Instance.ContactViewFilter != null && Model.Instance.ContactViewFilter.categoryIds != null)
                {
                    if (Model.Instance.ContactViewFilter.categoryIds.Contains(cat.ItemId))
                    {
                        lvi.Checked = true;
                    }
                }
                else
                {
                    lvi.Checked = true;
                }
                listViewCategory.Items.Add(lvi);
            }
            // From here on, user changes raise SettingsChanged.
            ignoreEvents = false;
        }

        /// <summary>
        /// Each assignment and each check below fires its change handler, so SettingsChanged can be
        /// raised several times for one click.
        /// </summary>
        private void buttonItemReset_Click(object sender, EventArgs e)
        {
            comboBoxState.SelectedIndex = 0;
            comboBoxCountry.SelectedIndex = 0;
            comboBoxCity.SelectedIndex = 0;
            comboBoxLanguage.SelectedIndex = 0;
            foreach (ListViewItem item in listViewCategory.Items)
            {
                item.Checked = true;
            }
        }

        /// <summary>
        /// Setting Checked raises ItemChecked for each item whose state changes, so SettingsChanged
        /// may fire once per item.
        /// </summary>
        private void buttonItemAll_Click(object sender, EventArgs e)
        {
            foreach (ListViewItem item in listViewCategory.Items)
            {
                item.Checked = true;
            }
        }

        private void buttonItemNone_Click(object sender, EventArgs e)
        {
            foreach (ListViewItem item in listViewCategory.Items)
            {
                item.Checked = false;
            }
        }

        private void buttonItemInvert_Click(object sender, EventArgs e)
        {
            foreach (ListViewItem item in listViewCategory.Items)
            {
                item.Checked = !item.Checked;
            }
        }

        /// <summary>
        /// A combo contributes a value only when its SelectedIndex is above 0. Index 0 and -1 leave
        /// that field unset, and the value used is the combo's displayed text.
        /// </summary>
        public ContactViewFilter ContactFilter
        {
            get
            {
                ContactViewFilter filter = new ContactViewFilter();

                if (comboBoxCountry.SelectedIndex > 0)
                {
                    filter.country = comboBoxCountry.Text;
                }
                if (comboBoxState.SelectedIndex > 0)
                {
                    filter.state = comboBoxState.Text;
                }
                if (comboBoxCity.SelectedIndex > 0)
                {
                    filter.city = comboBoxCity.Text;
                }
                if (comboBoxLanguage.SelectedIndex > 0)
                {
                    filter.language = comboBoxLanguage.Text;
                }
                // categories
                if (listViewCategory.CheckedItems.Count == listViewCategory.Items.Count) // all selected
                {
                    filter.categoryIds = null;
                }
                else
                {
                    filter.categoryIds = new List<string>(listViewCategory.CheckedItems.Count);
                    Category cat;
                    foreach (ListViewItem i in listViewCategory.CheckedItems)
                    {
                        // Only items tagged with a Category add an id, so the list can be shorter
                        // than the checked count.
                        cat = i.Tag as Category;
                        if (cat != null)
                        {
                            filter.categoryIds.Add(cat.ItemId);
                        }
                    }
                }
                return filter;
            }
        }

        /// <summary>
        /// Raised after Load for each combo selection change and each category check change.
        /// Handlers receive this control as sender.
        /// </summary>
        public event EventHandler SettingsChanged;

        /// <summary>
        /// Handles the combos' SelectedIndexChanged and forwards the event through SettingsChanged
        /// unless Load is still filling the controls.
        /// </summary>
        private void ContentChanged(object sender, EventArgs e)
        {
            if (ignoreEvents)
                return;

            if (SettingsChanged != null)
            {
                SettingsChanged(this, e);
            }
        }

        /// <summary>
        /// Separate overload because ItemChecked needs an ItemCheckedEventHandler signature. It
        /// applies the same suppression and passes the ItemCheckedEventArgs along.
        /// </summary>
        private void ContentChanged(object sender, ItemCheckedEventArgs e)
        {
            if (ignoreEvents)
                return;

            if (SettingsChanged != null)
            {
                SettingsChanged(this, e);
            }
        }
    }
}
