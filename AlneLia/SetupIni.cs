using System;
using MLMSIIni;

namespace AlneLia
{
    /// <summary>
    /// The user's Setting.ini, read and written through CIfINI. Fullfilepath is set by Program
    /// (or a test) before the first read; until then every read gives its default.
    /// </summary>
    public static class SetupIni
    {
        #region Members
        public static string filename = "Setting.ini";
        public static string Fullfilepath;
        #endregion

        #region Functions
        /// <summary>
        /// "" when the key is missing.
        /// </summary>
        public static string GetIniStr(string section, string key)
        {
            return CIfINI.GetIniStr(section, key, "", Fullfilepath);
        }

        /// <summary>
        /// 0 when the key is missing or not a number.
        /// </summary>
        public static int GetIniInt(string section, string key)
        {
            return CIfINI.GetIniInt(section, key, 0, Fullfilepath);
        }

        /// <summary>
        /// "1" or "true" is true.
        /// </summary>
        public static bool GetIniBool(string section, string key)
        {
            return CIfINI.GetIniBool(section, key, Fullfilepath);
        }

        public static void SetIniStr(string section, string key, string value)
        {
            CIfINI.SetIniStr(section, key, value, Fullfilepath);
        }
        #endregion
    }
}
