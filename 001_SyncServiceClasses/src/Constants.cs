/*
 * Defines one public string constant named version, set to "1".
 */
using System;

namespace SyncService.Classes
{
    public class Constants
    {
        public const String version = "1";
    }
}
