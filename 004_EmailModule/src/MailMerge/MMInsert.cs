/*
 * Builds the field list by reflection over FolderContactItem. Every public, non-indexed string or
 * DateTime property whose name maps to a COL_ caption in MMStrings becomes an entry, and
 * properties without a caption are left out. Insert and double click both raise FieldInserted with
 * the property name rather than the caption, so the listener receives the raw field name.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace EmailModule
{
    /// <summary>
    /// The mail-merge field list of the compose window: the contact fields that MMStrings
    /// captions (COL_&lt;FIELD&gt;); a double click (or Insert) raises
    /// FieldInserted with the field name.
    /// </summary>
    public class MMInsert : DevExpress.XtraEditors.XtraForm
    {
        public event EventHandler<MergeFieldInsertedEventArgs> FieldInserted;

        private ListBox listFields;

        public MMInsert()
        {
            Text = "Merge fields";
            FormBorderStyle = FormBorderStyle.SizableToolWindow;
            ClientSize = new Size(240, 340);
            listFields = new ListBox();
            listFields.SetBounds(12, 12, 216, 287);
            listFields.DisplayMember = "Caption";
            foreach (PropertyInfo p in typeof(global::BLL.FolderContactItem).GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                // Indexers and properties of any other type are skipped.
                if (p.GetIndexParameters().Length > 0 || !(p.PropertyType == typeof(string) || p.PropertyType == typeof(DateTime)))
                    continue;
                // MMStrings names the fields shorter: BusinessAddressCity is COL_BS_CITY, HomePhone COL_HOME_PHONE.
                string key = p.Name.ToUpperInvariant().Replace("ADDRESS", "").Replace("BUSINESS", "BS_").Replace("HOME", "HOME_").Replace("EMAIL1", "EMAIL")
                    .Replace("COMPANYNAME", "COMPANY").Replace("GENDERSTRING", "GENDER").Replace("SALUTATION", "SALUTAION").Replace("BS_POSTOFFICEBOX", "BS_POSTOFFICFEBOX");
                // The replacements run in order: ADDRESS is removed before BUSINESS becomes BS_,
                // and the BS_POSTOFFICEBOX rule only matches after that step.
                // ResourceManager.GetString returns null for a missing key, so unmapped properties
                // drop out at the check below.
                string caption = MailMerge.MMStrings.ResourceManager.GetString("COL_" + key);
                if (!string.IsNullOrEmpty(caption))
                    listFields.Items.Add(new Field { Name = p.Name, Caption = caption });
            }
            listFields.DoubleClick += (s, e) => insert();
            Button btnInsert = new Button();
            btnInsert.Text = "Insert";
            btnInsert.SetBounds(153, 307, 75, 23);
            btnInsert.Click += (s, e) => insert();
            Controls.Add(listFields);
            Controls.Add(btnInsert);
        }

        /// <summary>
        /// Does nothing when no entry is selected or no handler is attached.
        /// </summary>
        private void insert()
        {
            Field field = listFields.SelectedItem as Field;
            if (field != null && FieldInserted != null)
                FieldInserted(this, new MergeFieldInsertedEventArgs(field.Name));
        }

        /// <summary>
        /// Name is the property name sent with the event. Caption is what the list shows through
        /// DisplayMember.
        /// </summary>
        private class Field
        {
            public string Name { get; set; }
            public string Caption { get; set; }
        }
    }
}
