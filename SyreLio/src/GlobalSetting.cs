using System.Windows.Forms;

namespace SyreLio
{
    /// <summary>
    /// UserAppDataPath includes company, product and version, so each product version keeps
    /// separate queue files. The timeout is in milliseconds.
    /// </summary>
    public class GlobalSetting
    {
        /// <summary>
        /// Path to temporary storage of game information
        /// </summary>
        public static string tempInformationPath =
            Application.UserAppDataPath + @"/info.xml";

        /// <summary>
        /// Path to the temporary feedback log
        /// </summary>
        public static string tempFeedbackPath =
            Application.UserAppDataPath + @"/feedback.xml";

        /// <summary>
        /// The Game's ID
        /// </summary>
        public static string gameId = "0";

        /// <summary>
        /// The amount of time to wait before a connection to
        /// the web service times out.  Defaults to 5000
        /// </summary>
        public static int webserviceTimeout = 5000;
    }
}
