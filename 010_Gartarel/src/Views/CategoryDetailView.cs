/*
 * A fixed dialog whose controls also hold its data: the name lives in the text box, the colour in
 * the colour button's background and the picture in the picture box, so the properties read and
 * write those controls directly. A caller sets the properties, shows the form modally and reads
 * them back when OK closes it. The colour and picture buttons change the values in place through
 * their own dialogs, and "No picture" clears the picture.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace Gartarel.Views
{
    /// <summary>
    /// Name, colour and optional picture of one category; CategoryView reads them back after OK.
    /// </summary>
    public class CategoryDetailView : XtraForm
    {
        private TextEdit textEditName = new TextEdit { Name = "textEditName" };
        private SimpleButton simpleButtonColor = new SimpleButton { Name = "simpleButtonColor", Text = "Colour..." };
        private PictureBox pictureBoxImage = new PictureBox { Name = "pictureBoxImage", SizeMode = PictureBoxSizeMode.Zoom, BorderStyle = BorderStyle.FixedSingle };
        private SimpleButton simpleButtonImage = new SimpleButton { Name = "simpleButtonImage", Text = "Picture..." };
        private SimpleButton simpleButtonNoImage = new SimpleButton { Name = "simpleButtonNoImage", Text = "No picture" };
        /// <summary>
        /// OK and Cancel close a modal ShowDialog through their DialogResult alone; there is no OK
        /// handler, so no input is checked here.
        /// </summary>
        private SimpleButton simpleButtonOk = new SimpleButton { Name = "simpleButtonOk", Text = "OK", DialogResult = DialogResult.OK };
        private SimpleButton simpleButtonCancel = new SimpleButton { Name = "simpleButtonCancel", Text = "Cancel", DialogResult = DialogResult.Cancel };

        public CategoryDetailView()
        {
            Text = "Category";
            ClientSize = new Size(330, 150);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            Controls.Add(new LabelControl { Text = "Name", Bounds = new Rectangle(12, 14, 60, 20) });
            textEditName.SetBounds(80, 12, 238, 22);
            simpleButtonColor.SetBounds(80, 44, 100, 25);
            pictureBoxImage.SetBounds(80, 76, 32, 32);
            simpleButtonImage.SetBounds(120, 80, 95, 25);
            simpleButtonNoImage.SetBounds(223, 80, 95, 25);
            simpleButtonOk.SetBounds(162, 117, 75, 25);
            simpleButtonCancel.SetBounds(243, 117, 75, 25);
            Controls.AddRange(new Control[] { textEditName, simpleButtonColor, pictureBoxImage, simpleButtonImage, simpleButtonNoImage, simpleButtonOk, simpleButtonCancel });
            AcceptButton = simpleButtonOk;
            CancelButton = simpleButtonCancel;
            // Each new dialog starts with SteelBlue; a caller editing an existing category
            // overwrites it through CatColor.
            CatColor = Color.SteelBlue;
            simpleButtonColor.Click += simpleButtonColor_Click;
            simpleButtonImage.Click += simpleButtonImage_Click;
            simpleButtonNoImage.Click += (s, e) => CatImage = null;
        }

        public string Catname { get { return textEditName.Text; } set { textEditName.Text = value; } }

        public Color CatColor { get { return simpleButtonColor.BackColor; } set { simpleButtonColor.BackColor = value; } }

        public Image CatImage { get { return pictureBoxImage.Image; } set { pictureBoxImage.Image = value; } }

        private void simpleButtonColor_Click(object sender, EventArgs e)
        {
            // The colour dialog opens on the current colour, and only an OK result changes it, so
            // Cancel keeps the previous choice.
            using (ColorDialog dialog = new ColorDialog { Color = CatColor })
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    CatColor = dialog.Color;
        }

        private void simpleButtonImage_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dialog = new OpenFileDialog { Filter = "Images|*.png;*.bmp;*.gif;*.jpg;*.ico" })
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    CatImage = new Bitmap(Image.FromFile(dialog.FileName), 16, 16);
        }
    }
}
