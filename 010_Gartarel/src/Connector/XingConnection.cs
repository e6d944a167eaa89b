/*
 * Keeps the Xing link settings (a completion flag, an access token pair, a folder id and the last
 * sync time) as JSON in a "xingConfig" file under the local user settings folder. LoadOrCreateNew
 * reads that file back, or returns a fresh empty instance when no file exists, and Save writes the
 * current property values over the same path, so a load, change and save cycle carries them
 * between runs.
 */
using System;
using System.IO;
using BLL;
using Newtonsoft.Json;
using System.Text;

namespace Gartarel.Connector
{
    public class XingConnection
    {
        #region Constructor
        /// <summary>
        /// Private, so outside code gets instances through LoadOrCreateNew.
        /// </summary>
        private XingConnection() { }

        //Generate Config Object to save config data
        public static XingConnection LoadOrCreateNew()
        {
            XingConnection returnObj = null;
            var filePath = Path.Combine(App.Instance.GetLocalUserSettingsPath((User)null), "xingConfig");
            if (File.Exists(filePath))
            {
                //Json deserialize the saved config
                returnObj = JsonConvert.DeserializeObject<XingConnection>(File.ReadAllText(filePath, Encoding.UTF8));
            }
            else
            {
                returnObj = new XingConnection();
            }

            return returnObj;
        }
        #endregion

        #region Public Methods
        public void Save()
        {
            var filePath = Path.Combine(App.Instance.GetLocalUserSettingsPath((User)null), "xingConfig");
            var json = JsonConvert.SerializeObject(this);
            File.WriteAllText(filePath, json, Encoding.UTF8);
        }
        #endregion

        public bool IsComplete { get; set; }
        public string AccessToken { get; set; }
        public string AccessTokenSecret { get; set; }
        public Guid GartarelFolderId { get; set; }
        public DateTime LastSync { get; set; }
    }
}
