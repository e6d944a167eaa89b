/*
 * Defines the four fixed availability states an appointment can have, each pairing a status number
 * with an icon loaded from a pack resource URI and a localized label. AllocationViewModels holds
 * one shared static instance per state. AsList returns them in value order, so a detail view can
 * offer them as choices and map a stored status number back to its instance.
 */
using System;
using BLL;
using StandardModules;
using System.Collections.Generic;
using System.Windows.Media.Imaging;
using Gartarel.StandardModules.Agenda.Res;



 
namespace Gartarel.StandardModules.Agenda.ViewModels
{
    public class AllocationViewModel: ViewModelBase
    {
        public AllocationViewModel(int value, BitmapImage image, string description)
        {
            Value = value;
            Image = image;
            Description = description;
        }
 
        public int Value
        {
            get;
            set;
        }

        public BitmapImage Image
        {
            get;
            set;
        }

        public string Description
        {
            get;
            set;
        }
    }

    public class AllocationViewModels
    {
        /// <summary>
        /// The numbers 0 to 3 are compared with an item's stored Status when it is loaded, so each
        /// must stay unique.
        /// </summary>
        public static AllocationViewModel Free = new AllocationViewModel(0, new BitmapImage(new Uri("pack://application:,,,/Gartarel;component/StandardModules/Agenda/Res/Stat_Free.png")),
            Strings.Free
        );

        public static AllocationViewModel Tentative = new AllocationViewModel(1, new BitmapImage(new Uri("pack://application:,,,/Gartarel;component/StandardModules/Agenda/Res/Stat_Tentative.png")),
            Strings.Tentative
            );

        public static AllocationViewModel Busy = new AllocationViewModel(2, new BitmapImage(new Uri("pack://application:,,,/Gartarel;component/StandardModules/Agenda/Res/Stat_Busy.png")),
            Strings.Busy
            );

        public static AllocationViewModel Away = new AllocationViewModel(3, new BitmapImage(new Uri("pack://application:,,,/Gartarel;component/StandardModules/Agenda/Res/Stat_Away.png")),
            Strings.Away
            );
        /// <summary>
        /// A new list is built on each call, but its elements are the same static instances, so
        /// reference comparisons against Free, Busy and the others still hold.
        /// </summary>
        public static List<AllocationViewModel> AsList()
        {
            return new List<AllocationViewModel> {Free, Tentative, Busy, Away};
        }
    }
}
