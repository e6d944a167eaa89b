using System.ComponentModel;
using System.Windows.Forms;

namespace Gartarel
{
	internal class CheckedUserListBox
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// The constructor does not call InitializeComponent, so components stays null.
		/// </summary>
		public CheckedUserListBox()
		{
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}
		#endregion
	}
}
