/*
 * Defines four EventArgs payloads: one email object, an account with a sequence of emails, or an
 * account with its numeric id. Each constructor only stores its arguments in public settable
 * properties.
 */
using System;
using System.Collections.Generic;


namespace EmailModule
{
  /// <summary>
  /// MailClient Email Event Argument
  /// </summary>
  public class MCEmailEventArgs : EventArgs
  {
    public MCEmail Email { get; set; }

    //constructor
    public MCEmailEventArgs(MCEmail email)
    {
      this.Email = email;
    }
  }

  /// <summary>
  /// BLL Email Event Argument
  /// </summary>
  public class BLLEmailEventArgs : EventArgs
  {
    public EmailDB.BLL.Email Email { get; set; }

    //constructor
    public BLLEmailEventArgs(EmailDB.BLL.Email email)
    {
      this.Email = email;
    }
  }

  /// <summary>
  /// BLL Email Argument
  /// </summary>
  public class BLLEmailListEventArgs : EventArgs
  {
    public EmailDB.BLL.MailAccount Account { get; set; }
    /// <summary>
    /// The sequence passed in is stored as given; a lazy query here would run again each time a
    /// handler enumerates it.
    /// </summary>
    public IEnumerable<EmailDB.BLL.Email> Emails { get; set; }

    //constructor
    public BLLEmailListEventArgs(EmailDB.BLL.MailAccount account, IEnumerable<EmailDB.BLL.Email> emails)
    {
      this.Account = account;
      this.Emails = emails;
    }
  }

  /// <summary>
  /// MailClient Argument
  /// </summary>
  public class MCAccountEventArgs : EventArgs
  {
    public EmailDB.BLL.MailAccount Account { get; set; }
    /// <summary>
    /// The constructor sets AccountId and Account independently; nothing ties the id to the account
    /// object.
    /// </summary>
    public Int32 AccountId { get; set; }

    //constructor
    public MCAccountEventArgs(Int32 accountId, EmailDB.BLL.MailAccount account)
    {
      this.AccountId = accountId;
      this.Account = account;
    }
  }



}
