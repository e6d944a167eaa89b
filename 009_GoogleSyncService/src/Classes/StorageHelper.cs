/*
 * Builds the machine-wide data folder path and a Tokens folder beneath it, creating the Tokens
 * folder on demand.
 */
using System;
using System.IO;

namespace GoogleSyncService.Classes
{
  public  class StorageHelper
    {

      public static string GetDataDir()
      {
          string appDataDir_ = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
          string dataDir_ = Path.Combine(appDataDir_, @"talbelio\Gartarel\9.2");
          return dataDir_;
      }

      public static string GetTokenDir()
      {
          string tokenDir = Path.Combine(GetDataDir(), "Tokens");
          
          // CreateDirectory also makes any missing parents, so the data folder appears here too.
          if (!Directory.Exists(tokenDir))
          {
              Directory.CreateDirectory(tokenDir);
          }

          return tokenDir;
      }
   
    }
}
