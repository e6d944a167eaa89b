/*
 * Provides one shared tracer object whose Start returns a new Wurst and whose Stop and ShowResults
 * do nothing here. Private helpers save a picture of a form, order tasks by start time and give
 * each distinct task class a color.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace BLL.Utilities
{
    public class TaskTracer
    {
        private Stopwatch startTimer;
        private List<Wurst> tasks;
        private static TaskTracer instance;
		/// <summary>
		/// Created on first read and reused afterwards, because the constructor is private.
		/// </summary>
		public static TaskTracer Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new TaskTracer();
                }

                return instance;
            }
        }
        private TaskTracer()
        {
			
        }

		public Wurst Start(string givenName = "")
        {
            return new Wurst();
        }

        public void Stop(Wurst task)
        {
        }

        public void ShowResults()
        {
		}

		/// <summary>
		/// Draws the clicked form at its full size into a bitmap and writes it only if the dialog
		/// returns OK; the dialog opens on the desktop and adds .png when no extension is typed.
		/// </summary>
		private void form_DoubleClick(object sender, EventArgs e)
		{
			Form f = sender as Form;
			Bitmap bm = new Bitmap(f.Width, f.Height);
			f.DrawToBitmap(bm, new Rectangle(0, 0, bm.Width, bm.Height));
			SaveFileDialog dlg = new SaveFileDialog();
			dlg.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
			dlg.DefaultExt = ".png";
			dlg.AddExtension = true;
			if (dlg.ShowDialog(f) == DialogResult.OK)
			{
				bm.Save(dlg.FileName);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private IOrderedEnumerable<Wurst> GetSortedTasks()
		{
            return tasks.OrderBy(w => w.StartTime);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private int FillColorDict(Color[] colorArr,Dictionary<string, Color> colors, int cIndex)
		{
            // Colors are taken in order from cIndex, one per distinct Class, so three classes
            // starting at index 2 use entries 2 to 4 and return 5. A class already in the
            // dictionary makes Add throw.
            foreach (var w in tasks.Select(t => t.Class).Distinct())
            {
                colors.Add(w, colorArr[cIndex]);
                cIndex++;
            }
			return cIndex;
		}
	}
}
