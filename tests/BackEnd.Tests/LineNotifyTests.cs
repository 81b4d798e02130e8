/*
 * Checks that Line_Notify posts texts and pictures with the right group token. It points
 * Line_Notify's static URL, tokens and folders at environment values and a temporary folder, then
 * reads the log the receiving endpoint writes. The log holds one line per post, with tab-separated
 * fields: token then message, or token, caption, picture path and size. xUnit builds a new
 * instance for every test, so the constructor resets every static, including a token that one test
 * replaces, and Dispose removes that test's folder.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using RedmineLineNotify;
using Xunit;

namespace BackEnd.Tests
{
    /// <summary>
    /// Line_Notify against the LINE Notify stand-in that run.sh starts; what arrived is read back from
    /// the stand-in's log. The tests share Line_Notify's static settings, so they stay in one class.
    /// </summary>
    public class LineNotifyTests : IDisposable
    {
        static readonly string tokenA = Environment.GetEnvironmentVariable("LINE_NOTIFY_TOKEN_A");
        static readonly string tokenB = Environment.GetEnvironmentVariable("LINE_NOTIFY_TOKEN_B");
        static readonly string logFile = Environment.GetEnvironmentVariable("LINE_NOTIFY_LOG");

        /// <summary>
        /// A fresh folder per instance, so picture files never carry over between tests.
        /// </summary>
        readonly string folder = Path.Combine(Path.GetTempPath(), "linenotify-" + Guid.NewGuid().ToString("N"));
        readonly string pictures;
        readonly string archive;

        public LineNotifyTests()
        {
            // The trailing separator lets file names be appended by concatenation, as the tests do
            // and as the logged picture path shows.
            pictures = Path.Combine(folder, "Master_Log") + Path.DirectorySeparatorChar;
            archive = Path.Combine(folder, "Picture_Log") + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(pictures);
            Directory.CreateDirectory(archive);
            Line_Notify.urlNotify = Environment.GetEnvironmentVariable("LINE_NOTIFY_URL");
            Line_Notify.token_GropA = tokenA;
            Line_Notify.token_GropB = tokenB;
            Line_Notify.pathPicture = pictures;
            Line_Notify.destinationPath = archive;
        }

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        static string[] Log()
        {
            // A missing log reads as empty, so a before-count of zero still works. The whole log
            // is read each time; expectations use Contains with GUID-tagged text, so older entries
            // do not matter.
            return File.Exists(logFile) ? File.ReadAllLines(logFile) : new string[0];
        }

        [Fact]
        public void LineNotify_PostsTheMessageWithTheGroupsToken()
        {
            string id = Guid.NewGuid().ToString("N");

            // The group letter picks the token: A uses token_GropA and B uses token_GropB.
            new Line_Notify().LineNotify("A", "alert A " + id);
            new Line_Notify().LineNotify("B", "alert B " + id);

            Assert.Contains(tokenA + "\talert A " + id, Log());
            Assert.Contains(tokenB + "\talert B " + id, Log());
        }

        [Fact]
        public async Task SendImageToGroup_PostsThePictureWithItsCaptionThenArchivesIt()
        {
            string name = Guid.NewGuid().ToString("N") + ".jpg";
            // 1234 zero bytes; the size is the last logged field and must survive the move.
            File.WriteAllBytes(pictures + name, new byte[1234]);

            await new Line_Notify().SendImageToGroup("B", "NG", name);

            Assert.Contains(tokenB + "\tPIC_Machine002\t" + pictures + name + "\t1234", Log());
            // After a successful post, the picture leaves the pictures folder and sits in the
            // archive with the same size.
            Assert.False(File.Exists(pictures + name));
            Assert.Equal(1234, new FileInfo(archive + name).Length);
        }

        [Fact]
        public void LineNotify_OtherGroupIsRefusedWithoutLoggingOrThrowing()
        {
            // A refused group is checked by the log length staying the same and by no exception
            // reaching the test.
            int before = Log().Length;

            new Line_Notify().LineNotify("C", "to nobody");

            Assert.Equal(before, Log().Length);
        }

        [Fact]
        public void LineNotify_MessageWithFormCharactersArrivesWhole()
        {
            // '&' and '=' would split a form-encoded body if sent raw; the expected log line holds
            // the message unchanged.
            string message = "a&message=b=c " + Guid.NewGuid().ToString("N");

            new Line_Notify().LineNotify("A", message);

            Assert.Contains(tokenA + "\t" + message, Log());
        }

        [Fact]
        public async Task SendImageToGroup_EmptyOrMissingPictureSendsAndMovesNothing()
        {
            string other = Guid.NewGuid().ToString("N") + ".jpg";
            File.WriteAllBytes(pictures + other, new byte[10]);
            int before = Log().Length;

            // An empty file name and a missing file: nothing is logged, the unrelated picture
            // stays, and the archive stays empty.
            await new Line_Notify().SendImageToGroup("A", "NG", "");
            await new Line_Notify().SendImageToGroup("A", "NG", "missing.jpg");

            Assert.Equal(before, Log().Length);
            Assert.True(File.Exists(pictures + other));
            Assert.Empty(Directory.GetFiles(archive));
        }

        [Fact]
        public async Task SendImageToGroup_RejectedPostLeavesThePictureToSendAgain()
        {
            string name = Guid.NewGuid().ToString("N") + ".jpg";
            File.WriteAllBytes(pictures + name, new byte[9]);
            // The endpoint is expected to refuse this token, and the picture then stays in place
            // to be sent later. The next test's constructor puts the real token back.
            Line_Notify.token_GropA = "revoked-token";

            await new Line_Notify().SendImageToGroup("A", "NG", name);

            Assert.True(File.Exists(pictures + name));
            Assert.Empty(Directory.GetFiles(archive));
        }

        [Fact]
        public async Task SendImageToGroup_ReplacesAnOlderArchivedPictureOfTheSameName()
        {
            string name = Guid.NewGuid().ToString("N") + ".jpg";
            // An archived 5-byte file already has this name; the 7-byte picture must replace it.
            File.WriteAllBytes(archive + name, new byte[5]);
            File.WriteAllBytes(pictures + name, new byte[7]);

            await new Line_Notify().SendImageToGroup("A", "NG", name);

            Assert.Equal(7, new FileInfo(archive + name).Length);
            Assert.Contains(tokenA + "\tPIC_Machine001\t" + pictures + name + "\t7", Log());
        }
    }
}
