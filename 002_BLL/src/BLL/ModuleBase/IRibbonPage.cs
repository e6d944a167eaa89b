using DevExpress.XtraBars.Ribbon;

namespace BLL.ModuleBase
{
    /// <summary>
    /// A module of the main window: a control that the main window loads by reflection for one
    /// ribbon page, initializes with that page and the user's settings folder, fills with data
    /// and unloads again.
    /// </summary>
    public interface IRibbonPage
    {
        string ModuleName { get; }

        string DisplayName { get; }

        void InitializeModule(string culture, RibbonPage ribbonPage, string pathToUserSettingsDir);

        void LoadLayout(string pathToUserSettingsDir);

        void SaveLayout(string pathToUserSettingsDir);

        void LoadData();

        void UnloadModule(bool programExit);
    }
}
