/*
 * A Windows Forms dialog for creating or editing one Contact. A constructor stores the contact, or
 * a new one with a fresh id, and fills the choice lists. On Load, UpdateView copies the contact's
 * values into the controls. The public getters read the edited values back from the controls, and
 * the save and add buttons hand the contact and this view to the applyChanges delegate before
 * closing. Address parts are kept in the public string fields and edited through modal dialogs
 * that open when an address box gets focus or is clicked. Phone rows and the VoIP grid are stored
 * as labelled rows and a delimited string.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using DevComponents.Editors;
using EvbeBex;
using EvbeBex.ModelClasses;
using Gartarel.Resources;
using System.ComponentModel;
using Gartarel.ContactComponents;
namespace Gartarel.Views
{
  public partial class ContactViewNG : Office2007Form
  {

    /// <summary>
    /// Only EditExisting changes behaviour in the code shown here: on Load it shows the save button
    /// instead of the add button, and both other modes show the add button.
    /// </summary>
    public enum ContactViewModes
    {
      NewContact,
      EditExisting,
      EditNew
    }

    /// <summary>
    /// Signature shared by the callbacks that the buttons raise; they receive the form's contact
    /// object and this view.
    /// </summary>
    public delegate void ContactViewDelegate(Contact contact, ContactViewNG contactView);
    /// <summary>
    /// Invoked by both the save and the add button before the form closes; if it is null the
    /// buttons only close the form.
    /// </summary>
    public ContactViewDelegate applyChanges = null;
    /// <summary>
    /// Invoked by the birthday button; if it is null, clicking that button does nothing.
    /// </summary>
    public ContactViewDelegate ButtonBirthdayClicked = null;
    /// <summary>
    /// Read only in ContactViewNG_Load, so it must be set before the form is shown to decide which
    /// button appears.
    /// </summary>
    public ContactViewModes viewMode = ContactViewModes.NewContact;

    /// <summary>
    /// The contact being shown; it is null only after the parameterless constructor, in which case
    /// UpdateView leaves every control at its designer state.
    /// </summary>
    private Contact contact = null;
    /// <summary>
    /// Holds the last font that either font combo handler applied to the notes selection, or the
    /// form font after a parse failure.
    /// </summary>
    private Font currentTextFormattingFont = null;

    /// <summary>
    /// Builds only the controls: no choice lists are filled and no contact is created.
    /// </summary>
    public ContactViewNG()
    {
      InitializeComponent();
    }

    /// <summary>
    /// Fills the choice lists and starts with an empty contact under a newly created id.
    /// </summary>
    public ContactViewNG(ContactViewModes viewMode)
    {
      InitializeComponent();
      FillInitialValues();
      contact = new Contact(InfoItem.CreateId());
      this.viewMode = viewMode;
    }

    /// <summary>
    /// A null contact is replaced by a new one with a fresh id, so after this constructor contact
    /// is never null.
    /// </summary>
    public ContactViewNG(Contact contact, ContactViewModes viewMode)
    {     
      InitializeComponent();
      FillInitialValues();

      if (contact == null)
      {
        this.contact = new Contact(InfoItem.CreateId());
      }
      else
      {
        this.contact = contact;
      }

      this.viewMode = viewMode;
    }

    /// <summary>
    /// Any exception is logged and the remaining lists stay unfilled, because everything sits in
    /// one try block.
    /// </summary>
    private void FillInitialValues()
    {
      try
      {        
        // The phone type column accepts these labels; UpdateView and GetPhoneNumber use the same
        // Strings constants, so a row label must be one of these items for the combo cell to hold
        // it.
        ColumnPhoneType.Items.AddRange(new object[] { Strings.CONTACT_BUSINESS_TELEPHONE_NAME,
                                                      Strings.CONTACT_BUSINESS_MOBILE_TELEPHONE_NAME,
                                                      Strings.CONTACT_BUSINESS_FAX,
                                                      Strings.CONTACT_CAR_TELEPHONE_NAME,
                                                      Strings.CONTACT_PAGER,
                                                      Strings.CONTACT_PRIVATE_MOBILE_TELEPHONE_NAME,                                                         
                                                      Strings.CONTACT_PRIVATE_TELEPHONE_NAME,
                                                      Strings.CONTACT_PRIMARY_TELEPHONE_NAME });
       

        // Each category item keeps its Category object in Tag, which UpdateView and CategoryId
        // later cast back to read ItemId.
        List<Category> cats = Model.Instance.GetAllContactCategories(Controller.ConfigLocal.GermanLanguage);
        categorieComboBox.BeginUpdate();
        categorieComboBox.Items.Clear();
        foreach (Category c in cats)
        {
          ComboItem item = new ComboItem();
          item.Text = c.Name;
          item.Tag = c;
          categorieComboBox.Items.Add(item);
        }
        categorieComboBox.EndUpdate();

        // The company list only offers suggestions; CompanyName reads the free text of the combo.
        comboBoxCompany.BeginUpdate();
        foreach (string company in Model.Instance.GetAllContactCompanies())
        {
          ComboItem item = new ComboItem();
          item.Text = company;
          comboBoxCompany.Items.Add(item);
        }
        comboBoxCompany.EndUpdate();
        
        // font family combobox
        foreach (FontFamily family in FontFamily.Families)
        {
          comboBoxFont.Items.Add(family.Name);
        }
        // Setting the font combo here can raise its SelectedIndexChanged handler, which applies a
        // font to the notes selection.
        comboBoxFont.Text = this.Font.FontFamily.Name;
        // font size combobox
        comboBoxFontSize.SelectedIndex = 1; // so wie das Control aufgebaut ist, müssen wir den Index nehmen

        foreach (string language in Model.Instance.GetAllContactLanguages())
        {
          comboBoxLanguage.Items.Add(language);
        }

        // The item order here (unknown, male, female) has to match the integer values of
        // Contact.GenderBender, because UpdateView and Gender convert between SelectedIndex and
        // the enum with plain casts.
        comboBoxGnder.Items.Add(Strings.GENDER_UNKNOWN);
        comboBoxGnder.Items.Add(Strings.GENDER_MALE);
        comboBoxGnder.Items.Add(Strings.GENDER_FEMALE);
        comboBoxGnder.SelectedIndex = 0;
      }
      catch (Exception ex) { Debug.WriteLogLine(ex); }      
    }


    /// <summary>
    /// Copies every field of the contact into the controls and the address fields, in one try
    /// block, so an exception part way through is logged and the remaining controls keep their
    /// previous values. It is called from Load.
    /// </summary>
    public void UpdateView()
    {
      try
      {
        if (contact == null) { return; }

        checkBoxPrivateContact.Checked = contact.IsPrivate;
        comboBoxSalutation.Text = contact.Salutation;
        textBoxFirstName.Text = contact.FirstName;
        textBoxLastName.Text = contact.LastName;
        comboBoxTitle.Text = contact.Title;

        // A contact without a category gets the first list entry; otherwise the loop selects the
        // item whose Category has the same ItemId as the one looked up.
        if (string.IsNullOrEmpty(contact.CategoryId))
        {
          if (categorieComboBox.Items.Count > 0)
          {
            categorieComboBox.SelectedIndex = 0;
          }
        }
        else
        {
          Category c = Model.Instance.GetContactCategory(contact.CategoryId);
          // The loop does not stop at a match, so if several items share the ItemId, the last one
          // stays selected.
          foreach (ComboItem item in categorieComboBox.Items)
          {
            Category e = (Category)item.Tag;
            if (e.ItemId == c.ItemId)
            {
              categorieComboBox.SelectedItem = item;
            }
          }
        }

        comboBoxCompany.Text = contact.CompanyName;        

        textBoxEmails.Text = contact.EmailsInfo;
        string url = contact.WebPage;
        if(!String.IsNullOrEmpty(url) && url.StartsWith("http://"))
        {
          url = url.Substring(7);
        }
        textBoxWebsite.Text = url;

        // A row is added for each non-empty number, in the fixed order business, business mobile,
        // fax, car, pager, private mobile, private, primary. Column 0 holds the label text that
        // GetPhoneNumber later matches on.
        if (!String.IsNullOrEmpty(contact.BusinessTelephoneNumber))
        {
          string[] arr = new string[2];
          arr[0] = Strings.CONTACT_BUSINESS_TELEPHONE_NAME;
          arr[1] = contact.BusinessTelephoneNumber;
          dataGridViewPhones.Rows.Add(arr);
        }
        if (!String.IsNullOrEmpty(contact.BusinessMobileTelephoneNumber))
        {
          string[] arr = new string[2];
          arr[0] = Strings.CONTACT_BUSINESS_MOBILE_TELEPHONE_NAME;
          arr[1] = contact.BusinessMobileTelephoneNumber;
          dataGridViewPhones.Rows.Add(arr);
        }
        if (!String.IsNullOrEmpty(contact.BusinessFaxNumber))
        {
          string[] arr = new string[2];
          arr[0] = Strings.CONTACT_BUSINESS_FAX;
          arr[1] = contact.BusinessFaxNumber;
          dataGridViewPhones.Rows.Add(arr);
        }
        if (!String.IsNullOrEmpty(contact.CarTelephoneNumber))
        {
          string[] arr = new string[2];
          arr[0] = Strings.CONTACT_CAR_TELEPHONE_NAME;
          arr[1] = contact.CarTelephoneNumber;
          dataGridViewPhones.Rows.Add(arr);
        }
        if (!String.IsNullOrEmpty(contact.PagerNumber))
        {
          string[] arr = new string[2];
          arr[0] = Strings.CONTACT_PAGER;
          arr[1] = contact.PagerNumber;
          dataGridViewPhones.Rows.Add(arr);
        }
        if (!String.IsNullOrEmpty(contact.PrivateMobileTelephoneNumber))
        {
          string[] arr = new string[2];
          arr[0] = Strings.CONTACT_PRIVATE_MOBILE_TELEPHONE_NAME;
          arr[1] = contact.PrivateMobileTelephoneNumber;
          dataGridViewPhones.Rows.Add(arr);
        }
        if (!String.IsNullOrEmpty(contact.PrivatePhoneNumber))
        {
          string[] arr = new string[2];
          arr[0] = Strings.CONTACT_PRIVATE_TELEPHONE_NAME;
          arr[1] = contact.PrivatePhoneNumber;
          dataGridViewPhones.Rows.Add(arr);
        }
        if (!String.IsNullOrEmpty(contact.PrimaryTelephoneNumber))
        {
          string[] arr = new string[2];
          arr[0] = Strings.CONTACT_PRIMARY_TELEPHONE_NAME;
          arr[1] = contact.PrimaryTelephoneNumber;
          dataGridViewPhones.Rows.Add(arr);
        }

        textBoxBusinessAddress.Text = contact.BusinessAddressInfo;
        
        textBoxPrivateAddress.Text = contact.PrivateAddressInfo;

        // notes

        if(contact.Body != null)
        {
          // A body that begins with the RTF header is loaded as formatted text and any other body
          // as plain text. The Body getter always returns RTF, so plain notes come back wrapped in
          // RTF after an edit.
          if(contact.Body.StartsWith("{\\rtf"))
          {
            this.richTextBoxNotes.Rtf = contact.Body;
          }
          else
          {
            this.richTextBoxNotes.Text = contact.Body;
          }
        }

        // private address
        privateAddressCity = contact.PrivateAddressCity;
        privateAddressCountry = contact.PrivateAddressCountry;
        privateAddressPostalCode = contact.PrivateAddressPostalCode;
        privateAddressState = contact.PrivateAddressState;
        privateAddressStreet = contact.PrivateAddressStreet;

        // business address
        businessAddressCity = contact.BusinessAddressCity;
        businessAddressCountry = contact.BusinessAddressCountry;
        businessAddressPostalCode = contact.BusinessAddressPostalCode;
        businessAddressPostOfficeBox = contact.BusinessAddressPostOfficeBox;
        businessAddressState = contact.BusinessAddressState;
        businessAddressStreet = contact.BusinessAddressStreet;
        
        // other info
        textBoxDepartment.Text = contact.Department;
        textBoxJobTitle.Text = contact.JobTitle;
        comboBoxLanguage.Text = contact.Language;
        textBoxHobby.Text = contact.Hobby;
        // DateTime.MinValue marks "no birthday". It leaves the picker unchecked, and the Birthday
        // getter returns the same value when the picker is unchecked.
        if (contact.Birthday != DateTime.MinValue)
        {
          dateTimePickerBrthday.Value = contact.Birthday;
          dateTimePickerBrthday.Checked = true;
        }
        else
        {
          dateTimePickerBrthday.Checked = false;
        }
        // Casts the enum straight to an index, so a value outside 0 to 2 raises an exception that
        // the outer catch logs.
        comboBoxGnder.SelectedIndex = (int)contact.Gender;

        // Rebuilds the VoIP grid from the stored delimited string through the setter below.
        PhoneChatInfoString = contact.PhoneChatInfo;

        // custom fields
        customFieldControl.Contact = contact;

      }
      catch (Exception ex) { Debug.WriteLogLine(ex); }
    }

    /// <summary>
    /// Passes the custom field values straight through from the embedded control, which UpdateView
    /// gives the contact.
    /// </summary>
    public Dictionary<string, Object> CustomValues
    {
      get { return customFieldControl.CustomValues; }
    }   


    /// <summary>
    /// Serialises the VoIP grid: each cell value is followed by ':' and each row by ';'. Null
    /// values in the third and fourth columns become "true" and "false", and any other null becomes
    /// an empty string. A row (Skype, "abc", null, null) turns into "Skype:abc:true:false:;".
    /// </summary>
    public string PhoneChatInfoString
    {
      get
      {
        try
        {
          String sReturn = "";
          foreach (DataGridViewRow row in dataGridViewVoIP.Rows)
          {
            int cellCounter = 0;
            foreach (DataGridViewCell cell in row.Cells)
            {
              Object o = cell.Value;
              if (cellCounter == 2)
              {
                if (o == null) { o = "true"; }
              }
              else if (cellCounter == 3)
              {
                if (o == null) { o = "false"; }
              }
              sReturn += o + ":";
              cellCounter++;
            }
            sReturn += ";";
          }
          return sReturn;
        }
        catch (Exception ex) { Debug.WriteLogLine(ex); return ""; }
      }
      // Replaces all grid rows. A null value leaves the grid empty; otherwise every ';'-separated
      // part is split on ':' into cells.
      set
      {
        try
        {
          dataGridViewVoIP.Rows.Clear();
          if (value == null) { return; }
          string[] rows = value.Split(new char[] { ';' });
          foreach (string row in rows)
          {
            string[] cells = row.Split(new char[] { ':' });
            // A row is kept only with at least four parts and a non-empty protocol and handle. So
            // the empty part after the last ';' is dropped, and so is a serialised blank row such
            // as "::true:false:" because its first field is empty.
            if (cells.Length >= 4 && !String.IsNullOrEmpty(cells[0]) && !String.IsNullOrEmpty(cells[1]))
            {
              dataGridViewVoIP.Rows.Add(cells);
            }
          }
        }
        catch (Exception ex) { Debug.WriteLogLine(ex); }
      }
    }

    public Contact Contact
    {
      get { return contact; }
    }

    public string FirstName
    {
      get { return textBoxFirstName.Text; }
    }

    public string LastName
    {
      get { return textBoxLastName.Text; }
    }

    /// <summary>
    /// Returns the Tag category's ItemId, or the literal "default" when no item is selected.
    /// </summary>
    public string CategoryId
    {
      get
      {
        if (categorieComboBox.SelectedItem != null)
        {
          return ((Category)((ComboItem)categorieComboBox.SelectedItem).Tag).ItemId;
        }
        else
        {
          return "default";
        }
      }
    }

    public bool IsPrivate
    {
      get { return checkBoxPrivateContact.Checked; }
    }

    /// <summary>
    /// Always returns RTF markup, even when the notes were loaded as plain text.
    /// </summary>
    public string Body
    {
      get { return richTextBoxNotes.Rtf; }
    }

    public string Title
    {
      get { return comboBoxTitle.Text; }
    }

    public string Salutation
    {
      get { return comboBoxSalutation.Text; }
    }

    public string WebPage
    {
      get { return textBoxWebsite.Text; }
    }


    public string Language
    {
      get { return comboBoxLanguage.Text; }
    }

    public string Hobby
    {
      get { return textBoxHobby.Text; }
    }

    public string CompanyName
    {
      get { return comboBoxCompany.Text; }
    }
    public string JobTitle
    {
      get { return textBoxJobTitle.Text; }
    }
    public string Department
    {
      get { return textBoxDepartment.Text; }
    }
    /// <summary>
    /// Casts SelectedIndex to the enum, so an empty selection (-1) gives an undefined enum value.
    /// </summary>
    public Contact.GenderBender Gender
    {
      get { return (Contact.GenderBender)this.comboBoxGnder.SelectedIndex; }
    }
    /// <summary>
    /// An unchecked picker yields DateTime.MinValue, the same "no birthday" marker that UpdateView
    /// checks for.
    /// </summary>
    public DateTime Birthday
    {
      get
      {
        if (dateTimePickerBrthday.Checked)
        {
          return dateTimePickerBrthday.Value;
        }
        else
        {
          return DateTime.MinValue;
        }
      }
    }


    /// <summary>
    /// Scans the phone grid top to bottom and returns the number of the first row whose label
    /// equals phoneName and whose number cell is not null. With duplicate labels the first row
    /// wins, and "" is returned when there is no match or an exception is logged.
    /// </summary>
    private string GetPhoneNumber(string phoneName)
    {
      try
      {
        foreach (DataGridViewRow row in dataGridViewPhones.Rows)
        {
          object o1 = row.Cells[0].Value;
          object o2 = row.Cells[1].Value;
          if ((o1 != null && o1.ToString() == phoneName) && (o2 != null))
          {
            return o2.ToString();
          }
        }
        return "";
      }
      catch (Exception ex) { Debug.WriteLogLine(ex); return ""; }
    }
    /// <summary>
    /// Each phone property looks up its own label in the grid through GetPhoneNumber, so it returns
    /// "" when the user removed that row.
    /// </summary>
    public string PrimaryTelephoneNumber
    {
      get
      {
        return GetPhoneNumber(Strings.CONTACT_PRIMARY_TELEPHONE_NAME);
      }
    }
    public string PrivatePhoneNumber
    {
      get
      {
        return GetPhoneNumber(Strings.CONTACT_PRIVATE_TELEPHONE_NAME);
      }
    }
    public string PrivateMobileTelephoneNumber
    {
      get
      {
        return GetPhoneNumber(Strings.CONTACT_PRIVATE_MOBILE_TELEPHONE_NAME);
      }
    }
    public string BusinessFaxNumber
    {
      get
      {
        return GetPhoneNumber(Strings.CONTACT_BUSINESS_FAX);
      }
    }
    public string BusinessMobileTelephoneNumber
    {
      get
      {
        return GetPhoneNumber(Strings.CONTACT_BUSINESS_MOBILE_TELEPHONE_NAME);
      }
    }
    public string BusinessTelephoneNumber
    {
      get
      {
        return GetPhoneNumber(Strings.CONTACT_BUSINESS_TELEPHONE_NAME);
      }
    }
    public string CarTelephoneNumber
    {
      get
      {
        return GetPhoneNumber(Strings.CONTACT_CAR_TELEPHONE_NAME);
      }
    }
    public string PagerNumber
    {
      get
      {
        return GetPhoneNumber(Strings.CONTACT_PAGER);
      }
    }

    /// <summary>
    /// Each email getter parses the whole email text box again through a temporary Contact, because
    /// the box holds all addresses in the formatted EmailsInfo form.
    /// </summary>
    public string Email1Address
    {
      get
      {
        Contact tmpContact = new Contact("");
        tmpContact.FillFromEmails(textBoxEmails.Text);
        return tmpContact.Email1Address;
      }
    }

    public string Email2Address
    {
      get
      {
        Contact tmpContact = new Contact("");
        tmpContact.FillFromEmails(textBoxEmails.Text);
        return tmpContact.Email2Address;
      }
    }

    public string Email3Address
    {
      get
      {
        Contact tmpContact = new Contact("");
        tmpContact.FillFromEmails(textBoxEmails.Text);
        return tmpContact.Email3Address;
      }
    }

    public string BusinessAddress
    {
      get
      {
        return textBoxBusinessAddress.Text;
      }
    }

    public string PrivateAddress
    {
      get
      {
        return textBoxPrivateAddress.Text;
      }
    }

    /// <summary>
    /// Formats the five business-side numbers (fax, business mobile, business phone, pager, car)
    /// from the grid by passing them through a temporary Contact and returning its info string.
    /// </summary>
    public string PhoneNumbersBusiness
    {
      get
      {
        Contact tmpContact = new Contact("");
        tmpContact.BusinessFaxNumber = this.BusinessFaxNumber;
        tmpContact.BusinessMobileTelephoneNumber = this.BusinessMobileTelephoneNumber;
        tmpContact.BusinessTelephoneNumber = this.BusinessTelephoneNumber;
        tmpContact.PagerNumber = this.PagerNumber;
        tmpContact.CarTelephoneNumber = this.CarTelephoneNumber;
        return tmpContact.PhoneNumbersBusinessInfo;
      }
    }

    /// <summary>
    /// Same as above for the three private-side numbers: primary, private and private mobile.
    /// </summary>
    public string PhoneNumbersPrivate
    {
      get
      {
        Contact tmpContact = new Contact("");
        tmpContact.PrimaryTelephoneNumber = this.PrimaryTelephoneNumber;
        tmpContact.PrivatePhoneNumber = this.PrivatePhoneNumber;
        tmpContact.PrivateMobileTelephoneNumber = this.PrivateMobileTelephoneNumber;
        return tmpContact.PhoneNumbersPrivateInfo;
      }
    }
    public string Email
    {
      get
      {
        return textBoxEmails.Text;
      }
    }

    /// <summary>
    /// Fills the controls first, then shows exactly one of the two confirm buttons depending on
    /// viewMode.
    /// </summary>
    private void ContactViewNG_Load(object sender, EventArgs e)
    {
      UpdateView();

      if (viewMode == ContactViewModes.EditExisting)
      {
        buttonSaveContact.Visible = true;
        buttonAddContact.Visible = false;        
      }
      else
      {
        buttonAddContact.Visible = true;
        buttonSaveContact.Visible = false;               
      }

      // Sets both focus and ActiveControl so the salutation box has the input focus when the form
      // opens.
      comboBoxSalutation.Focus();
      this.ActiveControl = comboBoxSalutation;
    }

    /// <summary>
    /// The font, size and colour tools are enabled only while focus is inside the notes panel; the
    /// Leave handler disables them again.
    /// </summary>
    private void panelNotes_Enter(object sender, EventArgs e)
    {
      comboBoxFont.Enabled = true;
      comboBoxFontSize.Enabled = true;
      colorPickerButton.Enabled = true;
    }

    private void panelNotes_Leave(object sender, EventArgs e)
    {
      comboBoxFont.Enabled = false;
      comboBoxFontSize.Enabled = false;
      colorPickerButton.Enabled = false;
    }

    /// <summary>
    /// Recolours only the current notes selection, or the insertion point's formatting when nothing
    /// is selected.
    /// </summary>
    private void chooseColorToolStripMenuItem_Click(object sender, EventArgs e)
    {
      this.richTextBoxNotes.SelectionColor = colorPickerButton.SelectedColor;
    }

    /// <summary>
    /// Both font handlers build the font from both combos, so changing either one applies the pair.
    /// A size that float.Parse rejects, or a font that cannot be created, falls back to the form's
    /// font.
    /// </summary>
    void toolStripComboBoxFont_SelectedIndexChanged(object sender, System.EventArgs e)
    {
      try
      {
        float size = float.Parse(comboBoxFontSize.Text);
        Font font = new Font(comboBoxFont.Text, size);
        currentTextFormattingFont = font;
        this.richTextBoxNotes.SelectionFont = font;
      }
      catch (Exception)
      {
        currentTextFormattingFont = this.Font;
        this.richTextBoxNotes.SelectionFont = this.Font;
      }
    }

    /// <summary>
    /// Identical to the font family handler; it is wired to the size combo.
    /// </summary>
    void toolStripComboBoxFontSize_SelectedIndexChanged(object sender, System.EventArgs e)
    {
      try
      {
        float size = float.Parse(comboBoxFontSize.Text);
        Font font = new Font(comboBoxFont.Text, size);
        currentTextFormattingFont = font;
        this.richTextBoxNotes.SelectionFont = font;
      }
      catch (Exception)
      {
        currentTextFormattingFont = this.Font;
        this.richTextBoxNotes.SelectionFont = this.Font;
      }
    }

    /// <summary>
    /// The Tab and mouse entry points share one implementation; the mouse position decides later
    /// how focus moves on.
    /// </summary>
    private void HandleMultilineBoxActivatedTAB(object sender, EventArgs e)
    {
      this.HandleMultilineBoxActivated(sender);
    }

    private void HandleMultilineBoxActivatedMOUSE(object sender, EventArgs e)
    {
      this.HandleMultilineBoxActivated(sender);
    }

    /// <summary>
    /// Opens the edit dialog that matches the activated box, writes the accepted values back, then
    /// moves focus. A temporary Contact named "tmp" is used only to format the parts into the
    /// display text.
    /// </summary>
    private void HandleMultilineBoxActivated(Object sender)
    {
      Contact c = new Contact("tmp");
      bool moveToNextTabElement = false;

      if (sender == textBoxBusinessAddress)
      {
        // When the mouse is outside the box, entry is taken to be by keyboard and focus moves on
        // to the next field. A click inside clears the active control, so the box does not keep
        // focus after the dialog closes.
        Rectangle r = textBoxBusinessAddress.Parent.RectangleToScreen(textBoxBusinessAddress.Bounds);
        Point p = Control.MousePosition;
        moveToNextTabElement = !(r.Contains(p));

        // The business box opens the EditPrivateAddress dialog, which also carries a PO box, and
        // is primed from the business fields rather than from the text box.
        Gartarel.Dialogs.EditPrivateAddress dlg = new Gartarel.Dialogs.EditPrivateAddress();

        dlg.Street = this.businessAddressStreet;
        dlg.POBox = this.businessAddressPostOfficeBox;
        dlg.PostalCode = this.businessAddressPostalCode;
        dlg.City = this.businessAddressCity;
        dlg.Country = this.businessAddressCountry;
        dlg.State = this.businessAddressState;
        DialogResult dlgResult = dlg.ShowDialog();

        // On OK both the stored parts and the displayed text are replaced; on any other result
        // nothing changes.
        if (dlgResult == DialogResult.OK)
        {
          c.BusinessAddressStreet = dlg.Street;
          c.BusinessAddressPostOfficeBox = dlg.POBox;
          c.BusinessAddressPostalCode = dlg.PostalCode;
          c.BusinessAddressCity = dlg.City;
          c.BusinessAddressCountry = dlg.Country;
          c.BusinessAddressState = dlg.State;
          this.businessAddressStreet = dlg.Street;
          this.businessAddressPostalCode = dlg.PostalCode;
          this.businessAddressCity = dlg.City;
          this.businessAddressCountry = dlg.Country;
          this.businessAddressState = dlg.State;
          this.businessAddressPostOfficeBox = dlg.POBox;
          textBoxBusinessAddress.Text = c.BusinessAddressInfo;
        }

        // From the business address, keyboard navigation continues to the private address box.
        if (moveToNextTabElement)
        {
          this.ActiveControl = textBoxPrivateAddress;
        }
        else
        {
          this.ActiveControl = null;
        }
      }
      else if (sender == textBoxPrivateAddress)
      {
        Rectangle r = textBoxPrivateAddress.Parent.RectangleToScreen(textBoxPrivateAddress.Bounds);
        Point p = Control.MousePosition;
        moveToNextTabElement = !(r.Contains(p));

        // The private box opens the EditAddress dialog, which has no PO box field; on OK its parts
        // update the private fields and text, and keyboard navigation then moves to the notes.
        Gartarel.Dialogs.EditAddress dlg = new Gartarel.Dialogs.EditAddress();

        dlg.Street = this.privateAddressStreet;        
        dlg.PostalCode = this.privateAddressPostalCode;
        dlg.City = this.privateAddressCity;
        dlg.Country = this.privateAddressCountry;
        dlg.State = this.privateAddressState;
        DialogResult dlgResult = dlg.ShowDialog();

        if (dlgResult == DialogResult.OK)
        {
          c.PrivateAddressStreet = dlg.Street;
          c.PrivateAddressPostalCode = dlg.PostalCode;
          c.PrivateAddressCity = dlg.City;
          c.PrivateAddressCountry = dlg.Country;
          c.PrivateAddressState = dlg.State;
          this.privateAddressStreet = dlg.Street;
          this.privateAddressPostalCode = dlg.PostalCode;
          this.privateAddressCity = dlg.City;
          this.privateAddressCountry = dlg.Country;
          this.privateAddressState = dlg.State;
          textBoxPrivateAddress.Text = c.PrivateAddressInfo;
        }


        if (moveToNextTabElement)
        {
          this.ActiveControl = richTextBoxNotes;
        }
        else
        {
          this.ActiveControl = null;
        }
      }
      else if (sender == textBoxEmails)
      {
        Rectangle r = textBoxEmails.Parent.RectangleToScreen(textBoxEmails.Bounds);
        Point p = Control.MousePosition;
        moveToNextTabElement = !(r.Contains(p));

        Gartarel.Dialogs.EditEmails dlg = new Gartarel.Dialogs.EditEmails();
        // The current text is parsed into up to three addresses to prime the dialog; on OK the box
        // is rewritten in the formatted EmailsInfo form, and keyboard navigation moves to the
        // website box.
        c.FillFromEmails(this.textBoxEmails.Text);
        dlg.Email1 = c.Email1Address;
        dlg.Email2 = c.Email2Address;
        dlg.Email3 = c.Email3Address;
        DialogResult dlgResult = dlg.ShowDialog();

        if (dlgResult == DialogResult.OK)
        {
          c.Email1Address = dlg.Email1;
          c.Email2Address = dlg.Email2;
          c.Email3Address = dlg.Email3;
          textBoxEmails.Text = c.EmailsInfo;
        }

        if (moveToNextTabElement)
        {
          this.ActiveControl = textBoxWebsite;
        }
        else
        {
          this.ActiveControl = null;
        }       
      }
    }



    private void buttonCancel_Click(object sender, EventArgs e)
    {
      this.Close();
    }

    /// <summary>
    /// Hands the form's contact object and this view to applyChanges, then closes. The designer
    /// also gives this button DialogResult OK.
    /// </summary>
    private void buttonSaveContact_Click(object sender, EventArgs e)
    {
      if (applyChanges != null)
      {
        applyChanges.Invoke(contact, this);
      }
      this.Close();
    }

    /// <summary>
    /// Behaves like the save button; the two differ only in which one Load makes visible.
    /// </summary>
    private void buttonAddContact_Click(object sender, EventArgs e)
    {
      if (applyChanges != null)
      {
        applyChanges.Invoke(contact, this);
      }
      this.Close();
    }

    /// <summary>
    /// Passes the contact and this view to the birthday callback, if one is set.
    /// </summary>
    private void buttonBirthday_Click(object sender, EventArgs e)
    {
      if (ButtonBirthdayClicked != null)
      {
        ButtonBirthdayClicked.Invoke(contact, this);
      }
    }

    /// <summary>
    /// The birthday button is enabled only while the picker's checkbox is ticked; this is
    /// re-evaluated on mouse release over the picker.
    /// </summary>
    private void dateTimePickerBrthday_MouseUp(object sender, MouseEventArgs e)
    {
      buttonBirthday.Enabled = dateTimePickerBrthday.Checked;
    }

    /// <summary>
    /// Copies the address as stored on the contact object, not the parts edited in this view since
    /// it opened.
    /// </summary>
    private void buttonBusinessAddress_Click(object sender, EventArgs e)
    {
      Clipboard.SetText(contact.BusinessAddressInfo);
    }

    private void buttonItemCopyBusiness_Click(object sender, EventArgs e)
    {
      Clipboard.SetText(contact.BusinessAddressInfo);
    }

    /// <summary>
    /// Builds "&lt;salutation&gt; &lt;first&gt; &lt;last&gt;" plus a CRLF line break ahead of the
    /// business address, all taken from the contact object.
    /// </summary>
    private void buttonItemCopyBusinessFull_Click(object sender, EventArgs e)
    {
      String copiedText = contact.Salutation + " " + contact.FirstName + " " + contact.LastName + "\r\n";
      copiedText += contact.BusinessAddressInfo;
      Clipboard.SetText(copiedText);
    }

    /// <summary>
    /// Copies the five business parts into the private fields and refreshes the private box; the PO
    /// box is left out because the private address has none.
    /// </summary>
    private void buttonItemCopyBusinessToPrivate_Click(object sender, EventArgs e)
    {
      Contact tmp = new Contact("");
      tmp.PrivateAddressStreet = this.businessAddressStreet;
      tmp.PrivateAddressPostalCode = this.businessAddressPostalCode;
      tmp.PrivateAddressCity = this.businessAddressCity;
      tmp.PrivateAddressCountry = this.businessAddressCountry;
      tmp.PrivateAddressState = this.businessAddressState;
      this.privateAddressStreet = this.businessAddressStreet;
      this.privateAddressPostalCode = this.businessAddressPostalCode;
      this.privateAddressCity = this.businessAddressCity;
      this.privateAddressCountry = this.businessAddressCountry;
      this.privateAddressState = this.businessAddressState;

      textBoxPrivateAddress.Text = tmp.PrivateAddressInfo;
    }

    private void buttonPrivateAddress_Click(object sender, EventArgs e)
    {
      Clipboard.SetText(contact.PrivateAddressInfo);
    }

    private void buttonItemCopyPrivate_Click(object sender, EventArgs e)
    {
      Clipboard.SetText(contact.PrivateAddressInfo);
    }

    private void buttonItemCopyPrivateFull_Click(object sender, EventArgs e)
    {
      String copiedText = contact.Salutation + " " + contact.FirstName + " " + contact.LastName + "\r\n";
      copiedText += contact.PrivateAddressInfo;
      Clipboard.SetText(copiedText);
    }

    /// <summary>
    /// Copies the five private parts over the business ones; the business PO box is kept and still
    /// appears in the rebuilt text.
    /// </summary>
    private void buttonItemCopyPrivateToBusiness_Click(object sender, EventArgs e)
    {
      Contact tmp = new Contact("");
      tmp.BusinessAddressStreet = this.privateAddressStreet;
      tmp.BusinessAddressPostalCode = this.privateAddressPostalCode;
      tmp.BusinessAddressCity = this.privateAddressCity;
      tmp.BusinessAddressCountry = this.privateAddressCountry;
      tmp.BusinessAddressState = this.privateAddressState;
      tmp.BusinessAddressPostOfficeBox = this.businessAddressPostOfficeBox;

      this.businessAddressStreet = this.privateAddressStreet;
      this.businessAddressPostalCode = this.privateAddressPostalCode;
      this.businessAddressCity = this.privateAddressCity; 
      this.businessAddressCountry = this.privateAddressCountry;
      this.businessAddressState = this.privateAddressState;

      textBoxBusinessAddress.Text = tmp.BusinessAddressInfo;
    }

    /// <summary>
    /// Raised by the edit custom fields button, with this view as sender.
    /// </summary>
    public event System.EventHandler EditCustomFieldsClicked;

    /// <summary>
    /// Does nothing when no handler is attached.
    /// </summary>
    private void buttonEditCustomFields_Click(object sender, EventArgs e)
    {      
      if (EditCustomFieldsClicked != null)
      {
        EditCustomFieldsClicked(this, new EventArgs());
      }
    }
  }
}
