/*
 * Detail view model for contacts, adding nothing to the inherited folder and category lists.
 */
using System.Windows;
using BLL;
using Microsoft.Win32;
using SharedComponents;
using StandardModules;

namespace Gartarel.StandardModules.Agenda.ViewModels
{
    public class DetailContactViewModel: DetailFolderItemViewModel
    {
        public DetailContactViewModel()
        {
        }
    }
}
