/*
 * Holds the values a progress display binds to: a step counter with its maximum, plus a name, a
 * company and a thumbnail address to show. Each setter passes its backing field and the new value
 * to the base class's SetProperty.
 */
using System;
using StandardModules;
using Gartarel.Connector;
using System.Windows.Controls;
using System.Windows;

namespace Gartarel.Connector
{
	public class ctrlXingUpdateProgressViewModel : ViewModelBase
	{
		#region private members
		private int currentStep;
		private int maxStep;
		private string displayName;
		private string displayCompany;
		private Uri thumbUri;
		#endregion

		#region ctor
		public ctrlXingUpdateProgressViewModel()
		{
		} 
		#endregion

		#region public members
		/// <summary>
		/// Nothing here checks the value against MaxStep or rejects negative values.
		/// </summary>
		public int CurrentStep
		{
			get
			{
				return currentStep;
			}

			set
			{
				SetProperty(ref currentStep, value);
			}
		}

		public int MaxStep
		{
			get
			{
				return maxStep;
			}

			set
			{
				SetProperty(ref maxStep, value);
			}
		}


		public string DisplayName
		{
			get
			{
				return displayName;
			}

			set
			{
				SetProperty(ref displayName, value);
			}
		}


		public string DisplayCompany
		{
			get
			{
				return displayCompany;
			}

			set
			{
				SetProperty(ref displayCompany, value);
			}
		}

		public Uri ThumbUri
		{
			get
			{
				return thumbUri;
			}

			set
			{
				SetProperty(ref thumbUri, value);
			}
		} 
		#endregion
	}
}
