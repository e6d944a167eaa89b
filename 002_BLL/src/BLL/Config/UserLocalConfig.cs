/*
 * Holds one user's machine-local settings as a single object that is read from and written to a
 * file with DataContractSerializer. Load returns a usable object in every case: it falls back to
 * defaults when the file is missing or cannot be read, and it remembers the path that Save later
 * writes to. Each setting is a private field behind a property whose setter goes through Set,
 * which raises PropertyChanged only on a real change. Open folders are kept per folder type and
 * changed only through CheckFolder, which raises FolderOpened or FolderClosed. Nothing in the
 * class saves on its own, so callers must call Save or SaveAsync.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using BLL.Trace;

namespace BLL.Config
{
    /// <summary>
    /// The views the e-mail module can show.
    /// </summary>
    public enum EmailModuleView
    {
        /// <summary>
        /// The serializer writes these members by name. Renaming one makes an older settings file
        /// fail to load, and Load then falls back to the defaults.
        /// </summary>
        IPAD,
        TREE,
        STYLED_TREE
    }

    /// <summary>
    /// The settings of one user on this machine (file "userLocalConfig" in the user's local
    /// settings folder): view modes, groupings, open folders, window states, e-mail, chat and
    /// reminder options. A change raises PropertyChanged; Save/SaveAsync write the file.
    /// </summary>
    [Serializable]
    public partial class UserLocalConfig : INotifyPropertyChanged
    {
        /// <summary>
        /// Like EmailModuleView, these enums are stored by member name. Adding a member is
        /// harmless, but renaming or removing one that a saved file uses makes that file
        /// unreadable.
        /// </summary>
        public enum ContactViewModes { Cards, Table, Split, CardView, GridView }
        public enum ContactGroupings { None, ByCompany, ByFolder, ByCategory }
        public enum TaskGridViewModes { SingleLineGridView, MultiLineGridView, TimeLineGridView }
        public enum TaskGroupings { None, Instancy, Folder, Categories }
        public enum SchedViewTypes { Day, WorkWeek, Week, Month, Timeline, FourWeeks }
        public enum SchedMultiDayTypes { WorkDays, Working5Days, Working6Days }

        /// <summary>
        /// The culture of the system when the program started, before a user's culture is set.
        /// </summary>
        public static readonly CultureInfo InitialSystemCulture = CultureInfo.CurrentCulture;

        /// <summary>
        /// NonSerialized keeps the path and all subscribers out of the file. Load sets path again
        /// after every read, and a loaded object starts with no subscribers.
        /// </summary>
        [NonSerialized]
        private string path;
        [NonSerialized]
        private PropertyChangedEventHandler propertyChanged;
        [NonSerialized]
        private EventHandler<FolderEventArgs> folderOpened;
        [NonSerialized]
        private EventHandler<FolderEventArgs> folderClosed;

        /// <summary>
        /// Only the culture name is stored, not the CultureInfo; the CurrentCulture getter rebuilds
        /// the object from it.
        /// </summary>
        private string m_CurrentCultureName = InitialSystemCulture.Name;
        /// <summary>
        /// The key is the folder type's class name and the value is the OIDs of the open folders of
        /// that type. Only CheckFolder changes it, and GetOpenFolderIds hands out copies.
        /// </summary>
        private Dictionary<string, List<string>> m_OpenFolderIds = new Dictionary<string, List<string>>();
        private Dictionary<string, WindowState> m_WindowStates = new Dictionary<string, WindowState>();
        private Dictionary<Guid, string> m_UsersShownInSelector = new Dictionary<Guid, string>();
        private Dictionary<string, string> m_BlockMessagesFromUsers = new Dictionary<string, string>();
        private List<AgendaViewConfig> m_AgendaViews = new List<AgendaViewConfig>();
        private ContactViewModes m_ContactViewMode = ContactViewModes.Split;
        private ContactGroupings m_ContactGrouping = ContactGroupings.None;
        private TaskGridViewModes m_TaskGridViewMode = TaskGridViewModes.SingleLineGridView;
        private TaskGroupings m_TaskGrouping = TaskGroupings.None;
        private bool m_TaskFilterShowFinished = true;
        private bool m_TaskFilterShowCancelled = false;
        private SchedViewTypes m_SchedActiveViewType = SchedViewTypes.Week;
        private SchedMultiDayTypes m_SchedMultiDayType = SchedMultiDayTypes.WorkDays;
        private bool m_SchedMonthShowWE = true;
        private bool m_SchedMonthCompressedWE = true;
        private int m_SchedulerStartTimeIndex = 8;
        private int m_SchedulerEndTimeIndex = 18;
        private int m_SetTimeScale = 1;
        private int m_SelectedPartitionIndex = 1;
        private bool m_ShowWorkTimeOnly = false;
        private bool m_ShowDayHeaders = true;
        private bool m_ShowAllDayArea = true;
        private bool m_ShowApptShadows = true;
        private bool m_ApptBGIsFolder = false;
        private bool m_ApptLocked = false;
        private int m_DefaultApptDuration = 30;
        private bool m_DefaultReminder = true;
        private bool m_DefaultReminderPush = false;
        private int m_DefaultReminderIndex = 3;
        private bool m_WorkingWeekMonday = true;
        private bool m_WorkingWeekTuesday = true;
        private bool m_WorkingWeekWednesday = true;
        private bool m_WorkingWeekThursday = true;
        private bool m_WorkingWeekFriday = true;
        private bool m_WorkingWeekSaturday = false;
        private bool m_WorkingWeekSunday = false;
        private bool m_enableHolidays = false;
        private string m_HolidayCountry = "";
        private bool m_HideNotesCategory = false;
        private bool m_DefaultLayoutRestored = false;
        private string m_DefaultTab = "";
        private bool m_StartMinimized = false;
        private string m_Skin = "";
        private int m_LanguageIndex = 0;
        private bool m_PlayReminderSound = true;
        private string m_ReminderSoundFile = "";
        private EmailModuleView m_EmailSelectedView = EmailModuleView.IPAD;
        private int m_EmailMarkAsReadTime = 3000;
        private int m_EmailPreviewLines = 2;
        private int m_EmailTreeWidth = 200;
        private bool m_EmailNotShowColors = false;
        private bool m_EmailNotGroupByDate = false;
        private bool m_EmailShowAddress = false;
        private bool m_EmailPlaySound = true;
        private bool m_EmailSplitPanelOff = false;
        private bool m_EmailSplitPanelDirectionHorz = false;
        private string m_HtmlFontName = "Arial";
        private float m_HtmlFontSize = 10f;
        private string m_SpellCheckCulture = "";
        private bool m_SpellCheckWhileTyping = true;
        private bool m_DontShowMsg_PrintActView = false;
        private bool m_DontShowMsg_MultiContactPrint = false;
        private bool m_DontShowMsg_IGartarel = false;
        private bool m_DisableInstantMessaging = false;
        private string m_ChatSkin = "Bright";
        private bool m_ChatSendMsgWithReturn = true;
        private Color m_SpeechBubbleColor = Color.LightYellow;
        private bool m_PlayIncomingMsgSound = true;
        private string m_IncomingMsgSoundFile = "";
        private bool m_OpenChatWinForPublicMsg = false;
        private bool m_OpenChatWinForPrivateMsg = true;
        private bool m_LoadMessageHistory = true;
        private int m_LoadHistoryRange = 1;
        private bool m_ShowOnlySelectedUsers = false;
        private bool m_BlockListChanged = false;
        private bool m_RssEnabled = false;
        private bool m_ShowPopup = true;
        private string m_RssUrl = "";
        private int m_RssItemCount = 10;
        private int m_RssUpdateIntervall = 60;

        /// <summary>
        /// The explicit add and remove store subscribers in the NonSerialized propertyChanged
        /// field, so listeners are never written to the settings file.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            add { propertyChanged += value; }
            remove { propertyChanged -= value; }
        }

        /// <summary>
        /// Raised when CheckFolder opens a folder (adds it to the open folders of its type).
        /// </summary>
        public event EventHandler<FolderEventArgs> FolderOpened
        {
            add { folderOpened += value; }
            remove { folderOpened -= value; }
        }

        public event EventHandler<FolderEventArgs> FolderClosed
        {
            add { folderClosed += value; }
            remove { folderClosed -= value; }
        }

        /// <summary>
        /// The shared setter for every setting returns early when the value equals the current one.
        /// For example, if ShowDayHeaders is true, setting it to true raises nothing, while setting
        /// it to false changes the field and raises PropertyChanged with "ShowDayHeaders".
        /// </summary>
        private void Set<T>(ref T field, T value, string propertyName)
        {
            // For a List such as AgendaViews, the default comparer compares references. Assigning
            // a new list therefore always counts as a change, while changing the items of the
            // current list raises nothing. Strings compare by value.
            if (EqualityComparer<T>.Default.Equals(field, value))
                return;
            field = value;
            // The handler is copied to a local first, so a subscriber removed on another thread
            // between the null check and the call cannot leave a null delegate to invoke.
            PropertyChangedEventHandler handler = propertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }

        public CultureInfo CurrentCulture
        {
            // Returns a new CultureInfo on every read. Assigning null stores a null name, and
            // reading afterwards gives the startup culture (InitialSystemCulture) again.
            get { return new CultureInfo(m_CurrentCultureName ?? InitialSystemCulture.Name); }
            set { Set(ref m_CurrentCultureName, value == null ? null : value.Name, "CurrentCulture"); }
        }

        public bool GermanLanguage
        {
            // True for every German culture; for example, de-DE and de-AT both give "de".
            get { return CurrentCulture.TwoLetterISOLanguageName == "de"; }
        }

        /// <summary>
        /// These three dictionaries are get-only and are changed in place, so their changes raise
        /// no PropertyChanged. The changes reach the file only with the next Save.
        /// </summary>
        public Dictionary<string, WindowState> WindowStates
        {
            get { return m_WindowStates; }
        }

        public Dictionary<Guid, string> UsersShownInSelector
        {
            get { return m_UsersShownInSelector; }
        }

        public Dictionary<string, string> BlockMessagesFromUsers
        {
            get { return m_BlockMessagesFromUsers; }
        }

        public List<AgendaViewConfig> AgendaViews { get { return m_AgendaViews; } set { Set(ref m_AgendaViews, value, "AgendaViews"); } }
        public ContactViewModes ContactViewMode { get { return m_ContactViewMode; } set { Set(ref m_ContactViewMode, value, "ContactViewMode"); } }
        public ContactGroupings ContactGrouping { get { return m_ContactGrouping; } set { Set(ref m_ContactGrouping, value, "ContactGrouping"); } }
        public TaskGridViewModes TaskGridViewMode { get { return m_TaskGridViewMode; } set { Set(ref m_TaskGridViewMode, value, "TaskGridViewMode"); } }
        public TaskGroupings TaskGrouping { get { return m_TaskGrouping; } set { Set(ref m_TaskGrouping, value, "TaskGrouping"); } }
        public bool TaskFilterShowFinished { get { return m_TaskFilterShowFinished; } set { Set(ref m_TaskFilterShowFinished, value, "TaskFilterShowFinished"); } }
        public bool TaskFilterShowCancelled { get { return m_TaskFilterShowCancelled; } set { Set(ref m_TaskFilterShowCancelled, value, "TaskFilterShowCancelled"); } }
        public SchedViewTypes SchedActiveViewType { get { return m_SchedActiveViewType; } set { Set(ref m_SchedActiveViewType, value, "SchedActiveViewType"); } }
        public SchedMultiDayTypes SchedMultiDayType { get { return m_SchedMultiDayType; } set { Set(ref m_SchedMultiDayType, value, "SchedMultiDayType"); } }
        public bool SchedMonthShowWE { get { return m_SchedMonthShowWE; } set { Set(ref m_SchedMonthShowWE, value, "SchedMonthShowWE"); } }
        public bool SchedMonthCompressedWE { get { return m_SchedMonthCompressedWE; } set { Set(ref m_SchedMonthCompressedWE, value, "SchedMonthCompressedWE"); } }
        public int SchedulerStartTimeIndex { get { return m_SchedulerStartTimeIndex; } set { Set(ref m_SchedulerStartTimeIndex, value, "SchedulerStartTimeIndex"); } }
        public int SchedulerEndTimeIndex { get { return m_SchedulerEndTimeIndex; } set { Set(ref m_SchedulerEndTimeIndex, value, "SchedulerEndTimeIndex"); } }
        public int SetTimeScale { get { return m_SetTimeScale; } set { Set(ref m_SetTimeScale, value, "SetTimeScale"); } }
        public int SelectedPartitionIndex { get { return m_SelectedPartitionIndex; } set { Set(ref m_SelectedPartitionIndex, value, "SelectedPartitionIndex"); } }
        public bool ShowWorkTimeOnly { get { return m_ShowWorkTimeOnly; } set { Set(ref m_ShowWorkTimeOnly, value, "ShowWorkTimeOnly"); } }
        public bool ShowDayHeaders { get { return m_ShowDayHeaders; } set { Set(ref m_ShowDayHeaders, value, "ShowDayHeaders"); } }
        public bool ShowAllDayArea { get { return m_ShowAllDayArea; } set { Set(ref m_ShowAllDayArea, value, "ShowAllDayArea"); } }
        public bool ShowApptShadows { get { return m_ShowApptShadows; } set { Set(ref m_ShowApptShadows, value, "ShowApptShadows"); } }
        public bool ApptBGIsFolder { get { return m_ApptBGIsFolder; } set { Set(ref m_ApptBGIsFolder, value, "ApptBGIsFolder"); } }
        public bool ApptLocked { get { return m_ApptLocked; } set { Set(ref m_ApptLocked, value, "ApptLocked"); } }
        public int DefaultApptDuration { get { return m_DefaultApptDuration; } set { Set(ref m_DefaultApptDuration, value, "DefaultApptDuration"); } }
        public bool DefaultReminder { get { return m_DefaultReminder; } set { Set(ref m_DefaultReminder, value, "DefaultReminder"); } }
        public bool DefaultReminderPush { get { return m_DefaultReminderPush; } set { Set(ref m_DefaultReminderPush, value, "DefaultReminderPush"); } }
        public int DefaultReminderIndex { get { return m_DefaultReminderIndex; } set { Set(ref m_DefaultReminderIndex, value, "DefaultReminderIndex"); } }
        public bool WorkingWeekMonday { get { return m_WorkingWeekMonday; } set { Set(ref m_WorkingWeekMonday, value, "WorkingWeekMonday"); } }
        public bool WorkingWeekTuesday { get { return m_WorkingWeekTuesday; } set { Set(ref m_WorkingWeekTuesday, value, "WorkingWeekTuesday"); } }
        public bool WorkingWeekWednesday { get { return m_WorkingWeekWednesday; } set { Set(ref m_WorkingWeekWednesday, value, "WorkingWeekWednesday"); } }
        public bool WorkingWeekThursday { get { return m_WorkingWeekThursday; } set { Set(ref m_WorkingWeekThursday, value, "WorkingWeekThursday"); } }
        public bool WorkingWeekFriday { get { return m_WorkingWeekFriday; } set { Set(ref m_WorkingWeekFriday, value, "WorkingWeekFriday"); } }
        public bool WorkingWeekSaturday { get { return m_WorkingWeekSaturday; } set { Set(ref m_WorkingWeekSaturday, value, "WorkingWeekSaturday"); } }
        public bool WorkingWeekSunday { get { return m_WorkingWeekSunday; } set { Set(ref m_WorkingWeekSunday, value, "WorkingWeekSunday"); } }
        public bool enableHolidays { get { return m_enableHolidays; } set { Set(ref m_enableHolidays, value, "enableHolidays"); } }
        public string HolidayCountry { get { return m_HolidayCountry; } set { Set(ref m_HolidayCountry, value, "HolidayCountry"); } }
        public bool HideNotesCategory { get { return m_HideNotesCategory; } set { Set(ref m_HideNotesCategory, value, "HideNotesCategory"); } }
        public bool DefaultLayoutRestored { get { return m_DefaultLayoutRestored; } set { Set(ref m_DefaultLayoutRestored, value, "DefaultLayoutRestored"); } }
        public string DefaultTab { get { return m_DefaultTab; } set { Set(ref m_DefaultTab, value, "DefaultTab"); } }
        public bool StartMinimized { get { return m_StartMinimized; } set { Set(ref m_StartMinimized, value, "StartMinimized"); } }
        public string Skin { get { return m_Skin; } set { Set(ref m_Skin, value, "Skin"); } }
        public int LanguageIndex { get { return m_LanguageIndex; } set { Set(ref m_LanguageIndex, value, "LanguageIndex"); } }
        public bool PlayReminderSound { get { return m_PlayReminderSound; } set { Set(ref m_PlayReminderSound, value, "PlayReminderSound"); } }
        public string ReminderSoundFile { get { return m_ReminderSoundFile; } set { Set(ref m_ReminderSoundFile, value, "ReminderSoundFile"); } }
        public EmailModuleView EmailSelectedView { get { return m_EmailSelectedView; } set { Set(ref m_EmailSelectedView, value, "EmailSelectedView"); } }
        public int EmailMarkAsReadTime { get { return m_EmailMarkAsReadTime; } set { Set(ref m_EmailMarkAsReadTime, value, "EmailMarkAsReadTime"); } }
        public int EmailPreviewLines { get { return m_EmailPreviewLines; } set { Set(ref m_EmailPreviewLines, value, "EmailPreviewLines"); } }
        public int EmailTreeWidth { get { return m_EmailTreeWidth; } set { Set(ref m_EmailTreeWidth, value, "EmailTreeWidth"); } }
        public bool EmailNotShowColors { get { return m_EmailNotShowColors; } set { Set(ref m_EmailNotShowColors, value, "EmailNotShowColors"); } }
        public bool EmailNotGroupByDate { get { return m_EmailNotGroupByDate; } set { Set(ref m_EmailNotGroupByDate, value, "EmailNotGroupByDate"); } }
        public bool EmailShowAddress { get { return m_EmailShowAddress; } set { Set(ref m_EmailShowAddress, value, "EmailShowAddress"); } }
        public bool EmailPlaySound { get { return m_EmailPlaySound; } set { Set(ref m_EmailPlaySound, value, "EmailPlaySound"); } }
        public bool EmailSplitPanelOff { get { return m_EmailSplitPanelOff; } set { Set(ref m_EmailSplitPanelOff, value, "EmailSplitPanelOff"); } }
        public bool EmailSplitPanelDirectionHorz { get { return m_EmailSplitPanelDirectionHorz; } set { Set(ref m_EmailSplitPanelDirectionHorz, value, "EmailSplitPanelDirectionHorz"); } }
        public string HtmlFontName { get { return m_HtmlFontName; } set { Set(ref m_HtmlFontName, value, "HtmlFontName"); } }
        public float HtmlFontSize { get { return m_HtmlFontSize; } set { Set(ref m_HtmlFontSize, value, "HtmlFontSize"); } }
        public string SpellCheckCulture { get { return m_SpellCheckCulture; } set { Set(ref m_SpellCheckCulture, value, "SpellCheckCulture"); } }
        public bool SpellCheckWhileTyping { get { return m_SpellCheckWhileTyping; } set { Set(ref m_SpellCheckWhileTyping, value, "SpellCheckWhileTyping"); } }
        public bool DontShowMsg_PrintActView { get { return m_DontShowMsg_PrintActView; } set { Set(ref m_DontShowMsg_PrintActView, value, "DontShowMsg_PrintActView"); } }
        public bool DontShowMsg_MultiContactPrint { get { return m_DontShowMsg_MultiContactPrint; } set { Set(ref m_DontShowMsg_MultiContactPrint, value, "DontShowMsg_MultiContactPrint"); } }
        public bool DontShowMsg_IGartarel { get { return m_DontShowMsg_IGartarel; } set { Set(ref m_DontShowMsg_IGartarel, value, "DontShowMsg_IGartarel"); } }
        public bool DisableInstantMessaging { get { return m_DisableInstantMessaging; } set { Set(ref m_DisableInstantMessaging, value, "DisableInstantMessaging"); } }
        public string ChatSkin { get { return m_ChatSkin; } set { Set(ref m_ChatSkin, value, "ChatSkin"); } }
        public bool ChatSendMsgWithReturn { get { return m_ChatSendMsgWithReturn; } set { Set(ref m_ChatSendMsgWithReturn, value, "ChatSendMsgWithReturn"); } }
        public Color SpeechBubbleColor { get { return m_SpeechBubbleColor; } set { Set(ref m_SpeechBubbleColor, value, "SpeechBubbleColor"); } }
        public bool PlayIncomingMsgSound { get { return m_PlayIncomingMsgSound; } set { Set(ref m_PlayIncomingMsgSound, value, "PlayIncomingMsgSound"); } }
        public string IncomingMsgSoundFile { get { return m_IncomingMsgSoundFile; } set { Set(ref m_IncomingMsgSoundFile, value, "IncomingMsgSoundFile"); } }
        public bool OpenChatWinForPublicMsg { get { return m_OpenChatWinForPublicMsg; } set { Set(ref m_OpenChatWinForPublicMsg, value, "OpenChatWinForPublicMsg"); } }
        public bool OpenChatWinForPrivateMsg { get { return m_OpenChatWinForPrivateMsg; } set { Set(ref m_OpenChatWinForPrivateMsg, value, "OpenChatWinForPrivateMsg"); } }
        public bool LoadMessageHistory { get { return m_LoadMessageHistory; } set { Set(ref m_LoadMessageHistory, value, "LoadMessageHistory"); } }
        public int LoadHistoryRange { get { return m_LoadHistoryRange; } set { Set(ref m_LoadHistoryRange, value, "LoadHistoryRange"); } }
        public bool ShowOnlySelectedUsers { get { return m_ShowOnlySelectedUsers; } set { Set(ref m_ShowOnlySelectedUsers, value, "ShowOnlySelectedUsers"); } }
        public bool BlockListChanged { get { return m_BlockListChanged; } set { Set(ref m_BlockListChanged, value, "BlockListChanged"); } }
        public bool ShowPopup { get { return m_ShowPopup; } set { Set(ref m_ShowPopup, value, "ShowPopup"); } }
        public bool RssEnabled { get { return m_RssEnabled; } set { Set(ref m_RssEnabled, value, "RssEnabled"); } }
        public string RssUrl { get { return m_RssUrl; } set { Set(ref m_RssUrl, value, "RssUrl"); } }
        public int RssItemCount { get { return m_RssItemCount; } set { Set(ref m_RssItemCount, value, "RssItemCount"); } }
        public int RssUpdateIntervall { get { return m_RssUpdateIntervall; } set { Set(ref m_RssUpdateIntervall, value, "RssUpdateIntervall"); } }
        /// <summary>
        /// The OIDs of the open folders of one folder type (the type's class name).
        /// </summary>
        public IEnumerable<string> GetOpenFolderIds(string folderTypeName)
        {
            List<string> ids;
            // ToList returns a copy, so a caller may enumerate it while CheckFolder changes the
            // stored list. An unknown type gives an empty sequence, not null.
            if (m_OpenFolderIds.TryGetValue(folderTypeName, out ids))
                return ids.ToList();
            return Enumerable.Empty<string>();
        }

        /// <summary>
        /// Opens (isChecked) or closes a folder for this user and raises FolderOpened or
        /// FolderClosed; nothing happens when it already is in that state.
        /// </summary>
        public void CheckFolder(Folder folder, string folderTypeName, bool isChecked)
        {
            // The list for a type is created on first use even when closing a folder, so the key
            // then exists with an empty list and is saved that way.
            List<string> ids;
            if (!m_OpenFolderIds.TryGetValue(folderTypeName, out ids))
                m_OpenFolderIds[folderTypeName] = ids = new List<string>();
            // folder must not be null, because its OidString is read before any other check.
            string oid = folder.OidString;
            // This comparison makes both directions no-ops when nothing would change. Opening an
            // open folder (true == true) or closing a closed one (false == false) returns without
            // raising an event.
            if (isChecked == ids.Contains(oid))
                return;
            EventHandler<FolderEventArgs> handler;
            if (isChecked)
            {
                ids.Add(oid);
                handler = folderOpened;
            }
            else
            {
                ids.Remove(oid);
                handler = folderClosed;
            }
            // The event is raised after the list is updated, so a handler that calls
            // GetOpenFolderIds already sees the new state. Folder changes raise no
            // PropertyChanged.
            if (handler != null)
                handler(this, new FolderEventArgs(oid, folderTypeName));
        }

        /// <summary>
        /// Reads the settings from path; a missing or unreadable file gives the defaults.
        /// Save writes back to the same path.
        /// </summary>
        public static UserLocalConfig Load(string path, User user)
        {
            UserLocalConfig config = null;
            try
            {
                // A missing file is not an error: config stays null and the defaults are used
                // without a trace entry.
                if (File.Exists(path))
                {
                    using (FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read))
                    {
                        config = (UserLocalConfig)new DataContractSerializer(typeof(UserLocalConfig)).ReadObject(stream);
                    }
                }
            }
            catch (Exception e)
            {
                // Any read or format error is traced as a failure audit and the defaults are used.
                // The unreadable file stays on disk until the next Save overwrites it.
                Tracer.Instance.WriteLine(e.ToString(), Tracer.MessageTypes.FailureAudit, "Unable to load the local user configuration.");
            }
            if (config == null)
                config = new UserLocalConfig();
            // Set on both the loaded and the new object, because path is NonSerialized and never
            // comes from the file. Without it, Save has no file to write.
            config.path = path;
            return config;
        }

        public void Save()
        {
            // lock(this) lets only one Save write at a time, including several SaveAsync tasks
            // running at once. FileShare.None would otherwise make a second open of the file fail.
            lock (this)
            {
                // FileMode.Create truncates an existing file. path must have been set by Load; an
                // instance made with the constructor has a null path.
                using (FileStream stream = new FileStream(path, FileMode.Create, FileAccess.Write, FileShare.None))
                {
                    new DataContractSerializer(typeof(UserLocalConfig)).WriteObject(stream, this);
                }
            }
        }

        public Task SaveAsync()
        {
            // Runs Save on a thread-pool task. Errors are traced and swallowed, so the returned
            // task completes without a fault even when the write fails.
            return Task.Factory.StartNew(() =>
            {
                try
                {
                    Save();
                }
                catch (Exception e)
                {
                    Tracer.Instance.WriteLine(e.ToString(), Tracer.MessageTypes.Error, "Unable to save the local user configuration.");
                }
            });
        }
    }
}
