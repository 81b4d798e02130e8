/*
 * Tests the kanban history queries against the shared kanban tables. Each test writes its own
 * headers, lines and history log rows with fresh keys, then reads them back through the helpers.
 * The OK and delete queries read TT_KANBAN_H, and the NG query reads TB_HISTORY_LOG. The
 * assertions pin down the inclusive date ranges, the optional filters and the statuses each query
 * keeps.
 */
using System;
using System.Data;
using System.Linq;
using RedmineLineNotify.lib;
using Xunit;

namespace BackEnd.Tests
{
    /// <summary>
    /// Joining this xUnit collection keeps these tests from running in parallel with other tests
    /// that write the same kanban tables.
    /// </summary>
    [Collection("Kanban tables")]
    public class HistoryTests
    {
        static readonly string db = KanbanData.db;

        /// <summary>
        /// Passes the first six filters by position, so callers must supply at least six strings;
        /// an empty string leaves that filter unused, as the all-empty calls below show.
        /// </summary>
        static DataTable SelectOk(int productStart, int productTo, int printStart, int printTo, params string[] filters)
        {
            // The helper fills the table through the ref argument, so it starts as null.
            DataTable history = null;
            clsUtil_MSSQL.GetDataFromTBHistoryOKSelect(db, "TT_KANBAN_H", ref history, productStart, productTo, printStart, printTo,
                                                       filters[0], filters[1], filters[2], filters[3], filters[4], filters[5]);
            return history;
        }

        /// <summary>
        /// Only the part number, create date, status and part serial vary; the item ID and the
        /// other code are built from the part number so the NG query's filters can find the row.
        /// </summary>
        static void InsertLog(string partNo, string createDate, string status, string partSerial)
        {
            clsUtil_MSSQL.insertHistoryLog(db, "MASTER", partNo, "ID-" + partNo, "C-" + partNo, "Bracket", 50, 120, "PCS",
                                           "20400301", "20400302", 1.5, "operator", createDate, "101500", status,
                                           "weight out of range", "PACK", "PC01", "", partSerial);
        }

        [Fact]
        public void TraceabilityHistory_LogsNgAndListsPrintedAndDeletablePartSerials()
        {
            string partNo = "PN-" + KanbanData.NewKey();
            // The kanban serial is a prefix, the print date and a running number, so
            // "KB-89204002010001" here.
            string serial = "KB-89" + "20400201" + "0001";
            string qr = "QR-" + KanbanData.NewKey();
            int header = KanbanData.InsertHeader("K-" + KanbanData.NewKey(), serial, "Finish", "20400201", "080000", partNo: partNo, printDate: "20400201");
            KanbanData.InsertLine(header, serial, qr, 20400131, "OK");
            InsertLog(partNo, "20400201", "NG-WEIGHT", qr);

            // Single-day ranges: the line's production date 20400131 and the header's print date
            // 20400201 must both fall inside for the line to appear.
            DataTable history = SelectOk(20400131, 20400131, 20400201, 20400201, "", "", "", "", "", "");
            Assert.Equal(new object[] { qr }, KanbanData.Column(history, "PART SERIAL"));
            Assert.Equal(partNo, history.Rows[0]["PART_NUM"]);
            clsUtil_MSSQL.GetDataFromTBHistoryDeleteSelect(db, "TT_KANBAN_H", ref history, 20400131, 20400131, 20400201, 20400201, serial);
            Assert.Equal(new object[] { header }, KanbanData.Column(history, "KBHROWID"));
            // The delete query is expected to return the header row with a QR value of "QR-" plus
            // the kanban serial.
            Assert.Equal("QR-" + serial, history.Rows[0]["QRKANBAN"]);
            // The part number goes in the second filter position, and the create date 20400201
            // matches the logged row.
            clsUtil_MSSQL.GetDataFromTBHistoryNGSelect(db, "TB_HISTORY_LOG", ref history, 20400201, 20400201, "", partNo, "", "");
            Assert.Equal(new object[] { qr }, KanbanData.Column(history, "PART SERIAL"));
        }

        [Fact]
        public void OkHistory_InclusiveRangesFiltersAndLeftOutStatuses()
        {
            string partX = "PN-" + KanbanData.NewKey();
            string partY = "PN-" + KanbanData.NewKey();
            string serialX = "KB-88" + "20400110" + "0001";
            string[] x = Enumerable.Range(0, 4).Select(i => "QR-" + KanbanData.NewKey()).ToArray();
            string y = "QR-" + KanbanData.NewKey();
            // Header X carries four lines dated 0105 to 0108 with statuses OK, NG, Cancel and
            // Delete, and only the OK line should ever be listed.
            int headerX = KanbanData.InsertHeader("K-" + KanbanData.NewKey(), serialX, "Finish", "20400110", "080000", partNo: partX, printDate: "20400110");
            KanbanData.InsertLine(headerX, serialX, x[0], 20400105, "OK");
            KanbanData.InsertLine(headerX, serialX, x[1], 20400106, "NG");
            KanbanData.InsertLine(headerX, serialX, x[2], 20400107, "Cancel");
            KanbanData.InsertLine(headerX, serialX, x[3], 20400108, "Delete");
            int headerY = KanbanData.InsertHeader("K-" + KanbanData.NewKey(), "KB-88" + "20400120" + "0002", "Printed", "20400120", "080000", partNo: partY, printDate: "20400120");
            KanbanData.InsertLine(headerY, "KB-88204001200002", y, 20400115, "OK");
            // These headers fall inside every range and carry OK lines, so they are left out only
            // because the header status is Cancel or Delete.
            foreach (string status in new[] { "Cancel", "Delete" })
            {
                int header = KanbanData.InsertHeader("K-" + KanbanData.NewKey(), "KB-88204001150003", status, "20400115", "080000", printDate: "20400115");
                KanbanData.InsertLine(header, "KB-88204001150003", "QR-" + KanbanData.NewKey(), 20400110, "OK");
            }

            string[] none = { "", "", "", "", "", "" };
            // Both bounds are inclusive: x[0] sits on the first production date 0105 and y on the
            // last, 0115, while the print dates 0110 and 0120 are the print bounds.
            Assert.Equal(new object[] { x[0], y }, KanbanData.Column(SelectOk(20400105, 20400115, 20400110, 20400120, none), "PART SERIAL"));
            // Moving the production start to 0106 drops x[0] and keeps y.
            Assert.Equal(new object[] { y }, KanbanData.Column(SelectOk(20400106, 20400115, 20400110, 20400120, none), "PART SERIAL"));
            // Ending the print range on 0119 drops header Y, which was printed on 0120.
            Assert.Equal(new object[] { x[0] }, KanbanData.Column(SelectOk(20400105, 20400115, 20400110, 20400119, none), "PART SERIAL"));

            // Each value matches header X or its OK line in one filter position, in the order the
            // helper takes them.
            string[] matchingX = { "ID-" + partX, partX, "CUST-" + partX, "C-" + partX, serialX, x[0] };
            for (int i = 0; i < matchingX.Length; i++)
            {
                // Clone gives each pass a fresh all-empty array, so only one filter is set at a
                // time and the result must still exclude y.
                string[] filters = (string[])none.Clone();
                filters[i] = matchingX[i];
                Assert.Equal(new object[] { x[0] }, KanbanData.Column(SelectOk(20400105, 20400115, 20400110, 20400120, filters), "PART SERIAL"));
            }
        }

        [Fact]
        public void NgHistory_KeepsOnlyStatusesStartingWithNg()
        {
            string partNo = "PN-" + KanbanData.NewKey();
            InsertLog(partNo, "20400301", "NG-WEIGHT", "S1");
            InsertLog(partNo, "20400301", "OK", "S2");
            // A status that merely contains NG, here "WEIGHT NG", is left out. "NG" alone and
            // "NG-WEIGHT" are kept, so the match is on the leading characters.
            InsertLog(partNo, "20400301", "WEIGHT NG", "S3");
            InsertLog(partNo, "20400301", "NG", "S4");

            DataTable history = null;
            clsUtil_MSSQL.GetDataFromTBHistoryNGSelect(db, "TB_HISTORY_LOG", ref history, 20400301, 20400301, "", partNo, "", "");

            Assert.Equal(new object[] { "S1", "S4" }, KanbanData.Column(history, "PART SERIAL"));
        }
    }
}
