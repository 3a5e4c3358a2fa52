// Stand-in for the start-up/licence state Start (not in the first commit). The host fills
// Start.set; CheckHosts, the check CommonSetup.ReadSetup runs on some trial days, refuses: it
// withdraws the test marker, so the licence check of DgvGJ.Receive stays in force.
namespace Etable
{
    public class StartSetting
    {
        /// <summary>Edition name ("C5BIM" is tested in Tvw).</summary>
        public string ProgramName = "";
        /// <summary>Serial, base-32 digits (HiMet.Tran32to16).</summary>
        public string Sid = "";
        /// <summary>Test marker; DgvGJ.Receive skips the licence check only at length 9.</summary>
        public string testing = "";
        /// <summary>File names of the start-up checks; index 6 is tested by CommonSetup.</summary>
        public string[] Mes = new string[] { "", "", "", "", "", "", "" };
    }

    public static class Start
    {
        public static StartSetting set = new StartSetting();

        public static void CheckHosts()
        {
            set.testing = "";
        }
    }
}
