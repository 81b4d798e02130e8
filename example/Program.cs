using System;
using System.IO;
using RedmineLineNotify;

namespace Example
{
    /// <summary>
    /// Uses Back end as a caller would. run.sh starts the stand-ins and passes their addresses here.
    /// </summary>
    class Program
    {
        static void Main()
        {
            string work = Environment.GetEnvironmentVariable("WORK_FOLDER") ?? Path.GetTempPath();

            Line_Notify.urlNotify = Environment.GetEnvironmentVariable("LINE_NOTIFY_URL");
            Line_Notify.token_GropA = Environment.GetEnvironmentVariable("LINE_NOTIFY_TOKEN_A");
            Line_Notify.token_GropB = Environment.GetEnvironmentVariable("LINE_NOTIFY_TOKEN_B");
            Line_Notify.pathPicture = Path.Combine(work, "Master_Log") + Path.DirectorySeparatorChar;
            Line_Notify.destinationPath = Path.Combine(work, "Picture_Log") + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(Line_Notify.pathPicture);
            Directory.CreateDirectory(Line_Notify.destinationPath);

            var notify = new Line_Notify();
            notify.LineNotify("A", "Machine001 stopped: NG count over limit");
            Console.WriteLine("Text alert sent to group A.");

            File.WriteAllBytes(Line_Notify.pathPicture + "camera1.jpg", new byte[] { 0xFF, 0xD8, 0xFF, 0xD9 });
            notify.SendImageToGroup("B", "NG", "camera1.jpg").Wait();
            Console.WriteLine("Picture sent to group B; archived: " + File.Exists(Line_Notify.destinationPath + "camera1.jpg"));
        }
    }
}
