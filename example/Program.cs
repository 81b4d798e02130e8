/*
 * Configures Line_Notify's static settings from environment variables and a work folder, and
 * creates both folders. It then sends a text alert to group A and a picture from pathPicture to
 * group B. Last, it drives clsUtil_MSSQL against the connection string in SQLSERVER_CONNECTION:
 * two inserts, an update, a listing, a delete and a second listing.
 */
using System;
using System.Data;
using System.IO;
using RedmineLineNotify;
using RedmineLineNotify.lib;

namespace Example
{
    /// <summary>
    /// Uses Back end as a caller would. run.sh starts the stand-ins and passes their addresses here.
    /// </summary>
    class Program
    {
        static void Main()
        {
            // Without WORK_FOLDER, the system temporary folder holds both picture folders.
            string work = Environment.GetEnvironmentVariable("WORK_FOLDER") ?? Path.GetTempPath();

            Line_Notify.urlNotify = Environment.GetEnvironmentVariable("LINE_NOTIFY_URL");
            Line_Notify.token_GropA = Environment.GetEnvironmentVariable("LINE_NOTIFY_TOKEN_A");
            Line_Notify.token_GropB = Environment.GetEnvironmentVariable("LINE_NOTIFY_TOKEN_B");
            // The trailing separator lets a file name be appended by plain concatenation, as the
            // picture lines below do.
            Line_Notify.pathPicture = Path.Combine(work, "Master_Log") + Path.DirectorySeparatorChar;
            Line_Notify.destinationPath = Path.Combine(work, "Picture_Log") + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(Line_Notify.pathPicture);
            Directory.CreateDirectory(Line_Notify.destinationPath);

            var notify = new Line_Notify();
            notify.LineNotify("A", "Machine001 stopped: NG count over limit");
            Console.WriteLine("Text alert sent to group A.");

            File.WriteAllBytes(Line_Notify.pathPicture + "camera1.jpg", new byte[] { 0xFF, 0xD8, 0xFF, 0xD9 });
            // Wait blocks until the send finishes, so the archive check on the next line sees its
            // result.
            notify.SendImageToGroup("B", "NG", "camera1.jpg").Wait();
            Console.WriteLine("Picture sent to group B; archived: " + File.Exists(Line_Notify.destinationPath + "camera1.jpg"));

            string db = Environment.GetEnvironmentVariable("SQLSERVER_CONNECTION");
            string today = DateTime.Now.ToString("yyyyMMdd");
            string now = DateTime.Now.ToString("HHmmss");
            clsUtil_MSSQL.insertCustomer(db, "C001", "Siam Parts", "Y", "admin", today, now, "admin", today, now);
            clsUtil_MSSQL.insertCustomer(db, "C002", "Chao Phraya Motors", "Y", "admin", today, now, "admin", today, now);
            clsUtil_MSSQL.updateCustomer(db, "C001", "Siam Parts Co., Ltd.", "admin", today, now);
            PrintCustomers(db, "Customers:");
            clsUtil_MSSQL.deleteCustomer(db, "C002");
            PrintCustomers(db, "Customers after deleting C002:");
        }

        static void PrintCustomers(string db, string title)
        {
            DataTable customers = null;
            // customers starts as null and is filled through ref; the loop below reads it without
            // a null check.
            clsUtil_MSSQL.GetDataFromTBCustomer(db, "TM_CUSTOMER", ref customers);
            Console.WriteLine(title);
            foreach (DataRow row in customers.Rows)
            {
                Console.WriteLine("  " + row["CUSTOMERID"] + "  " + row["CUSTOMER"]);
            }
        }
    }
}
