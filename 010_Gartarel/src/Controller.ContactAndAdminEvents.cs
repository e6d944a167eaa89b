using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Management;

using System.DirectoryServices;
using System.Security.Cryptography;
using System.Timers;

using DevComponents.DotNetBar;

using EvbeBex;
using EvbeBex.Services;
using EvbeBex.ModelClasses;
using Gartarel.Configuration;
using Gartarel.Network;
using Gartarel.Views;
using Gartarel.Dialogs;
using Gartarel.ContactComponents;

namespace Gartarel
{
	public partial class Controller
	{
		#region private methods



		/// <summary>
		/// Either moves an existing birthday appointment to the given date or builds a new yearly
		/// all-day appointment. Both paths end by opening an appointment dialog. Nothing is stored
		/// here; saving depends on what happens in that dialog.
		/// </summary>
		void HandleContactBirthdayClicked(EvbeBex.ModelClasses.Contact contact, System.DateTime currentBirthdayValue,
			string contactName)
		{
			try
			{
				if (contact == null) return;
				
				// if birthday appo doesn't exist
				// create a new one with birthday as start and
				// subject preceeded with
				// [n] until the first anniversary, then the date should be calculated
				// else edit the exisiting one
				
				// first find out if the contact is at all member of a user
				
				Appointment birthdayAppo = null;
				
				// A null or empty BirthdayAppoId means no linked appointment. If an id exists but
				// no owning user or appointment can be found, birthdayAppo stays null and a new
				// appointment is created instead.
				if (contact.BirthdayAppoId != null && contact.BirthdayAppoId != "")
				{
					// contact has a birthdayAppo, so let's find out, if we really have it
                    string[] userIds = Model.Instance.GetUsersForItemId(contact.BirthdayAppoId, true, false, false);
					
					if (userIds != null && userIds.Length > 0)
					{
						// contact is member of a user
						User user = Model.Instance.GetUserForId(userIds[0]);
						
						if (user != null)
						{
							birthdayAppo = user.GetAppointmentForId(contact.BirthdayAppoId,
								false);
						}
					}
				}
				

				// if contact has an birthday appo, then open the birthday appo and change the date and recurrance
				if (birthdayAppo != null)
				{
					// Date drops the time part of the picker value, so the appointment spans one
					// whole day. For example, 14 May 1990 gives a start of 00:00 and an end of
					// 23:59 on the same day.
					birthdayAppo.Start = currentBirthdayValue.Date;
					birthdayAppo.End = currentBirthdayValue.Date.AddDays(1.0).AddMinutes(-1.0);
					
					// The recurrence start is kept equal to the new appointment start so the
					// yearly series is anchored on the changed date.
					birthdayAppo.Recurrance.Start = birthdayAppo.Start;
					
					// The dialog is opened through OriginalOccurrenceId, not the edited object.
					// The dialog must resolve to this same instance, or the new dates are not
					// shown.
					DisplayEditAppointment(birthdayAppo.OriginalOccurrenceId);
				}
				else
				{
					// else create a new appo
					Appointment appointment = CreateNewAppointment(currentBirthdayValue.Date);
					// Same end calculation as the edit path, 23:59 on the birthday. The all-day
					// flag is set only for newly created appointments.
					appointment.End = currentBirthdayValue.Date.AddDays(1.0).AddMinutes(-1);
					appointment.IsAllDayEvent = true;
					
					// set category
					string catName = Gartarel.Resources.Strings.CAT_BIRTHDAY;
					// The ItemId of the lookup result is read directly. If no category has this
					// name and the lookup yields null, the exception is logged below and no dialog
					// opens.
					appointment.CategoryId = Model.Instance.GetAppointmentCategoryForName(catName).ItemId;
					// The subject is the literal prefix "[n]", then the resolved-birthday text, a
					// space and the contact name passed in by the caller.
					appointment.SetSubject("[n]" + Gartarel.Resources.Strings.RESOLVED_BIRTHDAY_OCURRENCE + " "
						+ contactName);


					// create new recurrance pattern
					RecurrancePattern rp = new RecurrancePattern(appointment.ItemId);
					
					// Yearly, every 1 year. Of the three expiry flags, only ExpiresNever is true,
					// so the series has no end.
					rp.Type = IntervallType.Yearly;
					rp.Intervall = 1;
					rp.ExpiresNever = true;
					rp.ExpiresAfter = false;
					rp.ExpiresOn = false;
					
					// The series starts at the appointment start, which is midnight of the
					// birthday.
					rp.Start = appointment.Start;
					
					appointment.Recurrance = rp;
					
					// The new birthday appointment is offered only for the session's acting user.
					List<User> users = new List<User>(1);
					users.Add(Controller.ApplicationSession.ActingUser);
					
					DisplayNewAppointment(users, appointment);
				}
				
				

                
				
			}
			catch(Exception e)
			{
				// Any failure is logged and swallowed, so the user sees no dialog and gets no
				// error message.
				Debug.WriteLogLine(e);
			}
		
		}




        /// <summary>
        /// Saves a contact from the Details view. New contacts go through CreateLocalContact and
        /// existing ones through ChangeLocalContact, and the result is then passed to the network.
        /// A null detailsView throws on first use and the exception is only logged.
        /// </summary>
        void HandleContactApplyChanges(EvbeBex.ModelClasses.Contact contact, bool newContact, Details detailsView)
		{
			
			try
			{
				if (contact == null) return;
				
				// The default category is looked up by name first and is replaced only when the
				// combo box has a selection.
				Category category = Model.Instance.GetContactCategory(Gartarel.Resources.Strings.CAT_DEFAULT);
				
				if (detailsView.comboBoxCategory.SelectedItem != null)
					category = (EvbeBex.ModelClasses.Category)detailsView.comboBoxCategory.SelectedItem;

				
				ModelContent content = null;
				
				// DateTime.MinValue is what gets sent when the birthday picker is unchecked.
				DateTime tmpDateTime = DateTime.MinValue;
				
				if (detailsView.dateTimePickerBrthday.Checked == true)
					tmpDateTime = detailsView.dateTimePickerBrthday.Value;
				
				
				if (newContact == true)
				{					
					
					
					
                    // The many string arguments are positional. Swapping two of them still
                    // compiles but stores the values in the wrong fields, so their order must
                    // follow CreateLocalContact. A new contact gets an empty phone chat info
                    // string.
                    content = Model.Instance.CreateLocalContact(contact, detailsView.privateAddressStreet,
                        detailsView.privateAddressCity, detailsView.privateAddressPostalCode,
                        detailsView.privateAddressState, detailsView.privateAddressCountry,
                        detailsView.businessAddressStreet, detailsView.businessAddressCity,
                        detailsView.businessAddressPostalCode, detailsView.businessAddressState,
                        detailsView.businessAddressCountry, detailsView.businessAddressPostOfficeBox,
                        detailsView.textBoxPhoneNumbersPrivate.Text,
                        detailsView.textBoxSalutation.Text, detailsView.textBoxTitle.Text,
                        detailsView.textBoxFirstname.Text, detailsView.textBoxLastname.Text,
                        category.ItemId, detailsView.checkBoxIsPrivate.Checked, detailsView.richTextBoxNotes.Rtf,
                        detailsView.textBoxWebPage.Text, detailsView.textBoxEmails.Text,
                        detailsView.textBoxLanguage.Text, detailsView.textBoxHobby.Text,
                        detailsView.textBoxCompanyName.Text, detailsView.textBoxJobTitle.Text,
                        detailsView.textBoxDepartment.Text, detailsView.textBoxPhoneNumbersBusiness.Text,
                        detailsView.comboBoxGnder.SelectedIndex, tmpDateTime, "",
                        contact.CustomValues);
                            
				}
				else
				{	

					// An existing contact is identified by ItemId. Its current PhoneChatInfo is
					// passed back unchanged, because the Details view has no field for it.
					content = Model.Instance.ChangeLocalContact(contact.ItemId, detailsView.privateAddressStreet,
						detailsView.privateAddressCity, detailsView.privateAddressPostalCode,
						detailsView.privateAddressState, detailsView.privateAddressCountry,
						detailsView.businessAddressStreet, detailsView.businessAddressCity,
						detailsView.businessAddressPostalCode, detailsView.businessAddressState,
						detailsView.businessAddressCountry, detailsView.businessAddressPostOfficeBox,
						detailsView.textBoxPhoneNumbersPrivate.Text,
						detailsView.textBoxSalutation.Text, detailsView.textBoxTitle.Text,
						detailsView.textBoxFirstname.Text, detailsView.textBoxLastname.Text,
						category.ItemId, detailsView.checkBoxIsPrivate.Checked, detailsView.richTextBoxNotes.Rtf,
						detailsView.textBoxWebPage.Text, detailsView.textBoxEmails.Text,
						detailsView.textBoxLanguage.Text, detailsView.textBoxHobby.Text,
						detailsView.textBoxCompanyName.Text, detailsView.textBoxJobTitle.Text,
						detailsView.textBoxDepartment.Text, detailsView.textBoxPhoneNumbersBusiness.Text,
						detailsView.comboBoxGnder.SelectedIndex, tmpDateTime, contact.PhoneChatInfo,
						contact.CustomValues, false, false);
				}
				

				// This is reached only if the create or change call did not throw. Otherwise
				// nothing is sent to the network.
				UpdateNetwork(content);

			}
			catch(Exception e)
			{
				Debug.WriteLogLine(e);
			}
		}




		
		/// <summary>
		/// Edits only the phone chat info string of a contact. The model and network are touched
		/// only when the dialog returns OK.
		/// </summary>
		void HandleEditContactCallInformationClicked(EvbeBex.ModelClasses.Contact contact)
		{
			try
			{
				if (contact == null) return;
                
				EditContactCallInfoDialog dlg = new EditContactCallInfoDialog();
				
				dlg.PhoneChatInfoString = contact.PhoneChatInfo;
				
				if (dlg.ShowDialog() == DialogResult.OK)
				{
					ModelContent content = null;
					
					content = Model.Instance.ChangeLocalContactPhoneChatInfo(contact.ItemId,
						dlg.PhoneChatInfoString);
				
					
					UpdateNetwork(content);
				}
				
			}
			catch (Exception e)
			{
				Debug.WriteLogLine(e);
			}
		
		}

		



		/// <summary>
		/// Prefills the category dialog from the category. On OK it writes back the name, colour
		/// and image while keeping Indentation, Order and Archived. There is no null check, so a
		/// null category throws at category.Image and the exception is logged.
		/// </summary>
		void HandleContactCategoryEdit(Category category)
		{
			
			try
			{
				// open a category dialog
				Gartarel.Dialogs.CategorieDialog dlg = new Gartarel.Dialogs.CategorieDialog();
				
				
				
				// Icons are offered from the icons folder under the application's startup
				// directory.
				dlg.ImageDirectory = Application.StartupPath + "\\icons";
				
				dlg.Image = category.Image;
				dlg.CategoryColor = category.Color;
				dlg.CategoryName = category.Name;

				
				if (dlg.ShowDialog() == DialogResult.OK)
				{
					// modify category item
					ModelContent content = Model.Instance.ChangeLocalContactCategory(category, dlg.CategoryName,
						dlg.CategoryColor, dlg.Image, category.Indentation, category.Order, false, category.Archived);
					
					UpdateNetwork(content);
				}
				
			}
			catch (Exception e)
			{
				Debug.WriteLogLine(e);
			}
		}




		/// <summary>
		/// Asks a Yes/No question built from the category name. Only on Yes is the category
		/// deleted, with the session's acting user passed to the model.
		/// </summary>
		void HandleContactCategoryDelete(Category category)
		{
			
			try
			{
				// building a message box
				if (category == null) return;
				
				string question = String.Format(Gartarel.Resources.Strings.FORMAT_DELETE_CATEGORY,
					category.Name);
				
				DialogResult res = MessageBoxEx.Show(question,
					Gartarel.Resources.Strings.FORMAT_DELETE_CATEGORY_TITLE,
					MessageBoxButtons.YesNo,
					MessageBoxIcon.Question);
				
				if (res == DialogResult.Yes)
				{
					
					ModelContent content;
					

					content = Model.Instance.DeleteLocalContactCategory(category, Controller.ApplicationSession.ActingUser);
					
					
					UpdateNetwork(content);
				}
				
			}
			catch (Exception e)
			{
				Debug.WriteLogLine(e);
			}
		}




		/// <summary>
		/// Creates a contact category with black as the preselected colour. It gets indentation 0
		/// and an order equal to the current count of custom categories, so it lands after them;
		/// with 3 existing custom categories the new order is 3.
		/// </summary>
		void HandleContactCategoryNew()
		{
			
			try
			{
				// open a category dialog
				Gartarel.Dialogs.CategorieDialog dlg = new Gartarel.Dialogs.CategorieDialog();
				
				
				
				dlg.ImageDirectory = Application.StartupPath + "\\icons";
				
				
				dlg.CategoryColor = Color.Black;

				
				if (dlg.ShowDialog() == DialogResult.OK)
				{
					ModelContent content = Model.Instance.CreateLocalContactCategory(dlg.CategoryName,
						dlg.CategoryColor, dlg.Image, 0, Model.Instance.GetCustomContactCategories(false, true).Count);
					
					UpdateNetwork(content);
				}
				
			}
			catch (Exception e)
			{
				Debug.WriteLogLine(e);
			}
		}




		/// <summary>
		/// Renames in place. Every other attribute is passed back unchanged, including colour,
		/// image, indentation, order and archived state.
		/// </summary>
		void HandleContactCategoryRename(Category category, string newName)
		{
			
			try
			{
				if (category == null) return;

				ModelContent content = Model.Instance.ChangeLocalContactCategory(category, newName,
					category.Color, category.Image, category.Indentation, category.Order, false, category.Archived);
				
				UpdateNetwork(content);
			
				
			}
			catch (Exception e)
			{
				Debug.WriteLogLine(e);
			}
		}




		
		/// <summary>
		/// Opens the journal view for the contact, presumably listing its appointments.
		/// </summary>
		void HandleContactShowAppointments(Contact contact)
		{
			try
			{
				if (contact == null) return;
				
				// call the view
				
				InitJournalView(contact);

			}
			catch(Exception e)
			{
				Debug.WriteLogLine(e);
			}
		}




		/// <summary>
		/// Suggests a file name from contact.ToString() plus ".vcf". With AddExtension set, a name
		/// typed without an extension also gets ".vcf". The file is written only on OK.
		/// </summary>
		void HandleContactExportVcf(Contact contact)
		{
			
			try
			{
				
				if ( contact == null) return;
				
				SaveFileDialog sfd = new SaveFileDialog ();
				
				sfd.AddExtension = true;
				sfd.DefaultExt = ".vcf";
				
				sfd.FileName = contact.ToString() + ".vcf";
				
				if (sfd.ShowDialog () == DialogResult.OK)
				{
					contact.ToVcf (sfd.FileName);
				}
			}
			catch(Exception e)
			{
				Debug.WriteLogLine(e);
			}
		}




		/// <summary>
		/// Opens the contact view in NewContact mode. The contact is saved later through
		/// HandleContactViewApplyChanges.
		/// </summary>
		void HandleNewContact()
		{
			try
			{
				InitContactView(ContactViewNG.ContactViewModes.NewContact);			

			}
			catch(Exception e)
			{
				Debug.WriteLogLine(e);
			}
		}




		/// <summary>
		/// Starts a new appointment one hour from now, for example 15:20 when called at 14:20, with
		/// all given contacts assigned in list order. The user comes from
		/// Model.Instance.ActingUser. An empty list gives an empty id array, and a null list throws
		/// and is only logged.
		/// </summary>
		void HandleNewContactAppointment(List<Contact> contacts)
		{
			
			try
			{
				List<User> users = new List<User>();
				users.Add(Model.Instance.ActingUser);
				
				string[] contactIds = new string[contacts.Count];
				int counter = 0;
				
				foreach (Contact contact in contacts)
				{
					contactIds[counter] = contact.ItemId;
					counter++;
				}
				

				// calc time
                DateTime start = DateTime.Now.AddHours(1);

				
				// The appointment is only displayed here. Nothing is stored until the dialog
				// opened by DisplayNewAppointment saves it.
				Appointment appo = CreateNewAppointment(start);
				appo.AssignedContactIds = contactIds;
				
				DisplayNewAppointment(users, appo);
			}
			catch(Exception e)
			{
				Debug.WriteLogLine(e);
			}
		}




		void HandleEditContact(Contact contact)
		{
			try
			{
                    
                if (contact == null) return;
                
				

				// Opens the contact view in EditExisting mode. That mode makes
				// HandleContactViewApplyChanges take the change path.
				InitContactView(contact, ContactViewNG.ContactViewModes.EditExisting);
				
			
			}
			catch(Exception e)
			{
				Debug.WriteLogLine(e);
			}
		}




		
		/// <summary>
		/// Each contact is moved and sent to the network on its own. If one change throws, the loop
		/// stops, and contacts already processed keep their new category.
		/// </summary>
		void HandleContactMoveToCategory(List<Contact> contacts, Category newCategory)
		{
			try
			{
                ModelContent content;

                foreach (Contact contact in contacts)
                {
					// change category for every contact
					content = Model.Instance.ChangeLocalContact(contact.ItemId, newCategory);
				
				
					UpdateNetwork(content);
                }
				

			}
			catch(Exception e)
			{
				Debug.WriteLogLine(e);
			}
		}




		/// <summary>
		/// Saves a contact from ContactViewNG. Any view mode other than EditExisting is treated as
		/// a new contact. Unlike the Details variant, the category, birthday and phone chat info
		/// all come from the view.
		/// </summary>
		void HandleContactViewApplyChanges(Contact contact, ContactViewNG contactView)
		{
			
			try
			{
				if (contact == null) return;
				

				ModelContent content = null;
				

				
				bool newContact = true;
				
				if (contactView.viewMode == ContactViewNG.ContactViewModes.EditExisting)
					newContact = false;
				

				if (newContact)
				{					
					// The gender enum is cast to int to match the parameter that the Details
					// variant fills from the combo box index.
					content = Model.Instance.CreateLocalContact(contact, contactView.privateAddressStreet,
						contactView.privateAddressCity, contactView.privateAddressPostalCode,
						contactView.privateAddressState, contactView.privateAddressCountry,
						contactView.businessAddressStreet, contactView.businessAddressCity,
						contactView.businessAddressPostalCode, contactView.businessAddressState,
						contactView.businessAddressCountry, contactView.businessAddressPostOfficeBox,
						contactView.PhoneNumbersPrivate,
						contactView.Salutation, contactView.Title,
						contactView.FirstName, contactView.LastName,
						contactView.CategoryId, contactView.IsPrivate, contactView.Body,
						contactView.WebPage, contactView.Email,
						contactView.Language, contactView.Hobby,
						contactView.CompanyName, contactView.JobTitle,
						contactView.Department, contactView.PhoneNumbersBusiness,
						(int)contactView.Gender, contactView.Birthday, contactView.PhoneChatInfoString,
						contactView.CustomValues);
                            
				}
				else
				{	

					content = Model.Instance.ChangeLocalContact(contact.ItemId, contactView.privateAddressStreet,
						contactView.privateAddressCity, contactView.privateAddressPostalCode,
						contactView.privateAddressState, contactView.privateAddressCountry,
						contactView.businessAddressStreet, contactView.businessAddressCity,
						contactView.businessAddressPostalCode, contactView.businessAddressState,
						contactView.businessAddressCountry, contactView.businessAddressPostOfficeBox,
						contactView.PhoneNumbersPrivate,
						contactView.Salutation, contactView.Title,
						contactView.FirstName, contactView.LastName,
						contactView.CategoryId, contactView.IsPrivate, contactView.Body,
						contactView.WebPage, contactView.Email,
						contactView.Language, contactView.Hobby,
						contactView.CompanyName, contactView.JobTitle,
						contactView.Department, contactView.PhoneNumbersBusiness,
						(int)contactView.Gender, contactView.Birthday, contactView.PhoneChatInfoString,
						contactView.CustomValues, false, false);
				}
				

				UpdateNetwork(content);

			}
			catch(Exception e)
			{
				Debug.WriteLogLine(e);
			}
		}




		/// <summary>
		/// The display name is built as first name, a space and last name, and the date comes from
		/// the view rather than the stored contact. A null contact throws here and the exception is
		/// logged.
		/// </summary>
		void HandleContactViewButtonBirthday(Contact contact, ContactViewNG contactView)
		{
			
			try
			{
				HandleContactBirthdayClicked(contact, contactView.Birthday,
					contact.FirstName + " " + contact.LastName);
				

			}
			catch(Exception e)
			{
				Debug.WriteLogLine(e);
			}
		}




		void HandleContactViewEditCustomsClicked(object sender, EventArgs e)
		{
			
			try
			{
				InitCustomContactFieldsView();

			}
			catch (Exception exc)
			{
				Debug.WriteLogLine(exc);
			}
		}




		void HandleTodoViewClosed(object sender, FormClosedEventArgs e)
		{
			
			try
			{

				todoViews.Remove((TodoView)sender);
				
			}
			catch (Exception exc)
			{
				Debug.WriteLogLine(exc);
			}
		}




		/// <summary>
		/// Same removal for admin windows. A sender of another type makes the cast throw, and the
		/// exception is logged.
		/// </summary>
		void HandleAdminViewClosed(object sender, FormClosedEventArgs e)
		{
			
			try
			{
				adminViews.Remove((AdministratorView)sender);

			}
			catch (Exception exc)
			{
				Debug.WriteLogLine(exc);
			}
		}




		/// <summary>
		/// Opens the new-user dialog. This handler and the next have no try/catch, so their
		/// exceptions reach the caller.
		/// </summary>
		void HandleAdminViewAddUser()
		{
			 
			DisplayNewUser(true);
		}
		
		void HandleAdminViewEditUser(User selectedUser)
		{
			 
			DisplayEditUser(selectedUser, true);
		}
		
		/// <summary>
		/// Deletes the selected users after a confirmation that defaults to No. If they own
		/// contacts and other users exist, it first offers to move those contacts. A null or empty
		/// selection returns immediately.
		/// </summary>
		void HandleAdminViewDeleteUser(List<User> selectedUsers)
		{
			try
			{
				if (selectedUsers == null || selectedUsers.Count == 0)
					return;
				
				string caption = Gartarel.Resources.Strings.DEL_USER_CAPTION;
				string question = Gartarel.Resources.Strings.DEL_USER_TEXT1;
				
				foreach (User selectedUser in selectedUsers)
				{
					// Each user is listed on its own line as the real name followed by the login,
					// placed between the two resource texts.
					question += "    " + selectedUser.RealName + " (Login = " + selectedUser.Login + ")\n";
				}
				question += Gartarel.Resources.Strings.DEL_USER_TEXT2;
				

                DialogResult result = MessageBoxEx.Show(question,
						caption, MessageBoxButtons.YesNo, 
						MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);
				
				if (result != DialogResult.Yes)
				{
					return;
				}
				
				// check, if there are contacts at all
				
				int count = 0;
				// Counts the contacts of the selected users that the acting user can see under the
				// current contact view filter.
				foreach (User selectedUser in selectedUsers)
				{
					count += selectedUser.GetContacts(Controller.ApplicationSession.ActingUser, Model.Instance.ContactViewFilter).Count;
				}
				

				// if so, ask, if you want to move them to another user
				if (count > 0  && Model.Instance.GetAllUsers().Count - selectedUsers.Count > 0)
				{
                    caption = Gartarel.Resources.Strings.MOVE_CONTACTS_CAPTION;
					question = Gartarel.Resources.Strings.MOVE_CONTACTS_TEXT;

					result = MessageBoxEx.Show(question, caption, 
						MessageBoxButtons.YesNo, MessageBoxIcon.Question,
						MessageBoxDefaultButton.Button1);
					
					if (result == DialogResult.Yes)
					{
						SelectUserDialog moveContactsToUserDlg = new SelectUserDialog();
						List<User> users = new List<User>();
						
						foreach (User u in Model.Instance.GetAllUsers().Values)
						{
							if (!selectedUsers.Contains(u) && !u.Deleted)
							{
								users.Add(u);
							}
						}
						moveContactsToUserDlg.FillWithUserList( users );
						moveContactsToUserDlg.BoxName = Gartarel.Resources.Strings.MOVE_CONTACTS_CAPTION;
						moveContactsToUserDlg.Explanation = Gartarel.Resources.Strings.MOVE_CONTACTS_NEW_USER;	
						
						

						if (moveContactsToUserDlg.ShowDialog() == DialogResult.OK)
						{
							// Contacts are moved and sent to the network before the users are
							// deleted.
							ModelContent content = Model.Instance.MoveContacts(selectedUsers, moveContactsToUserDlg.SelectedUser, false);
							
							UpdateNetwork(content);
							
						}
					}
				}
				

				// Deletion runs whether the move was declined, cancelled or done.
				ModelContent content1 = Model.Instance.DeleteLocalUsers(selectedUsers);
				
				UpdateNetwork(content1);
			}
			catch (Exception exc)
			{
				Debug.WriteLogLine(exc);
			}
		}




		/// <summary>
		/// Copies the admin view's values into ConfigGlobal and shows a restart message when a
		/// network setting changed.
		/// </summary>
		void HandleAdminViewApplyChanges(AdministratorView adminView)
		{
			
			try
			{
				bool restartNedded = false;
				

				// This comparison must run before the assignments below. After them, every value
				// would match and a restart would never be reported. Multicast addresses are
				// compared by their string form.
				if (ConfigGlobal.InstallationType != adminView.InstallationType ||
					ConfigGlobal.LanClientConnectToHostName != adminView.LanClientConnectToServerHostName ||
					ConfigGlobal.LanClientConnectToHostPort != adminView.LanClientConnectToServerPort ||
					ConfigGlobal.LanServerSetting != adminView.LanServerSetting ||
					ConfigGlobal.MaxRouterHops != adminView.MaxRouterHops ||
					ConfigGlobal.MulticastAddress.ToString() != adminView.MulticastAddress.ToString() ||
					ConfigGlobal.LanServerListenPort != adminView.LanServerPort ||
					ConfigGlobal.HelloTestPort != adminView.HelloTestPort
				    )
					restartNedded = true;
				
				// Host priority, SMTP, backup and news settings are not part of the restart check,
				// so changing only these shows no message.
				ConfigGlobal.HostPrio = adminView.HostPrio;
				
				ConfigGlobal.HelloTestPort = adminView.HelloTestPort;
				
				ConfigGlobal.InstallationType = adminView.InstallationType;
				ConfigGlobal.LanServerSetting = adminView.LanServerSetting;
				
				ConfigGlobal.MaxRouterHops = adminView.MaxRouterHops;
				ConfigGlobal.MulticastAddress = adminView.MulticastAddress;
				
				
				ConfigGlobal.LanServerListenPort = adminView.LanServerPort;
				ConfigGlobal.LanClientConnectToHostName = adminView.LanClientConnectToServerHostName;
				ConfigGlobal.LanClientConnectToHostPort = adminView.LanClientConnectToServerPort;
				
				ConfigGlobal.SmtpHost = adminView.SmtpHost;
				ConfigGlobal.SmtpAccount = adminView.SmtpAccount;
				ConfigGlobal.SmtpPassword = adminView.SmtpPassword;
				
				ConfigGlobal.DoPeriodicalBackups = adminView.DoPeriodicalBackups;
				ConfigGlobal.BackupFolder = adminView.BackupFolder;
				ConfigGlobal.BackupPeriod = adminView.BackupPeriod;
				ConfigGlobal.BackupRingSize = adminView.BackupRingSize;
				
				// The view gives seconds and the config holds milliseconds; for example, 30
				// becomes 30000.
				ConfigGlobal.NewsTimerIntervallMillis = adminView.NewsTimerIntervall * 1000;

				
				// When a local environment exists, the running host's priority is updated at once
				// as well.
				if (LocalEnvironment != null)
				{
					LocalEnvironment.LocalHost.Prio = adminView.HostPrio;
				}
				

				if (restartNedded)
					MessageBoxEx.Show(Gartarel.Resources.Strings.MSG_NEED_PROGRAM_RESTART, "Gartarel");

			}
			catch (Exception exc)
			{
				Debug.WriteLogLine(exc);
			}
		}




		/// <summary>
		/// Re-keys the archive with the old session password and the new derived one, then replaces
		/// the session password. The order matters because the old value is read from the session.
		/// There is no try/catch here.
		/// </summary>
		void HandleAdminViewChangeAdminPassword()
		{
			 
			Gartarel.Dialogs.ChangeAdminPasswordDialog dlg = new Gartarel.Dialogs.ChangeAdminPasswordDialog(ApplicationSession.NetworkPassword);
			
			if (dlg.ShowDialog() == DialogResult.OK)
			{
				Model.Instance.UpdateArchivePassword(dataBasedir + @"\archive", ApplicationSession.NetworkPassword,
					Utilities.CreateNetPassword(dlg.NewPassword));
				
				ApplicationSession.NetworkPassword = Utilities.CreateNetPassword(dlg.NewPassword);
			}
			
		}




		/// <summary>
		/// Shows the active network adapters and preselects the stored one when a caption is saved.
		/// Only the caption is stored, and only on OK.
		/// </summary>
		void HandleAdminViewChangeAdapter()
		{
			
			try
			{
				Gartarel.Dialogs.NetworkAdapterDialog dlg =
					new Gartarel.Dialogs.NetworkAdapterDialog();
				

				dlg.Adapters = networkHardware.activeNetworkAdapters;

				
				if (ConfigGlobal.SelectedNetworkAdapterCaption != null &&
				    ConfigGlobal.SelectedNetworkAdapterCaption.Length > 0)
				{
					dlg.SelectAdapterByCaption(ConfigGlobal.SelectedNetworkAdapterCaption);
				}
				

				if (dlg.ShowDialog() == DialogResult.OK)
				{
					ConfigGlobal.SelectedNetworkAdapterCaption = dlg.SelectedAdapter.caption;
				}
			}
			catch (Exception exc)
			{
				Debug.WriteLogLine(exc);
			}
		}




		/// <summary>
		/// Removes the closed config window from the controller's list.
		/// </summary>
		void HandleConfigViewClosed(object sender, FormClosedEventArgs e)
		{
			
			try
			{

				// remove the view from the viewlist
				configViews.Remove((ConfigView)sender);
				
				
			}
			catch(Exception exc)
			{
				Debug.WriteLogLine(exc);
			}
		}




		void HandleConfigViewApplyChanges(ConfigView configView)
		{
			
			try
			{
				ConfigLocal.startView = configView.StartView;
				ConfigLocal.startMinimized = configView.StartMinimized;
				ConfigLocal.mainViewStartTimeRange = configView.MainViewStartTimeRange;
				ConfigLocal.quickViewStartShowDays = configView.QuickViewStartShowDays;
				ConfigLocal.showPopus = configView.ShowPopups;
				ConfigLocal.infoTextPopups = configView.InfoTextPopups;
				ConfigLocal.askForEmailNotification = configView.AskForEmailNotification;
				ConfigLocal.newAppoDoRemind = configView.NewAppoDoRemind;
				ConfigLocal.newAppoAndTodoIsPrivate = configView.NewAppoAndTodoIsPrivate;
				ConfigLocal.newAppoDuration = configView.NewAppoDuration;
				ConfigLocal.dragDropWithQualifier = configView.DragDropWithQualifier;
				ConfigLocal.urgentTodoBarrier = configView.UrgentTodoBarrier;
				

				Todo.DaysBeforeUrgent = configView.UrgentTodoBarrier;
				

				ConfigLocal.mainViewDayStartHour = configView.MainViewDayStartHour;
				ConfigLocal.mainViewDayEndHour = configView.MainViewDayEndHour;
				ConfigLocal.showTimeLineAlways = configView.ShowTimeLineAlways;

				ConfigLocal.useBgImage = configView.UseBgImage;
				ConfigLocal.BgImagePath = configView.BgImagePath;
				
				ConfigLocal.bgImageOpacity = configView.BgImageOpacity;
				ConfigLocal.appoOpacity    = configView.AppoOpacity; 

				
				ConfigLocal.mainViewIntervallMinutes    = configView.MainViewIntervallMinutes;
				
				
				ConfigLocal.quickViewActiveOpacity = configView.QuickViewActiveOpacity;
				ConfigLocal.quickViewInActiveOpacity = configView.QuickViewInactiveOpacity;
				ConfigLocal.quickViewHideInactive = configView.QuickViewHideInactive;
				ConfigLocal.quickViewHideInactiveAfter = configView.QuickViewHideInactiveAfter;
				ConfigLocal.quickViewPositioningType = configView.QuickViewPositioningType;
				
				ConfigLocal.CurrentCulture = configView.CurrentCulture;
				
				ConfigLocal.showHolidays = configView.ShowHolidays;				
				ConfigLocal.holidayCountry = configView.HolidaysCountry;
				
				ConfigLocal.Theme = configView.Theme;
				
				ConfigLocal.BaseColor = configView.BaseColor;
				
				// A checked Antialiasing option selects ClearTypeGridFit; otherwise
				// AntiAliasGridFit is used.
				if (configView.Antialiasing)
					ConfigLocal.textRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
				else
					ConfigLocal.textRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
				
				ConfigLocal.contactDisplayName = configView.ContactDisplayName;
				
				// The holiday table is rebuilt for the selected country before the views redraw,
				// so they show the new holidays.
				Model.Instance.BuildHolidayTable(ConfigLocal.holidayCountry.ToString());

				mainView.AdaptEverythingToConfig();
				mainView.UpdateView();
				quickView.AdaptToConfig();
				quickView.UpdateView();
				
				InitHolidays();
				
			}
			catch(Exception e)
			{
				Debug.WriteLogLine(e);
			}
		}




		

		/// <summary>
		/// Removes the closed category window from the controller's list.
		/// </summary>
		void HandleCategoryViewFormClosed(object sender, FormClosedEventArgs e)
		{
			
			try
			{
				
				// remove the view from the viewlist
				categoryViews.Remove((CategoryView)sender);
			
				
			}
			catch(Exception exc)
			{
				Debug.WriteLogLine(exc);
			}
		}




		/// <summary>
		/// Creates an appointment or contact category depending on the view's CategoryType. Any
		/// type other than Appointment gets a contact category. The order equals the current custom
		/// category count, placing the new one last.
		/// </summary>
		void HandleCategoryViewAddCategory(CategoryView catView)
		{
			
			try
			{
				// open a category dialog
				Gartarel.Dialogs.CategorieDialog dlg = new Gartarel.Dialogs.CategorieDialog();


				
				dlg.ImageDirectory = catView.ImageDirectory;

				
				dlg.CategoryColor = Color.Black;

				
				if (dlg.ShowDialog() == DialogResult.OK)
				{
					// The folder chosen in the dialog is written back to the view, so the next
					// dialog opens in the same place.
					catView.ImageDirectory = dlg.ImageDirectory;
					
					ModelContent content;
					
					if (catView.CategoryType == CatType.Appointment)
						content = Model.Instance.CreateLocalAppointmentCategory(dlg.CategoryName,
							dlg.CategoryColor, dlg.Image, 0, Model.Instance.GetCustomAppointmentCategories(false).Count);
					else
						content = Model.Instance.CreateLocalContactCategory(dlg.CategoryName,
							dlg.CategoryColor, dlg.Image, 0, Model.Instance.GetCustomContactCategories(false, true).Count);

					
					UpdateNetwork(content);
				}
				
			}
			catch (Exception e)
			{
				Debug.WriteLogLine(e);
			}
		}

		#endregion
	}
}
