// Blank placeholders for the theme images that the older screens name; the first commit has no images for this
// theme. A class rather than a namespace, so that files with "using Gartarel.Resources;" reach Sophistique.Images.
namespace Gartarel.Resources {
    internal static class Sophistique {
        internal static class Images {
            private static global::System.Resources.ResourceManager resourceMan;

            internal static global::System.Resources.ResourceManager ResourceManager {
                get {
                    if (object.ReferenceEquals(resourceMan, null))
                        resourceMan = new global::System.Resources.ResourceManager("Gartarel.Resources.Sophistique.Images", typeof(Sophistique).Assembly);
                    return resourceMan;
                }
            }

            internal static System.Drawing.Bitmap MENU_QUIT_16_hot {
                get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("MENU_QUIT_16_hot"))); }
            }

            internal static System.Drawing.Bitmap Pfeil_links_neu {
                get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("Pfeil_links_neu"))); }
            }

            internal static System.Drawing.Bitmap Pfeil_rechts_neu {
                get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("Pfeil_rechts_neu"))); }
            }
        }
    }
}
