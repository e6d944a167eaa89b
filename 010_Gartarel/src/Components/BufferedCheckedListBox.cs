/*
 * A CheckedListBox that turns on double buffering and WM_PAINT-only painting in its constructor so
 * that redraws don't flicker. It also owns a components container, which InitializeComponent
 * creates and Dispose releases.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace Gartarel.Components
{
    public class BufferedCheckedListBox : CheckedListBox
    {
        private IContainer components;

        ////////////////////////////////////////////////////////////////////

        public BufferedCheckedListBox()
        {
            InitializeComponent();

            // Paint through an off-screen buffer to avoid flicker
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);

            // Ignore background erasing and do all painting in WM_PAINT
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
        }

        ////////////////////////////////////////////////////////////////////

        protected override void Dispose(bool disposing)
        {
            // The container is disposed only on an explicit Dispose, not from a finalizer, and the
            // base class is always called afterwards.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        ////////////////////////////////////////////////////////////////////

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
    }
}
