/*
 * A form that imports mail from the local Outlook profile into the email database. On load it
 * reads the Outlook folder tree through interop into a checkable tree list, and fills the
 * destination local folders and the target accounts. Checking a node cascades to its subtree. The
 * import button collects the checked folders and copies the chosen account, folder and unread flag
 * into fields. A BackgroundWorker then turns each Outlook mail item into an .eml file plus a
 * database row. When the worker ends, the controls are re-enabled and UnreadRefreshNeded is
 * raised.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;

using DevExpress.XtraEditors;
using BLL.Trace;
using Outlook = Microsoft.Office.Interop.Outlook;

using EmailModule;
using EmailModule.Res;
using EmailModule.EmailDB.BLL;
using Rebex.Mail;
using DevExpress.XtraTreeList.Nodes;
using System.Collections.Generic;

namespace OutlookEmailImport
{
  public partial class OutlookImportView : DevExpress.XtraEditors.XtraForm
  {
    /// <summary>
    /// Backing delegate for UnreadRefreshNeded; it is invoked with a null sender after every import
    /// run, whether it completed or was cancelled.
    /// </summary>
    private EventHandler unreadRefreshNeded;
    public event EventHandler UnreadRefreshNeded { add { unreadRefreshNeded += value; } remove { unreadRefreshNeded -= value; } }

    /// <summary>
    /// Local import root handed to CheckFileSystem when deciding which Outlook subfolders are
    /// offered.
    /// </summary>
    private string topFolder;
    /// <summary>
    /// These three are copied from the controls in simpleButton1_Click before the worker starts, so
    /// the worker thread reads fields instead of touching controls.
    /// </summary>
    private int targetFolderId;
    private int targetAccountId;
    private bool markAsUnread;
    /// <summary>
    /// True while CheckSubNodes is cascading, so nested AfterCheckNode calls return at once.
    /// </summary>
    private bool isAutoChecking = false;

    public OutlookImportView()
    {
      topFolder = Path.Combine(EmailApp.Instance.MailDataLocalFolders, Strings.IMPORT_FOLDER_NAME);
      
      InitializeComponent();
      Utility.ClearTempFolder(EmailApp.Instance);
    }

    private void OutlookImportView_Load(object sender, EventArgs e)
    {
      try
      {
        // GetOutlookFolders logs failures and returns whatever it collected, possibly an empty
        // list, in which case the import button is disabled below.
        BindingList<MAPIFolderWrap> mailFolders = GetOutlookFolders();

        treeList1.DataSource = mailFolders;
        treeList1.ExpandAll();

        if (mailFolders.Count == 0)
        {
          this.simpleButton1.Enabled = false;
        }

        fillTargetFolders();
        fillTargetAccounts();
      }
      catch (Exception exc)
      {
        Tracer.Instance.WriteLine(exc.ToString(), Tracer.MessageTypes.Error);
      }
    }

    private void fillTargetFolders()
    {
      List<ComboObject> folders = DataHandling.getLocalFolders();
      this.lbcDestinationFolder.DataSource = folders;
    }

    private void fillTargetAccounts()
    {
      List<MailAccount> accounts = DataHandling.getAccountList();
      List<ComboObject> comboObjects = new List<ComboObject>();
      // IMAP accounts are left out; a final entry with the imported-account id lets mail be kept
      // unassigned to any account.
      foreach (MailAccount account in accounts)
      {
        if (account.IsImap == false)
        {
          comboObjects.Add(new ComboObject(account.AccountId, account.AccountName));
        }
      }
      comboObjects.Add(new ComboObject(EmailModule.EmailDB.BLL.Constants.ImportedAccountId, EmailModule.Res.Strings.IMPORT_DONT_ASSIGN));
      this.comboAccount.DataSource = comboObjects;
    }

    /// <summary>
    /// Top-level session folders are always listed, with no mail-type check, and their subtrees are
    /// searched by AddSubFolders. folderIds drops a folder whose wrap ID was already listed. Any
    /// exception ends the walk early with the folders gathered so far.
    /// </summary>
    public BindingList<MAPIFolderWrap> GetOutlookFolders()
    {
      BindingList<MAPIFolderWrap> mailFolders = new BindingList<MAPIFolderWrap>();
      HashSet<string> folderIds = new HashSet<string>();
      try
      {
        Outlook.Application myOutlookApp = new Outlook.Application();
        Outlook.MAPIFolder rootFolder;
        MAPIFolderWrap mainFolderWrap;

        foreach (Outlook.MAPIFolder folder in myOutlookApp.Session.Folders)
        {
          rootFolder = folder;
          mainFolderWrap = new MAPIFolderWrap(rootFolder, null);

          if (!folderIds.Contains(mainFolderWrap.ID))
          {
            mailFolders.Add(mainFolderWrap);
            folderIds.Add(mainFolderWrap.ID);
            AddSubFolders(mainFolderWrap, mailFolders, folderIds);
          }
        }
      }
      catch (Exception exc)
      {
        Tracer.Instance.WriteLine("OutlookImportView_GetOutlookFolders(): " + exc.Message, Tracer.MessageTypes.Error);
      }
      return mailFolders;
    }

    private void AddSubFolders(MAPIFolderWrap mainFolder, BindingList<MAPIFolderWrap> mailFolders, HashSet<string> folderIds)
    {
      if (mainFolder.OutlookFolder.Folders == null || mainFolder.OutlookFolder.Folders.Count == 0)
      {
        return;
      }
      MAPIFolderWrap subFolderWrap;
      foreach (Outlook.MAPIFolder subFolder in mainFolder.OutlookFolder.Folders)
      {
        subFolderWrap = new MAPIFolderWrap(subFolder, mainFolder);

        if (!folderIds.Contains(subFolderWrap.ID))
        {
          // A subfolder is listed only if its default item type is mail, its wrap is valid and it
          // passes CheckFileSystem. Its children are searched even when it is not listed, so a
          // mail folder below a non-mail folder can still appear.
          if (subFolder.DefaultItemType == Outlook.OlItemType.olMailItem && subFolderWrap.IsValid && subFolderWrap.CheckFileSystem(topFolder))
          {
            mailFolders.Add(subFolderWrap);
            folderIds.Add(subFolderWrap.ID);
          }
          AddSubFolders(subFolderWrap, mailFolders, folderIds);
        }
      }
    }

    /// <summary>
    /// Checking or unchecking a node gives every descendant the same state, with the wait cursor
    /// shown during the cascade.
    /// </summary>
    private void treeList1_AfterCheckNode(object sender, DevExpress.XtraTreeList.NodeEventArgs e)
    {
      try
      {
        if (this.isAutoChecking)
        {
          return;
        }
        this.Cursor = Cursors.WaitCursor;
        this.isAutoChecking = true;
        CheckSubNodes(e.Node, e.Node.Checked);
        this.isAutoChecking = false;
      }
      catch (Exception exc)
      {
        Tracer.Instance.WriteLine(exc.ToString(), Tracer.MessageTypes.Error);
      }
      finally
      {
        this.Cursor = Cursors.Default;
      }
    }

    private void CheckSubNodes(TreeListNode node, bool value)
    {
      if (node.Nodes == null || node.Nodes.Count == 0)
      {
        return;
      }
      foreach (TreeListNode childNode in node.Nodes)
      {
        childNode.Checked = value;
        CheckSubNodes(childNode, value);
      }
    }

    /// <summary>
    /// Depth-first walk that adds the data record of every checked node, parents and children
    /// alike. Each folder is imported separately from its own Items.
    /// </summary>
    private void GetAllCheckedWraps(List<MAPIFolderWrap> checkedWraps, TreeListNodes nodes)
    {
      if (nodes == null || nodes.Count == 0)
      {
        return;
      }
      foreach (TreeListNode node in nodes)
      {
        if (node.Checked)
        {
          checkedWraps.Add((MAPIFolderWrap)(this.treeList1.GetDataRecordByNode(node)));
        }
        GetAllCheckedWraps(checkedWraps, node.Nodes);
      }
    }

    /// <summary>
    /// Sums ItemCount over all selected folders so progress is a share of the whole selection, then
    /// imports folder by folder while importedItems accumulates by ref. Example: folders of 30 and
    /// 70 items give a total of 100. The first item of the second folder reports 30 percent.
    /// </summary>
    private object DoImport(List<MAPIFolderWrap> warps, BackgroundWorker worker, DoWorkEventArgs e)
    {
      int importedItems = 0;
      try
      {
        if (worker.CancellationPending)
        {
          e.Cancel = true;
          return importedItems;
        }
        int itemCount = 0;
        foreach (MAPIFolderWrap wrap in warps)
        {
          itemCount += wrap.ItemCount;
        }

        importedItems = 0;
        foreach (MAPIFolderWrap wrap in warps)
        {
          DoImportFolder(itemCount, ref importedItems, wrap, worker, e);
        }
        return importedItems;
      }
      catch (Exception exc)
      {
        // Any exception marks the run as cancelled, so the completion handler shows the aborted
        // text.
        MessageBox.Show(exc.ToString());
        e.Cancel = true;
        return importedItems;
      }
    }

    /// <summary>
    /// Mail for the imported-account id goes to MailDataImport. Otherwise it goes to a subfolder of
    /// MailDataRoot named after the account's mail address.
    /// </summary>
    private void DoImportFolder(int itemCount, ref int importedItems, MAPIFolderWrap wrap, BackgroundWorker worker, DoWorkEventArgs e)
    {
      EmailModule.EmailDB.BLL.MailAccount targetAccount = EmailModule.EmailDB.BLL.DataHandling.getAccountById(this.targetAccountId);

      string emailSaveLocation = "";
      if (this.targetAccountId == EmailModule.EmailDB.BLL.Constants.ImportedAccountId)
      {
        EmailModule.EmailDB.BLL.DataHandling.getImportedAccountId();
        emailSaveLocation = EmailApp.Instance.MailDataImport;
      }
      else
        emailSaveLocation = Path.Combine(EmailApp.Instance.MailDataRoot, targetAccount.MailAddress);

      int i = 0;
      foreach (object item in wrap.OutlookFolder.Items)
      {
        // Non-mail items are skipped but still counted in importedItems and progress. Cancellation
        // is checked only before each mail item, so the current mail always finishes.
        if (item is Microsoft.Office.Interop.Outlook.MailItem)
        {
          if (worker.CancellationPending)
          {
            e.Cancel = true;
            return;
          }
          DoImportSingleMail(emailSaveLocation, (Microsoft.Office.Interop.Outlook.MailItem)item, i++);
        }
        backgroundWorker1.ReportProgress((int)((float)importedItems / (float)itemCount * 100.0f));
        importedItems++;
      }
    }

    /// <summary>
    /// Rebuilds an Outlook mail as a Rebex MailMessage and saves it as "{accountId}_{guid}.eml", so
    /// file names never collide. The database row is then created by reading that file back. An
    /// exception is logged and only this mail is skipped; the folder loop continues.
    /// </summary>
    private void DoImportSingleMail(string emailSaveLocation, Microsoft.Office.Interop.Outlook.MailItem olMail, int lfdNr)
    {
      try
      {

        MailMessage newMail = new MailMessage();
        foreach (Microsoft.Office.Interop.Outlook.Attachment attachment in olMail.Attachments)
        {
          // Each attachment goes through a temp file named after the attachment and is deleted
          // right after it is added.
          string tempFile = Path.Combine(Path.GetTempPath(), Path.GetFileName(attachment.FileName));
          attachment.SaveAsFile(tempFile);
          Rebex.Mail.Attachment newAttachment = new Rebex.Mail.Attachment(tempFile);
          newMail.Attachments.Add(newAttachment);
          File.Delete(tempFile);
        }

        if (!String.IsNullOrEmpty(olMail.BCC))
        {
          String[] bcc = olMail.BCC.Split(new string[] { ";", "," }, StringSplitOptions.RemoveEmptyEntries);
          foreach (String s in bcc)
          { newMail.Bcc.Add(s.Trim()); }
        }
        if (!String.IsNullOrEmpty(olMail.CC))
        {
          String[] cc = olMail.CC.Split(new string[] { ";", "," }, StringSplitOptions.RemoveEmptyEntries);
          foreach (String s in cc)
          { newMail.CC.Add(s.Trim()); }
        }
        if (!String.IsNullOrEmpty(olMail.To))
        {
          String[] to = olMail.To.Split(new string[] { ";", "," }, StringSplitOptions.RemoveEmptyEntries);
          foreach (String s in to)
          { newMail.To.Add(s.Trim()); }
        }

        string senderEmail = "";
        string senderName = "";
        GetOutlookSenderInfo(olMail, out senderEmail, out senderName);
        // A From address is added only when at least the email or the name could be read.
        if (senderEmail != "" || senderName != "")
        {
          newMail.From.Add(new Rebex.Mime.Headers.MailAddress(senderEmail, senderName));
        }

        // Only one body is kept: the HTML body for HTML-format mail, otherwise the plain text.
        if (olMail.BodyFormat == Outlook.OlBodyFormat.olFormatHTML)
          newMail.BodyHtml = olMail.HTMLBody;
        else
          newMail.BodyText = olMail.Body;

        newMail.Date = new Rebex.Mime.Headers.MailDateTime(olMail.ReceivedTime);

        if (olMail.Subject != null)
          newMail.Subject = olMail.Subject;

        string mailFileName = String.Format("{0}_{1}.eml", this.targetAccountId, Guid.NewGuid());
        string mailPath = Path.Combine(emailSaveLocation, mailFileName);
        newMail.Save(mailPath);

        Email dbMail = new Email();
        dbMail.ReadFromfile(mailPath, mailFileName, this.targetAccountId, this.targetFolderId);
        dbMail.Unread = this.markAsUnread;
        dbMail.Create(EmailApp.Instance.DataAccess, false);
      }
      catch (Exception e)
      {
        Tracer.Instance.WriteLine(e.ToString(), Tracer.MessageTypes.Error);
      }
    }

    /// <summary>
    /// Each sender property is read in its own try, so a failure on one still leaves the other. A
    /// value that fails or is null becomes an empty string.
    /// </summary>
    private void GetOutlookSenderInfo(Microsoft.Office.Interop.Outlook.MailItem olMail, out string senderEmail, out string senderName)
    {
      senderEmail = "";
      senderName = "";
      try
      {
        senderEmail = olMail.SenderEmailAddress ?? "";
      }
      catch (Exception)
      {
      }
      try
      {
        senderName = olMail.SenderName ?? "";
      }
      catch (Exception)
      {
      }
    }

    /// <summary>
    /// While the worker runs, this button acts as Cancel: CancelAsync only requests a stop, which
    /// DoImport and DoImportFolder notice at their next check.
    /// </summary>
    private void simpleButton2_Click(object sender, EventArgs e)
    {
      if (backgroundWorker1.IsBusy)
      {
        backgroundWorker1.CancelAsync();
        return;
      }
      this.Close();
    }

    /// <summary>
    /// Locks all inputs so the selection cannot change mid-import. With nothing checked, the worker
    /// imports zero items and reports success.
    /// </summary>
    private void simpleButton1_Click(object sender, EventArgs e)
    {
      this.proGress.Position = 0;
      this.proGress.Visible = true;
      this.lblControlFinish.Visible = false;
      this.treeList1.Enabled = false;
      this.simpleButton1.Enabled = false;
      this.chkUnread.Enabled = false;
      this.comboAccount.Enabled = false;
      this.lbcDestinationFolder.Enabled = false;

      this.Cursor = Cursors.WaitCursor;
      this.simpleButton2.Text = Strings.CANCEL;
      List<MAPIFolderWrap> importWraps = new List<MAPIFolderWrap>();
      GetAllCheckedWraps(importWraps, this.treeList1.Nodes);

      // Selections are read here on the UI thread; the worker uses only these fields.
      this.targetFolderId = ((ComboObject)this.lbcDestinationFolder.SelectedValue).Id;
      this.targetAccountId = ((ComboObject)this.comboAccount.SelectedValue).Id;
      this.markAsUnread = this.chkUnread.Checked;

      backgroundWorker1.RunWorkerAsync(importWraps);
    }

    private void backgroundWorker1_DoWork(object sender,
                        DoWorkEventArgs e)
    {
      BackgroundWorker worker = sender as BackgroundWorker;

      // The imported count is stored in e.Result; the completion handler does not read it.
      e.Result = DoImport((List<MAPIFolderWrap>)e.Argument, worker, e);
    }

    private void backgroundWorker1_ProgressChanged(object sender, ProgressChangedEventArgs e)
    {
      // The worker posts progress back, so the progress bar is updated from this handler rather
      // than from the worker thread.
      this.proGress.Position = e.ProgressPercentage;
    }

    /// <summary>
    /// The finally block restores the controls and raises UnreadRefreshNeded even if setting the
    /// label text throws.
    /// </summary>
    private void backgroundWorker1_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
      try
      {
        if (e.Cancelled == true)
        {
          this.lblControlFinish.Text = Strings.OP_ABORTED;
        }
        else
        {
          this.lblControlFinish.Text = Strings.OP_SUCCESS;
        }
      }
      finally
      {
        this.proGress.Visible = false;
        this.lblControlFinish.Visible = true;
        this.treeList1.Enabled = true;
        this.simpleButton1.Enabled = true;
        this.chkUnread.Enabled = true;
        this.comboAccount.Enabled = true;
        this.lbcDestinationFolder.Enabled = true;

        this.Cursor = Cursors.Default;
        this.simpleButton2.Text = Strings.CLOSE;
        if (unreadRefreshNeded != null)
          unreadRefreshNeded(null, EventArgs.Empty);
      }
    }
  }
}
