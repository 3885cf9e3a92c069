using System.Drawing;
using System.IO;

namespace WiFiDock.Properties
{
    /// <summary>
    /// The files of Resources\ embedded in WiFiDock.exe (EmbeddedResource items of WiFiDock.csproj,
    /// named "WiFiDock.Resources.&lt;file name&gt;"), read from the assembly's manifest streams.
    /// </summary>
    internal static class Resources
    {
        #region Functions
        /// <summary>
        /// The default Setting.ini text, written by Program when the user has none or an older one.
        /// </summary>
        internal static string Setting
        {
            get
            {
                using (StreamReader reader = new StreamReader(GetStream("Setting.ini")))
                {
                    return reader.ReadToEnd();
                }
            }
        }

        /// <summary>
        /// A Bitmap keeps reading its stream, so the stream is left open.
        /// </summary>
        internal static Bitmap newLogo
        {
            get { return new Bitmap(GetStream("newLogo.png")); }
        }

        internal static Icon Obvivan_logo_256x256
        {
            get { return new Icon(GetStream("Obvivan_logo_256x256.ico")); }
        }

        private static Stream GetStream(string fileName)
        {
            return typeof(Resources).Assembly.GetManifestResourceStream("WiFiDock.Resources." + fileName);
        }
        #endregion
    }
}
