/*
 * Routes clicks from the main window's menu bar and context menus to dialogs, model operations and
 * clipboard actions, choosing the action by the clicked ToolStripMenuItem's Name. Import and
 * export handlers work in two stages: a preparation dialog collects settings, then a process
 * dialog is configured from them and does the work. When an import's process dialog returns OK,
 * its ImportedContent is handed to Model.Instance.InsertNews. Copy, cut and paste go through the
 * Windows clipboard: copy stores the main view's selection, and paste reads typed lists back under
 * the full type name of List<T>. Pasted and changed items are created or updated in the local
 * model first and then passed to UpdateNetwork.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using Gartarel.Dialogs;
using Gartarel.Views;
using EvbeBex;
using EvbeBex.ModelClasses;
using EvbeBex.ModelClasses.ViewModels;
using EvbeBex.Utils;
using EvbeBex.ModelClasses.DataExport;

namespace Gartarel
{
	public partial class Controller
	{
		/// <summary>
		/// Every handler runs inside one try block, so any exception from a dialog or model call is
		/// written to the log and swallowed rather than escaping the click event. The sender must
		/// be a ToolStripMenuItem, or the cast throws and is logged.
		/// </summary>
		private void HandleMainViewMenuItemClicked(object sender, EventArgs e)
		{
			try
			{
				ToolStripMenuItem tsmiSender = (ToolStripMenuItem)sender;
				//Check this before tsmiSender.Name.ToString() is called to obtain the key.
				if (tsmiSender.Name.StartsWith("CUSTOM_IMPORT"))
				{
					this.HandleImportFromGenericCsv(tsmiSender.Name.Substring(13));
					return;
				}
				switch (tsmiSender.Name.ToString())
				{
					#region import
					case "appointmentToolStripMenuItem":
						// Opens an empty new appointment for the acting user alone; the null
						// second argument means no prefilled appointment.
						this.DisplayNewAppointment(new List<User>(new User[] { Controller.ApplicationSession.ActingUser }), null);
						break;
					case "taskToolStripMenuItem":
						this.InitTodoView(Controller.ApplicationSession.ActingUser, null, true);
						break;
					case "contactToolStripMenuItem":
						this.InitContactView(Gartarel.Views.ContactViewNG.ContactViewModes.NewContact);
						break;
					case "dataFromGartarel1xToolStripMenuItem":
						this.HandleImportFromGartarelV1();
						break;					
					case "fromSugarCRMToolStripMenuItem":
						this.HandleImportFromSugar();
						break;
					case "fromOutlookToolStripMenuItem":
						this.HandleImportFromOutlook();
						break;
					case "fromICalendarToolStripMenuItem":
						this.HandleImportFromiCalendar();
						break;
					case "vonVCFDateiToolStripMenuItem":
						this.HandleImportFromVCF();
						break;
					#endregion
					#region Export
					case "toCsvFileToolStripMenuItem":
						this.HandleExportGartarelCSV();
						break;
					case"toOutlookToolStripMenuItem":
						this.HandleExportOutlook();
						break;
					case "archivingToolStripMenuItem":
						this.DisplayArchiving();
						break;
					case "newCustomImportToolStripMenuItem":
						this.HandleImportFromNewGenericCsv();
						break;
					#endregion

					case "pageSetupToolStripMenuItem":
						this.InitPageSetup();
						break;
					case "printPreviewToolStripMenuItem":
						this.HandlePrintPreview();
						break;
					case "printToolStripMenuItem":
						this.HandlePrint();
						break;
					case "quitToolStripMenuItem":
						this.mainView.Close();
						break;
					case "cutToolStripMenuItem":
						this.HandleGlobalCut();
						break;
					case "copyToolStripMenuItem":
						this.HandleGlobalCopy();
						break;
					case "pasteToolStripMenuItem":
						this.HandleGlobalPaste();
						break;
					case "customAppointmentCategoriesToolStripMenuItem":
						this.InitCategoryView(CategoryView.CategoryTypes.AppointmentCategory);
						break;
					case "customContactCategoriesToolStripMenuItem":
						this.InitCategoryView(CategoryView.CategoryTypes.ContactCategory);
						break;
					case "currentUserToolStripMenuItem":
						this.DisplayEditUser(Controller.ApplicationSession.ActingUser, false);
						break;
					case "findToolStripMenuItem":
						this.InitSearchView();
						break;
					case "appointmentsToolStripMenuItem":
						this.mainView.BringAppointmentMapToFront(true);
						break;
					case "tasksToolStripMenuItem":
						this.mainView.BringTodoMapToFront(true);
						break;
					case "contactsToolStripMenuItem":
						this.mainView.BringContactMapToFront(true);
						break;
					case "filterToolStripMenuItem":
						this.InitFilterView();
						break;
					case "loadArchivedDataToolStripMenuItem":
						// Reads archived data from the archive subfolder of dataBasedir and passes
						// the session's network password to the model.
						EvbeBex.ModelClasses.Model.Instance.IntegrateArchiveData(dataBasedir + "\\archive", Controller.ApplicationSession.NetworkPassword);
						break;
					case "skypeManagerToolStripMenuItem":
						this.mainView.Refresh();
						// The wrapper is created lazily on first use. The second null check is
						// needed because initialization may leave it null, and in that case no
						// manager is opened.
						if (this.skypeWrapper == null) this.InitSkypeWrapper();
						if (this.skypeWrapper != null) this.skypeWrapper.OpenManager();
						break;
					case "optionsToolStripMenuItem":
						this.InitConfigView();
						break;
					case "administratorOptionsToolStripMenuItem":
						this.InitAdminView();
						break;
					case "chatToolStripMenuItem":
						this.InitChatView();
						break;
					case "autologinToolStripMenuItem":
						// Copies the item's Checked state into the session setting, so the menu
						// check mark and the stored setting match after the click.
						Controller.ApplicationSession.AutoUserLogin = tsmiSender.Checked;
						break;
					case "defineContactFilterToolStripMenuItem":
						this.InitContactFilterView();
						break;
					case "mailMergeToolStripMenuItem":
						this.InitMailMergeView();
						break;
					case "aboutGartarelToolStripMenuItem":
						AboutDialog aboutDialog = new AboutDialog();
						aboutDialog.ShowDialog();
						break;
					case "onlineHelpdeskToolStripMenuItem":
						LiveHelpView liveHelpView = new LiveHelpView();
						liveHelpView.Show();
						break;
					case "helpToolStripMenuItem1":
						// Any culture whose name starts with "de" gets the German help file; every
						// other culture gets the default help file, both from the startup
						// directory.
						if (ConfigLocal.CurrentCulture.ToString().StartsWith("de"))
						{
							System.Windows.Forms.Help.ShowHelp(currentView, System.Windows.Forms.Application.StartupPath + "\\GartarelHilfe.chm", HelpNavigator.TableOfContents);
						}
						else
						{
							System.Windows.Forms.Help.ShowHelp(currentView, System.Windows.Forms.Application.StartupPath + "\\GartarelHelp.chm", HelpNavigator.TableOfContents);
						}
						break;
					case "enterLicenseCodeToolStripMenuItem":
						EnterRegCodeDialog enterRegCodeDialog = new EnterRegCodeDialog();
						// A code is only applied when the dialog returns OK. It is saved, the
						// registry values are reloaded and registration runs in that order, so the
						// check that follows sees the new key.
						if (enterRegCodeDialog.ShowDialog() == DialogResult.OK)
						{
							ProductInfo.SaveRegKey(enterRegCodeDialog.EnteredCode);
							ProductInfo.GetValuesFromRegistry();
							ProductInfo.RegisterGartarel();
							// A variant that is still Free after registration means the entered
							// key was not accepted; any other variant needs a restart before it
							// takes effect.
							if (ProductInfo.productVariant == EvbeBex.Utils.ProductVariant.Free)
							{
								DevComponents.DotNetBar.MessageBoxEx.Show(Gartarel.Resources.Strings.ERROR_INVALID_REGISTRATION, "Gartarel",
								          MessageBoxButtons.OK, MessageBoxIcon.Error);
							}
							else
							{
								DevComponents.DotNetBar.MessageBoxEx.Show(Gartarel.Resources.Strings.NEED_RESTART);
							}
						}
						break;
					case "showSystemReportToolStripMenuItem":
						this.mainView.Refresh();
						// The wait cursor covers building the report dialog. Show is modeless, so
						// the default cursor comes back as soon as the dialog appears, not when it
						// closes.
						this.mainView.Cursor=System.Windows.Forms.Cursors.WaitCursor;
						SysReportDialog srd = new SysReportDialog();
						srd.Show();
						this.mainView.Cursor = System.Windows.Forms.Cursors.Default;
						break;
				}
			}
			catch (Exception ex)
			{
				EvbeBex.Debug.WriteLogLine(ex);
			}
		}
		/// <summary>
		/// The main view packs its current selection into a DataObject; a null result means nothing
		/// is selected and the clipboard is left as it was. A missing main view also leaves the
		/// clipboard untouched.
		/// </summary>
		private void HandleGlobalCopy()
		{
			try
			{
				if (this.mainView != null)
				{
					DataObject dataObject=this.mainView.GetSelectedDataObject();
					if (dataObject != null)
					{
						Clipboard.SetDataObject(dataObject);
					}
				}
			}
			catch (Exception e)
			{
				EvbeBex.Debug.WriteLogLine(e);
			}
		}
		/// <summary>
		/// Copies first and then deletes the same selection from the model, so the clipboard
		/// already holds the items when they disappear. Only the focused dock is affected; other
		/// dock types are copied but nothing is deleted.
		/// </summary>
		private void HandleGlobalCut()
		{
			try
			{
				this.HandleGlobalCopy();
				List<User> displayedUsers;
				switch(this.mainView.FocusedDock)
				{
					case MainView.MainViewDockTypes.Calendar:
						foreach(Appointment appointment in this.mainView.SelectedAppointments)
						{
							displayedUsers = null;
							// Looks up the users the appointment belongs to by
							// OriginalOccurrenceId; if no users come back, the appointment is not
							// deleted.
							EvbeBex.ModelClasses.Model.Instance.GetUsersForItemId(appointment.OriginalOccurrenceId, true, false, false, out displayedUsers);
							if (displayedUsers != null)
							{
								EvbeBex.ModelClasses.Model.Instance.DeleteLocalAppointment(displayedUsers, appointment);
							}
						}
						break;
					case MainView.MainViewDockTypes.Tasks:
						foreach(Todo todo in this.mainView.SelectedTodos)
						{
							displayedUsers = null;
							EvbeBex.ModelClasses.Model.Instance.GetUsersForItemId(todo.ItemId, false, true, false, out displayedUsers);
							if (displayedUsers != null)
							{
								EvbeBex.ModelClasses.Model.Instance.DeleteLocalTodo(displayedUsers, todo);
							}
						}
						break;
					case MainView.MainViewDockTypes.Contacts:
						foreach(Contact contact in this.mainView.SelectedContacts)
						{
							// Contacts are deleted without a user lookup, unlike appointments and
							// tasks.
							EvbeBex.ModelClasses.Model.Instance.DeleteLocalContact(contact);
						}
						break;
				}
			}
			catch (Exception e)
			{
				EvbeBex.Debug.WriteLogLine(e);
			}
		}
		/// <summary>
		/// DateTime.MinValue works as the marker for "no target time", so pasted appointments keep
		/// their original times.
		/// </summary>
		private void HandleGlobalPaste()
		{
			HandleGlobalPaste(DateTime.MinValue);
		}
		/// <summary>
		/// Only one kind of item is pasted. The first pastable flag that is true wins, checked in
		/// the order appointments, tasks, contacts. The data is read under the full type name of
		/// List&lt;T&gt;, matching what the copy stored; each item is created locally and then sent
		/// on with UpdateNetwork.
		/// </summary>
		private void HandleGlobalPaste(DateTime hitTime)
		{
			try
			{
				ModelContent pastedModelContent = null;
				IDataObject dataObject = Clipboard.GetDataObject();
				if (dataObject != null)
				{
					string[] formats = dataObject.GetFormats();
					//from Gartarel:
					if (this.mainView != null && this.mainView.AppointmentsPastable)
					{
						List<Appointment> appointments=(List<Appointment>)dataObject.GetData(typeof(List<Appointment>).FullName);
						TimeSpan span;
						foreach(Appointment appointment in appointments)
						{
							// With a target time, every date moves by the same span. An
							// appointment from 09:00 to 10:00 pasted at 14:00 gives a span of 5
							// hours, so it becomes 14:00 to 15:00 and a 08:45 reminder becomes
							// 13:45.
							if (hitTime > DateTime.MinValue)
							{
								//Don't change the displayed duration
								TimeSpan duration=appointment.End-appointment.Start;
								span = hitTime - appointment.Start;
								appointment.Start = appointment.Start.Add(span);
								appointment.End = appointment.End.Add(span);
								if (appointment.DoRemind == true)
								{
									// The reminder time is shifted only when reminders are on;
									// otherwise it keeps its old value.
									appointment.RemindTime = appointment.RemindTime.Add(span); 
								}
								if (appointment.IsRecurring == true)
								{
									// A recurring appointment's series start and end move by the
									// same span, so the series keeps its position relative to the
									// first occurrence.
									appointment.Recurrance.Start = appointment.Recurrance.Start.Add(span);
									appointment.Recurrance.End = appointment.Recurrance.End.Add(span);
									// Set to MinValue, so no acknowledgement recorded for the old
									// times carries over to the moved series.
									appointment.Recurrance.RemindersAcknowlagedUntil = DateTime.MinValue;
								}
							}
							pastedModelContent = EvbeBex.ModelClasses.Model.Instance.CreateLocalAppointment(appointment);
							this.UpdateNetwork(pastedModelContent);
						}
					}
					else if (this.mainView != null && this.mainView.TodosPastable)
					{
						List<Todo> todos=(List<Todo>)dataObject.GetData(typeof(List<Todo>).FullName);
						foreach(Todo todo in todos)
						{
							pastedModelContent = EvbeBex.ModelClasses.Model.Instance.CreateLocalTodo(todo);
							this.UpdateNetwork(pastedModelContent);
						}
					}
					else if (this.mainView != null && this.mainView.ContactsPastable)
					{
						List<Contact> contacts=(List<Contact>)dataObject.GetData(typeof(List<Contact>).FullName);
						foreach(Contact contact in contacts)
						{
							pastedModelContent = EvbeBex.ModelClasses.Model.Instance.CreateLocalContact(contact);
							this.UpdateNetwork(pastedModelContent);
						}
					}
				}
			}
			catch (Exception e)
			{
				EvbeBex.Debug.WriteLogLine(e);
			}
		}

		private void InitPageSetup()
		{
			this.print.DisplayPageSetupDialog();
		}

		/// <summary>
		/// The properties dialog starts from the current print properties. They are stored back
		/// only on OK, so Cancel leaves the print settings unchanged and no preview opens.
		/// </summary>
		private void HandlePrintPreview()
		{
			Printing.PrintPropertiesDialog ppDialog = new Printing.PrintPropertiesDialog();
			ppDialog.PrintProperties = this.print.PrintProperties;
			if (ppDialog.ShowDialog() == DialogResult.OK)
			{
				print.PrintProperties = ppDialog.PrintProperties;
				print.DisplayPrintPreviewDialog();
			}
		}
		
		/// <summary>
		/// Same flow as the preview, but it ends in the print dialog instead.
		/// </summary>
		private void HandlePrint()
		{
			Printing.PrintPropertiesDialog ppDialog = new Printing.PrintPropertiesDialog();
			ppDialog.PrintProperties = this.print.PrintProperties;
			if (ppDialog.ShowDialog() == DialogResult.OK)
			{
				print.PrintProperties = ppDialog.PrintProperties;
				print.DisplayPrintDialog();
			}	
		}
		private void HandleHolidayDownloadFinished()
		{
			// Loads holidays from holidays2.xml in the data directory, filtered by the configured
			// holiday country.
			EvbeBex.ModelClasses.Model.Instance.LoadHolidaysFromFile(dataBasedir+@"\holidays2.xml", Controller.ConfigLocal.holidayCountry.ToString());
		}
		
		private void HandleHolidayDownloadError(string error)
		{
		}
		/// <summary>
		/// Loads the named settings from the data directory and shows their mappings before the
		/// preparation dialog gets them. The process dialog then uses the settings as edited in
		/// that dialog, not the loaded copy.
		/// </summary>
		private void HandleImportFromGenericCsv(string settingsName)
		{
			ImportPrepGenericCsv importPrepGenericCsv = new ImportPrepGenericCsv();
			EvbeBex.ModelClasses.DataImportCsvSettings dataImportCsvSetting=EvbeBex.ModelClasses.Model.Instance.LoadDataImportCsvSetting(settingsName, Controller.dataBasedir);
			dataImportCsvSetting.ShowMappings();
			importPrepGenericCsv.SetDataImportCsvSettings(dataImportCsvSetting);

			if (importPrepGenericCsv.ShowDialog() == DialogResult.OK)
			{
				ImportProcessDialog importProcessDialog = new ImportProcessDialog();
				importProcessDialog.DataImportCsvSetting = importPrepGenericCsv.DataImportCsvSetting;
				importProcessDialog.ImportType = EvbeBex.ModelClasses.DataImport.ImportDataTypes.CsvFileGeneric;
				if (importProcessDialog.ShowDialog() == DialogResult.OK)
				{
					EvbeBex.ModelClasses.Model.Instance.InsertNews(importProcessDialog.ImportedContent);
				}
			}
		}
		private void HandleImportFromGartarelV1()
		{
			ImportPrepGartarelV1 importPrepGartarelV1 = new ImportPrepGartarelV1();
			// The default search path is the parent of the startup directory. For example,
			// C:\Apps\Gartarel\bin becomes C:\Apps\Gartarel.
			importPrepGartarelV1.SelectedPath = Application.StartupPath.Substring(0, Application.StartupPath.LastIndexOf("\\"));
			if (importPrepGartarelV1.ShowDialog() == DialogResult.OK)
			{
				ImportProcessDialog importProcessDialog = new ImportProcessDialog();
				importProcessDialog.ImportType = EvbeBex.ModelClasses.DataImport.ImportDataTypes.GartarelV1;
				importProcessDialog.ImportDirectory = importPrepGartarelV1.SelectedPath;
				// An empty or null password becomes an empty string; anything else is converted
				// with CreateNetPassword before it reaches the import.
				if (String.IsNullOrEmpty(importPrepGartarelV1.Password))
				{
					importProcessDialog.NetworkPassword = "";
				}
				else
				{
					importProcessDialog.NetworkPassword = EvbeBex.GartarelV1.ModelV1.CreateNetPassword(importPrepGartarelV1.Password);
				}
				if (importProcessDialog.ShowDialog() == DialogResult.OK)
				{
					EvbeBex.ModelClasses.Model.Instance.InsertNews(importProcessDialog.ImportedContent);
				}
			}
		}
		/// <summary>
		/// The import start is preset to 14 days before now, which the user can change. The chosen
		/// start and the three item-type choices are copied onto the process dialog.
		/// </summary>
		private void HandleImportFromOutlook()
		{
			ImportPrepOutlook importPrepOutlook = new ImportPrepOutlook();
			importPrepOutlook.ImportStart=DateTime.Now.AddDays(-14);
			if (importPrepOutlook.ShowDialog() == DialogResult.OK)
			{
				ImportProcessDialog importProcessDialog = new ImportProcessDialog();
				importProcessDialog.ImportStart=importPrepOutlook.ImportStart;
				importProcessDialog.ImportType = EvbeBex.ModelClasses.DataImport.ImportDataTypes.OutlookCOM;
				importProcessDialog.ImportAppos = importPrepOutlook.ImportAppos;
				importProcessDialog.ImportTodos = importPrepOutlook.ImportTodos;
				importProcessDialog.ImportContacts = importPrepOutlook.ImportContacts;
				if (importProcessDialog.ShowDialog() == DialogResult.OK)
				{
					EvbeBex.ModelClasses.Model.Instance.InsertNews(importProcessDialog.ImportedContent);
				}
			}		
		}
		/// <summary>
		/// The file chooser only picks a single file; what happens next depends on how many events
		/// the file holds.
		/// </summary>
		private void HandleImportFromiCalendar()
		{
			OpenFileDialog ofd = new OpenFileDialog();
			ofd.Filter = "iCalendar (*.ICS)|*.ICS|" + Gartarel.Resources.Strings.ALL_FILES + " (*.*)|*.*";
			ofd.Multiselect = false;
			if (ofd.ShowDialog() == DialogResult.OK)
			{
				this.ImportFromICALFile(ofd.FileName);
			}
		}
		/// <summary>
		/// In this overload, ImportDirectory carries a file path, not a directory.
		/// </summary>
		private void HandleImportFromiCalendar(string fileName)
		{
			ImportProcessDialog importProcessDialog = new ImportProcessDialog();
			importProcessDialog.ImportDirectory = fileName; //Here: Filename!
			importProcessDialog.ImportType = EvbeBex.ModelClasses.DataImport.ImportDataTypes.ICS;
			if (importProcessDialog.ShowDialog() == DialogResult.OK)
			{
				EvbeBex.ModelClasses.Model.Instance.InsertNews(importProcessDialog.ImportedContent);
			}
		}
		
		private void ImportFromICALFile(string filename)
		{
			try
			{
				// Exactly one event opens a prefilled new appointment editor for the acting user
				// instead of importing directly. More than one event goes through the batch import
				// overload. Zero events does nothing.
				int eventCount=Model.Instance.GetICalEventCount(filename);
				if (eventCount == 1)
				{
					List<User> displayedUsers = new List<User>();
					displayedUsers.Add(Model.Instance.ActingUser);
					Appointment appointment = Appointment.FromVCFFile(filename, EvbeBex.ModelClasses.Model.Instance.ActingUser);
					//This method updates the view:
					this.DisplayNewAppointment(displayedUsers, appointment);
				}
				else if (eventCount > 1)
				{
					this.HandleImportFromiCalendar(filename);
				}
			}
			catch (Exception ex)
			{
				EvbeBex.Debug.WriteLogLine(ex);
			}
		}

		/// <summary>
		/// After a successful import, only the first contact of the first imported user is opened,
		/// in EditNew mode. If there are no users or no contacts, nothing is shown. Unlike the
		/// other imports, nothing is passed to InsertNews here.
		/// </summary>
		private void HandleImportFromVCF()
		{
			OpenFileDialog ofd = new OpenFileDialog();
			ofd.Filter = "VCF (*.VCF)|*.VCF|" + Gartarel.Resources.Strings.ALL_FILES + " (*.*)|*.*";
			ofd.Multiselect = false;
			if (ofd.ShowDialog() == DialogResult.OK)
			{
				ImportProcessDialog importProcessDialog = new ImportProcessDialog();
				importProcessDialog.ImportDirectory = ofd.FileName; //Here: Filename!
				importProcessDialog.ImportType = EvbeBex.ModelClasses.DataImport.ImportDataTypes.VCF;
				if (importProcessDialog.ShowDialog() == DialogResult.OK)
				{
					if (importProcessDialog.ImportedContent.users != null && importProcessDialog.ImportedContent.users.Count > 0)
					{
						EvbeBex.ModelClasses.User user = (EvbeBex.ModelClasses.User)importProcessDialog.ImportedContent.users[0];
						if (user.contacts != null && user.contacts.Count > 0)
						{
							EvbeBex.ModelClasses.Contact contact = (EvbeBex.ModelClasses.Contact)user.contacts[0];
							this.InitContactView(contact, Gartarel.Views.ContactViewNG.ContactViewModes.EditNew);
						}
					}
				}
			}
		}
		private void HandleImportFromSugar()
		{
			ImportPrepGenericCsv importPrepGenericCsv = new ImportPrepGenericCsv();
			// Uses the settings the model returns for "Sugar Contacts", not settings loaded from
			// the data directory, and then follows the same two dialogs as the generic CSV import.
			importPrepGenericCsv.SetDataImportCsvSettings(EvbeBex.ModelClasses.Model.Instance.GetDataImportCsvSetting("Sugar Contacts"));
			if (importPrepGenericCsv.ShowDialog() == DialogResult.OK)
			{
				ImportProcessDialog importProcessDialog = new ImportProcessDialog();
				importProcessDialog.DataImportCsvSetting = importPrepGenericCsv.DataImportCsvSetting;
				importProcessDialog.ImportType = EvbeBex.ModelClasses.DataImport.ImportDataTypes.CsvFileGeneric;
				if (importProcessDialog.ShowDialog() == DialogResult.OK)
				{
					EvbeBex.ModelClasses.Model.Instance.InsertNews(importProcessDialog.ImportedContent);
				}
			}
		}
		private void HandleImportFromNewGenericCsv()
		{
			ImportPrepGenericCsv importPrepGenericCsv = new ImportPrepGenericCsv();
			// Presets only a settings name; the mappings are defined by the user in the
			// preparation dialog.
			importPrepGenericCsv.SettingsName = "New Custom Settings";
			if (importPrepGenericCsv.ShowDialog() == DialogResult.OK)
			{
				ImportProcessDialog importProcessDialog = new ImportProcessDialog();
				importProcessDialog.DataImportCsvSetting = importPrepGenericCsv.DataImportCsvSetting;
				importProcessDialog.ImportType = EvbeBex.ModelClasses.DataImport.ImportDataTypes.CsvFileGeneric;
				if (importProcessDialog.ShowDialog() == DialogResult.OK)
				{
					EvbeBex.ModelClasses.Model.Instance.InsertNews(importProcessDialog.ImportedContent);
				}
			}
		}
		private void HandleExportGartarelCSV()
		{
			ExportPrepGartarelCSV exportPrepGartarelCSV = new ExportPrepGartarelCSV();
			exportPrepGartarelCSV.ExportType = ExportTypes.GartarelCSV;
			if (exportPrepGartarelCSV.ShowDialog() == DialogResult.OK)
			{
				ExportProcessDialog exportProcessDialog = new ExportProcessDialog();
				exportProcessDialog.exportPath = exportPrepGartarelCSV.ExportPath;
				exportProcessDialog.exportAllUsers = exportPrepGartarelCSV.ExportAllUsers;
				exportProcessDialog.exportType = exportPrepGartarelCSV.ExportType;
				// An export of all users needs the admin password, checked against the session's
				// network password. If the check fails, an error is shown and the process dialog
				// never opens. Single-user exports skip the check.
				if (exportPrepGartarelCSV.ExportAllUsers && !EvbeBex.Utilities.CorrectAdminPassword(exportPrepGartarelCSV.AdminPassword, Controller.ApplicationSession.NetworkPassword))
				{
					DevComponents.DotNetBar.MessageBoxEx.Show(Gartarel.Resources.Strings.ERROR_INVALID_ADMIN_PASSWORD);
				}
				else
				{
					exportProcessDialog.ShowDialog();
				}
			}
		}

		private void HandleExportGartarelXml()
		{
			ExportPrepGartarelXML exportPrepGartarelXml = new ExportPrepGartarelXML();
			exportPrepGartarelXml.ExportType = EvbeBex.ModelClasses.DataExport.ExportTypes.GartarelXML;
			if (exportPrepGartarelXml.ShowDialog() == DialogResult.OK)
			{
				ExportProcessDialog exportProcessDialog = new ExportProcessDialog();
				exportProcessDialog.exportPath = exportPrepGartarelXml.ExportPath;
				exportProcessDialog.exportAllUsers = exportPrepGartarelXml.ExportAllUsers;
				exportProcessDialog.exportType = exportPrepGartarelXml.ExportType;
				if (exportPrepGartarelXml.ExportAllUsers && !EvbeBex.Utilities.CorrectAdminPassword(exportPrepGartarelXml.AdminPassword, Controller.ApplicationSession.NetworkPassword))
				{
					DevComponents.DotNetBar.MessageBoxEx.Show(Gartarel.Resources.Strings.ERROR_INVALID_ADMIN_PASSWORD);
				}
				else
				{
					exportProcessDialog.ShowDialog();
				}
			}
		}

		private void HandleExportOutlook()
		{
			ExportPrepOutlook exportPrepOutlook = new ExportPrepOutlook();
			exportPrepOutlook.ExportType = EvbeBex.ModelClasses.DataExport.ExportTypes.Outlook;
			// The oldest exported appointment is preset to one month before now. The chosen item
			// types and that date are copied onto the process dialog.
			exportPrepOutlook.OldestAppo = DateTime.Now.AddMonths(-1); 
			if (exportPrepOutlook.ShowDialog() == DialogResult.OK)
			{
				ExportProcessDialog exportProcessDialog = new ExportProcessDialog();
				exportProcessDialog.exportAppos = exportPrepOutlook.ExportAppointments;
				exportProcessDialog.oldestAppo = exportPrepOutlook.OldestAppo;
				exportProcessDialog.exportTodos = exportPrepOutlook.ExportTodos;
				exportProcessDialog.exportFinishedTodos = exportPrepOutlook.ExportFinishedTodos;
				exportProcessDialog.exportContacts = exportPrepOutlook.ExportContacts;
				exportProcessDialog.exportType = EvbeBex.ModelClasses.DataExport.ExportTypes.Outlook;
				exportProcessDialog.ShowDialog();
			}
		}
		
		/// <summary>
		/// Unlike the main menu handler, this has no try block. The owning ContextMenuStrip is
		/// found either directly or, for submenu items, through the dropdown's OwnerItem, whose
		/// owner is the strip. The strip's Tag must hold a ContextMenuInfo.
		/// </summary>
		private void HandleMainViewContextMenuItemClicked(object sender, EventArgs e)
		{
			ToolStripMenuItem tsmiSender = (ToolStripMenuItem)sender;
			ContextMenuStrip cms = null;
			if (tsmiSender.Owner is ContextMenuStrip)
			{
				cms = (ContextMenuStrip)tsmiSender.Owner;
			}
			else
			{
				ToolStripDropDownMenu ownerMenu = (ToolStripDropDownMenu)tsmiSender.Owner;
				cms = (ContextMenuStrip)ownerMenu.OwnerItem.Owner;
			}
			if (cms == null) return;
			MainView.ContextMenuInfo cmInfo = (MainView.ContextMenuInfo)cms.Tag;
			Appointment appointment;
			List<User> displayedUsers;
			DateTime hitTime;
			ConfigView configView;
			ModelContent modelContent;
			ChatView chatView;
			switch(tsmiSender.Name)
			{
				case "appointmentProperties":
					appointment = (Appointment)cmInfo.context;
					this.DisplayEditAppointment(appointment.OriginalOccurrenceId);
					break;
				case "appointmentDelete"://Delete Appointment
					appointment = (Appointment)cmInfo.context;
					// Copies the model's displayed users into a list sized to their count, so the
					// delete dialog gets every calendar currently shown.
					displayedUsers = new List<User>(EvbeBex.ModelClasses.Model.Instance.MainViewDisplayedUsers.Count);
					foreach (User user in EvbeBex.ModelClasses.Model.Instance.MainViewDisplayedUsers.Values)
					{
						displayedUsers.Add(user);
					}
					this.DisplayDeleteAppointment(displayedUsers, appointment);
					break;
				case "appointmentCopy":
					this.HandleGlobalCopy();
					break;
				case "appointmentCut":
					this.HandleGlobalCut();
					break;
				case "calendarNewAppointment":
					hitTime = (DateTime)cmInfo.context;
					appointment = this.CreateNewAppointment(hitTime);
					// A click time at hour 0 makes an all-day event. A 00:00 hit gives an all-day
					// appointment, while 09:00 gives a timed one.
					if (hitTime.Hour == 0) appointment.IsAllDayEvent = true;
					this.DisplayNewAppointment(cmInfo.calendarUsers, appointment);
					break;
				case "calendarPasteToolStripMenuItem":
					hitTime = (DateTime)cmInfo.context;
					this.HandleGlobalPaste(hitTime);
					break;
				case "selectBackgroungImageToolStripMenuItem":
					configView=this.InitConfigView();
					configView.ShowViewPanel();
					break;
				case "todoMarkAsDone":
					if (cmInfo.context != null && cmInfo.context is List<Todo>)
					{
						// Each task is marked done locally first, and the resulting content is
						// then sent to the network.
						foreach (Todo todo in (List<Todo>)cmInfo.context)
						{
							//Update locally
							modelContent = EvbeBex.ModelClasses.Model.Instance.MarkAsDoneLocalTodo(todo);
							//Send
							this.UpdateNetwork(modelContent);
						}
					}
					break;
				case "todoDelete":
					if (cmInfo.context != null && cmInfo.context is List<Todo>)
					{
						foreach (Todo todo in (List<Todo>)cmInfo.context)
						{
							// Opens one delete dialog per selected task, each for the context
							// menu's calendar users.
							this.DisplayDeleteTodo(cmInfo.calendarUsers, todo);
						}
					}
					break;
				case "todoProperties":
					if (cmInfo.context != null && cmInfo.context is List<Todo>)
					{
						foreach (Todo todo in (List<Todo>)cmInfo.context)
						{
							// Opens one task view per selected task, all for the first calendar
							// user, with false because these tasks already exist.
							this.InitTodoView(cmInfo.calendarUsers[0], todo, false);
						}
					}
					break;
				case "terminToolStripMenuItem": //New Appointment
					this.DisplayNewAppointment(cmInfo.calendarUsers, null);
					break;
				case "aufgabeToolStripMenuItem": //New Task
					// A new task is created only when the acting user may write to the first
					// calendar user's data; otherwise the click does nothing.
					if (cmInfo.calendarUsers[0].MayUserWrite(Controller.ApplicationSession.ActingUser))
					{
						this.InitTodoView(cmInfo.calendarUsers[0], new EvbeBex.ModelClasses.Todo(EvbeBex.ModelClasses.InfoItem.CreateId(), true, Controller.ApplicationSession.ActingUser), true);
					}
					break;
				case "sendMessageToolStripMenuItem":
					chatView = this.InitChatView();
					chatView.CheckReceiver(cmInfo.calendarUsers);
					break;
				case "openCalendarToolStripMenuItem":
					// Toggles the user's large calendar panel: a user already shown is removed,
					// otherwise the user is added. The view is then refreshed in both cases.
					if (EvbeBex.ModelClasses.Model.Instance.MainViewDisplayedUsers.Contains(cmInfo.calendarUsers[0].ItemId))
					{
						EvbeBex.ModelClasses.Model.Instance.RemoveLargeViewUserPanels(cmInfo.calendarUsers[0], false, Controller.ApplicationSession.ActingUser);
					}
					else
					{
						EvbeBex.ModelClasses.Model.Instance.AddLargeViewUserPanels(cmInfo.calendarUsers[0], false);
					}
					this.mainView.UpdateView();
					break;
			}
		}
	}
}
