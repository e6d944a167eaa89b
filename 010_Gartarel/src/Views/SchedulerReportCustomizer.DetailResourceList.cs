/*
 * Runs the detail-resource page of a scheduler report dialog. Buttons move entries between an
 * available list and a using list, or reorder the using list, and most changes rebuild the detail
 * preview through InitDetailView. The day-cell checkbox and the add-one button skip the rebuild
 * while m_bStartUp is set, so the lists can be filled during setup without redrawing. Every event
 * handler wraps a failure in a new Exception carrying the original's text. A paper-size helper
 * reads the default printer's paper kind, falling back to A4, and selects that entry in a list
 * when present.
 */
namespace Gartarel.Views {
    using System;
    using System.Drawing.Printing;
    using DevExpress.XtraEditors;
    using DevExpress.XtraEditors.Controls;

    public partial class SchedulerReportCustomizer : XtraForm {

		private void CHECK_SHOW_XTRA_CELLS_DAY_CheckedChanged(object sender, System.EventArgs e) {
			try {
				if (!m_bStartUp) {
					InitDayView();
				}
			} catch (Exception ex) {
                // The original exception, stack trace included, survives only as the message text
                // of a plain Exception.
                throw new Exception(ex.ToString());
            }
		}

        private void CHECK_DETAIL_GROUP_CheckedChanged(object sender, System.EventArgs e) {
            try
            {
                InitDetailView();
            }
            catch (Exception ex) {
                throw new Exception(ex.ToString());
            }
        }

        private void CB_UP_DETAIL_Click(object sender, System.EventArgs e) {
            try
            {
                if (LIST_USING_DETAIL.SelectedItem == null)
                    return;
                // Concatenating with an empty string turns the item into its string form, so the
                // reinserted entry is a string whatever type was stored before.
                string obj_selected = "" + LIST_USING_DETAIL.SelectedItem;
                int index_object = LIST_USING_DETAIL.SelectedIndex;
                ListBoxItemCollection items = LIST_USING_DETAIL.Items;
                // The top entry has nowhere to move up to.
                if (index_object == 0)
                    return;
                // With the selection at index 2, the entry is removed and reinserted at 1, and the
                // selection follows it there.
                items.RemoveAt(index_object);
                items.Insert(index_object - 1, obj_selected);
                LIST_USING_DETAIL.SelectedIndex = index_object - 1;
                InitDetailView();
            }
            catch (Exception ex) {
                throw new Exception(ex.ToString());
            }
        }

        private void CB_DOWN_DETAIL_Click(object sender, System.EventArgs e) {
            try
            {
                if (LIST_USING_DETAIL.SelectedItem == null)
                    return;
                string obj_selected = "" + LIST_USING_DETAIL.SelectedItem;
                int index_object = LIST_USING_DETAIL.SelectedIndex;
                ListBoxItemCollection items = LIST_USING_DETAIL.Items;
                // The last entry cannot move down, and Count - 1 is its index.
                if (items.Count - 1 == index_object)
                    return;
                items.RemoveAt(index_object);
                items.Insert(index_object + 1, obj_selected);
                LIST_USING_DETAIL.SelectedIndex = index_object + 1;
                InitDetailView();
            }
            catch (Exception ex) {
                throw new Exception(ex.ToString());
            }
        }

        private void CB_RIGHT_DETAIL_Click(object sender, System.EventArgs e) {
            try
            {
                if (LIST_AVAILABLE_DETAIL.SelectedItem != null)
                {
                    // The entry is added to the target before removal from the source, so it is
                    // still readable; Remove takes out the first entry equal to it.
                    LIST_USING_DETAIL.Items.Add(LIST_AVAILABLE_DETAIL.SelectedItem);
                    LIST_AVAILABLE_DETAIL.Items.Remove(LIST_AVAILABLE_DETAIL.SelectedItem);
                    if (!m_bStartUp)
                        InitDetailView();
                }
            }
            catch (Exception ex) {
                throw new Exception(ex.ToString());
            }
        }

        private void CB_RIGHTALL_DETAIL_Click(object sender, System.EventArgs e) {
            try
            {
                if (LIST_AVAILABLE_DETAIL.Items.Count != 0)
                {
                    // Everything is copied before Clear, because changing the collection inside
                    // the foreach would break the enumeration.
                    foreach (Object o in LIST_AVAILABLE_DETAIL.Items)
                    {
                        LIST_USING_DETAIL.Items.Add(o);
                    }
                    LIST_AVAILABLE_DETAIL.Items.Clear();
                    InitDetailView();
                }
            }
            catch (Exception ex) {
                throw new Exception(ex.ToString());
            }
        }

        private void CB_LEFT_DETAIL_Click(object sender, System.EventArgs e) {
            try {
                if (LIST_USING_DETAIL.SelectedItem != null) {
                    LIST_AVAILABLE_DETAIL.Items.Add(LIST_USING_DETAIL.SelectedItem);
                    LIST_USING_DETAIL.Items.Remove(LIST_USING_DETAIL.SelectedItem);
                    InitDetailView();
                }
            }
            catch (Exception ex) {
                throw new Exception(ex.ToString());
            }
        }

        private void CB_LEFTALL_DETAIL_Click(object sender, System.EventArgs e) {
            try
            {
                if (LIST_USING_DETAIL.Items.Count != 0)
                {
                    foreach (Object o in LIST_USING_DETAIL.Items)
                    {
                        LIST_AVAILABLE_DETAIL.Items.Add(o);
                    }
                    LIST_USING_DETAIL.Items.Clear();
                    InitDetailView();
                }
            }
            catch (Exception ex) {
                throw new Exception(ex.ToString());
            }
        }

        private void SetPaperSize(ListBoxControl listbox)
        {
            // Each read of paperKind builds a fresh PrinterSettings and queries the default
            // printer again, so this method queries it twice.
            if (listbox.Items.Contains(paperKind))
            {
                int index = listbox.Items.IndexOf(paperKind);
                if (index != -1)
                    listbox.SelectedItem = listbox.Items[index];
            }
        }

        /// <summary>
        /// Every read stores the default page's paper kind in the paperkind field; if reading the
        /// printer settings throws, the field is set to A4 and that is returned.
        /// </summary>
        public PaperKind paperKind {
            get{                
                PrinterSettings settings = new PrinterSettings();
                try{
                    paperkind = settings.DefaultPageSettings.PaperSize.Kind;
                } catch {                    
                    return paperkind = PaperKind.A4;
                }
                return paperkind;
            }
        }
        protected override void Dispose(bool disposing) {
            // Only a managed dispose releases the designer's component container; the base form
            // then cleans up its own resources.
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
