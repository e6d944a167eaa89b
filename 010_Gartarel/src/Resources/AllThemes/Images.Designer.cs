// Blank placeholders for the theme images that the older screens name; the first commit has no images for this
// theme. A class rather than a namespace, so that files with "using Gartarel.Resources;" reach AllThemes.Images.
namespace Gartarel.Resources {
    internal static class AllThemes {
        internal static class Images {
            private static global::System.Resources.ResourceManager resourceMan;

            internal static global::System.Resources.ResourceManager ResourceManager {
                get {
                    if (object.ReferenceEquals(resourceMan, null))
                        resourceMan = new global::System.Resources.ResourceManager("Gartarel.Resources.AllThemes.Images", typeof(AllThemes).Assembly);
                    return resourceMan;
                }
            }

            internal static System.Drawing.Bitmap notesdel_16_hot {
                get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("notesdel_16_hot"))); }
            }

            internal static System.Drawing.Bitmap notesok_16_hot {
                get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("notesok_16_hot"))); }
            }

            internal static System.Drawing.Bitmap notesrefresh_16_hot {
                get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("notesrefresh_16_hot"))); }
            }

            internal static System.Drawing.Icon world_16_hot {
                get { return ((System.Drawing.Icon)(ResourceManager.GetObject("world_16_hot"))); }
            }

            internal static System.Drawing.Icon world_info_16_hot {
                get { return ((System.Drawing.Icon)(ResourceManager.GetObject("world_info_16_hot"))); }
            }
        }
    }
}
