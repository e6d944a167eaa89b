using System;
using System.Drawing;
using System.Drawing.Text;
using System.Globalization;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using DevComponents.DotNetBar.Rendering;
using EvbeBex.ModelClasses;

namespace Gartarel.Configuration
{
	/// <summary>
	/// The settings of this machine's user for the older screens (file "config_Local" in
	/// Controller.dataBasedir): views, quick view, new entries, theme and culture. Persisted with
	/// BinaryFormatter as ConfigurationGlobal is; a file that cannot be read yields the defaults.
	/// </summary>
	[Serializable]
	public class ConfigurationLocal
	{
		public enum TimeRanges { Day, WorkWeek, Week, Month }
		public enum StartView { MAIN_VIEW, QUICK_VIEW }
		public enum QuickViewPositioningTypes { TopLeft, TopRight, BottomLeft, BottomRight }

		// main view
		public StartView startView = StartView.MAIN_VIEW;
		public bool startMinimized = false;
		public TimeRanges mainViewStartTimeRange = TimeRanges.Week;
		public int mainViewDayStartHour = 8;
		public int mainViewDayEndHour = 18;
		public int mainViewIntervallMinutes = 30;
		public bool showTimeLineAlways = false;
		public bool dragDropWithQualifier = false;
		public bool showHolidays = true;
		public string holidayCountry = RegionInfo.CurrentRegion.TwoLetterISORegionName;
		public Contact.ContactDisplayModes contactDisplayName = Contact.ContactDisplayModes.LastNameFirstName;

		// popups
		public bool showPopus = true;
		public bool infoTextPopups = true;
		public bool askForEmailNotification = true;

		// new appointments and todos
		public int newAppoDuration = 60;
		public bool newAppoDoRemind = true;
		public bool newAppoAndTodoIsPrivate = false;
		public int urgentTodoBarrier = Todo.DaysBeforeUrgent;

		// quick view
		public int quickViewStartShowDays = 7;
		public int quickViewActiveOpacity = 100;
		public int quickViewInActiveOpacity = 60;
		public bool quickViewHideInactive = false;
		public int quickViewHideInactiveAfter = 30;
		public QuickViewPositioningTypes quickViewPositioningType = QuickViewPositioningTypes.BottomRight;

		// look
		public string currentTheme = "Glass_Black";
		public TextRenderingHint textRenderingHint = TextRenderingHint.ClearTypeGridFit;
		public bool useBgImage = false;
		public int bgImageOpacity = 50;
		public int appoOpacity = 100;
		public Color mainForeColor;
		public Color veryLightBackColor;
		public Color quickViewBackColor;
		[NonSerialized]
		public Image bgImage;

		private Color baseColor;
		private string bgImagePath = "";
		private string currentCultureName = CultureInfo.CurrentCulture.Name;

		/// <summary>
		/// The colours of the theme that the older screens paint their bars and captions with.
		/// </summary>
		public static readonly Office2007ColorTable ColorTable = new Office2007ColorTable();

		public ConfigurationLocal()
		{
			BaseColor = Color.SteelBlue;
		}

		public CultureInfo CurrentCulture
		{
			get { return CultureInfo.GetCultureInfo(currentCultureName); }
			set { currentCultureName = value.Name; }
		}

		public bool GermanLanguage
		{
			get { return CurrentCulture.TwoLetterISOLanguageName == "de"; }
		}

		/// <summary>
		/// True when the culture shows times on a 24 hour clock.
		/// </summary>
		public bool CultureIs24
		{
			get { return CurrentCulture.DateTimeFormat.ShortTimePattern.Contains("H"); }
		}

		public string Theme
		{
			get { return currentTheme; }
			set { currentTheme = value; }
		}

		/// <summary>
		/// The colour the theme is tinted with: text and lines take it, backgrounds a light blend
		/// of it with white.
		/// </summary>
		public Color BaseColor
		{
			get { return baseColor; }
			set
			{
				baseColor = value;
				mainForeColor = value;
				veryLightBackColor = Blend(value, 0.9);
				quickViewBackColor = Blend(value, 0.8);
			}
		}

		/// <summary>
		/// Setting the path loads the background image; a path that is empty or cannot be loaded
		/// leaves no image.
		/// </summary>
		public string BgImagePath
		{
			get { return bgImagePath; }
			set
			{
				bgImagePath = value;
				bgImage = null;
				try
				{
					if (!string.IsNullOrEmpty(value) && File.Exists(value))
						bgImage = Image.FromFile(value);
				}
				catch (Exception e)
				{
					EvbeBex.Debug.WriteLogLine(e);
				}
			}
		}

		private static Color Blend(Color color, double white)
		{
			return Color.FromArgb((int)(color.R + (255 - color.R) * white),
			                      (int)(color.G + (255 - color.G) * white),
			                      (int)(color.B + (255 - color.B) * white));
		}

		[OnDeserialized]
		private void OnDeserialized(StreamingContext context)
		{
			BgImagePath = bgImagePath;
		}

		// Serialize & Deserialize Configuration
		public void WriteConfiguration(string path)
		{
			IFormatter formatter = new BinaryFormatter();
			using (Stream stream = new FileStream(path, FileMode.Create, FileAccess.Write, FileShare.None))
				formatter.Serialize(stream, this);
		}

		public static ConfigurationLocal ReadConfiguration(string path)
		{
			try
			{
				IFormatter formatter = new BinaryFormatter();
				formatter.Binder = new ConfigurationGlobal.ConfigurationBinder(typeof(ConfigurationLocal),
					typeof(Contact.ContactDisplayModes), typeof(TextRenderingHint), typeof(Color));
				using (Stream stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read))
					return (ConfigurationLocal)formatter.Deserialize(stream);
			}
			catch (Exception e)
			{
				// Any read or format error, including a missing file, yields the defaults.
				EvbeBex.Debug.WriteLogLine(e);
				return new ConfigurationLocal();
			}
		}
	}
}
