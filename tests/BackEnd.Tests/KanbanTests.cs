/*
 * Drives clsUtil_MSSQL's kanban helpers against the SQL Server named by SQLSERVER_CONNECTION.
 * KanbanData inserts headers into TT_KANBAN_H and lines into TT_KANBAN_L with fixed filler, each
 * with a status stored in REMARK3, and reads statuses back in row-id order. The tests call look-up
 * and status-change helpers and compare row ids, serials and statuses. Nothing here deletes rows,
 * so each test gives its kanbans and QR serials fresh NewKey values and its serials a two-digit
 * number of its own, from 90 to 99, to keep them apart from other tests and earlier runs. Serials
 * read "KB-" + number + yyyyMMdd + four-digit sequence.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using RedmineLineNotify.lib;
using Xunit;

namespace BackEnd.Tests
{
    /// <summary>
    /// Writes kanban headers and lines through the helpers and reads their statuses back. Several
    /// look-ups read the newest header of the whole table, so every class that writes kanbans is in
    /// this collection and runs alone.
    /// </summary>
    [CollectionDefinition("Kanban tables")]
    public class KanbanData
    {
        /// <summary>
        /// Read once from the environment. MasterDataTests reads the same variable and also queries
        /// through Statuses, which uses this field.
        /// </summary>
        public static readonly string db = Environment.GetEnvironmentVariable("SQLSERVER_CONNECTION");
        /// <summary>
        /// Local date as yyyyMMdd, fixed when the class is first used. It stays the same for the
        /// whole run, while the yesterday and half-day values in the tests come from DateTime.Now
        /// when each test runs.
        /// </summary>
        public static readonly string today = DateTime.Now.ToString("yyyyMMdd");

        /// <summary>
        /// Takes twelve hex digits from a fresh GUID (the "N" format has no hyphens), which makes
        /// each kanban and QR value unique to one test run.
        /// </summary>
        public static string NewKey()
        {
            return Guid.NewGuid().ToString("N").Substring(0, 12);
        }

        /// <summary>
        /// Inserts one header with fixed filler and returns its KBHROWID. The status argument is
        /// what HeaderStatuses and the status helpers later see in REMARK3. Edit date and time
        /// default to the create values. The QR serial and other serial-derived columns are built
        /// from the given serial, so serial S gives QR-S and F-S.
        /// </summary>
        public static int InsertHeader(string kanban, string serial, string status, string createDate, string createTime,
                                       string editDate = null, string editTime = null, string partNo = "PN-1", string printDate = "20261214")
        {
            clsUtil_MSSQL.insertTT_KANBAN_H(db, partNo, "Bracket", "MODEL1", "M1", "ID-" + partNo, "CUST-" + partNo, "C-" + partNo,
                                           "CPID-1", "Customer bracket", "desc", "FROM", "CUR", "NEXT", "S1", 50, "PCS",
                                           serial, "QR-" + serial, "F-" + serial, kanban, "1WAY", "printer", printDate, "080000", "Y",
                                           "creator", createDate, createTime, "editor", editDate ?? createDate, editTime ?? createTime,
                                           "Box", "L", status, "QR2", "r5", 0, 0);
            // The new row id is taken as the table's maximum KBHROWID, which is the row just
            // inserted only if no other writer inserted in between; that is why the kanban-writing
            // classes share one collection. The (int) unboxing needs the column to come back as
            // int.
            DataTable maxId = null;
            clsUtil_MSSQL.GetDataFromTBSelectTT_KANBAN_HMaxID(db, "TT_KANBAN_H", ref maxId);
            return (int)maxId.Rows[0][0];
        }

        /// <summary>
        /// Adds a line under the given header row id. qrSerial identifies the line for the QR
        /// look-ups, status lands in REMARK3 for LineStatuses, and dryTime is stored as given. No
        /// id is returned because the tests find lines by their header.
        /// </summary>
        public static void InsertLine(int header, string serial, string qrSerial, long dryTime, string status)
        {
            clsUtil_MSSQL.insertTT_KANBAN_L(db, header, "PN-1", "Bracket", "MODEL1", "M1", "ID-1", "desc", serial, qrSerial,
                                           dryTime, "20270101", "Y", "creator", today, "080000", "editor", today, "080000",
                                           "r1", "r2", status, "r4", "r5", 0, 0);
        }

        public static string[] Statuses(string sql, object key)
        {
            using (var connection = new SqlConnection(db))
            using (var command = new SqlCommand(sql, connection))
            {
                command.Parameters.AddWithValue("@key", key);
                connection.Open();
                var statuses = new List<string>();
                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        statuses.Add(reader.GetString(0));
                    }
                }
                return statuses.ToArray();
            }
        }

        public static string[] HeaderStatuses(string kanban)
        {
            // Ordered by KBHROWID, which rises with each insert, so the expected arrays list
            // statuses in the order the headers were inserted. A kanban with no headers gives an
            // empty array.
            return Statuses("SELECT REMARK3 FROM TT_KANBAN_H WHERE FRMQRKANBAN = @key ORDER BY KBHROWID;", kanban);
        }

        public static string[] LineStatuses(int header)
        {
            // Same as HeaderStatuses, for the lines of one header, in insert order.
            return Statuses("SELECT REMARK3 FROM TT_KANBAN_L WHERE KBHROWID = @key ORDER BY KBLROWID;", header);
        }

        public static object[] Column(DataTable table, string column)
        {
            // Values stay boxed, so Assert.Equal against the boxed ints from InsertHeader matches
            // only if the column really comes back as int; a long value would not equal an int.
            return table.Rows.Cast<DataRow>().Select(row => row[column]).ToArray();
        }
    }

    /// <summary>
    /// Joins the collection defined above, so xUnit runs this class apart from the other classes in
    /// it rather than in parallel with them.
    /// </summary>
    [Collection("Kanban tables")]
    public class KanbanTests
    {
        static readonly string db = KanbanData.db;
        static readonly string today = KanbanData.today;

        [Fact]
        public void KanbanPrint_RecordsHeaderAndLinesAndFindsThemBySerial()
        {
            string kanban = "K-" + KanbanData.NewKey();
            // The serial helpers' MaxSerial is expected without the "KB-" prefix: "KB-91" +
            // yyyyMMdd + "0001" comes back as "91" + yyyyMMdd + "0001".
            string serial = "KB-91" + today + "0001";
            string qr1 = "QR-" + KanbanData.NewKey();
            string qr2 = "QR-" + KanbanData.NewKey();
            int header = KanbanData.InsertHeader(kanban, serial, "Printed", today, "080000");
            // The two dry times only need to differ; the second row read back by header must carry
            // the second value.
            KanbanData.InsertLine(header, serial, qr1, 202612140800L, "OK");
            KanbanData.InsertLine(header, serial, qr2, 202612140801L, "OK");

            DataTable table = null;
            // Single needs exactly one header with this serial in the whole table.
            clsUtil_MSSQL.GetDataFromTBKanbanHSelect(db, "TT_KANBAN_H", ref table, serial);
            Assert.Equal(kanban, table.Rows.Cast<DataRow>().Single()["FRMQRKANBAN"]);
            clsUtil_MSSQL.GetDataFromTBKanbanLSelect(db, "TT_KANBAN_L", ref table, qr2);
            Assert.Equal(new object[] { serial }, KanbanData.Column(table, "SERIAL"));
            // This is the QR look-up that the in-use test relies on; one live line is expected
            // here.
            clsUtil_MSSQL.GetDataFromTBTT_KANBAN_LSelect(db, "TT_KANBAN_L", ref table, qr1);
            Assert.Equal(1, table.Rows.Count);
            // The header id is passed as text. Lines come back in insert order, so QRSERIAL reads
            // qr1 then qr2, and the second row holds the later dry time.
            clsUtil_MSSQL.GetDataFromTBTT_KANBAN_L_ID(db, "TT_KANBAN_L", ref table, header.ToString());
            Assert.Equal(new object[] { qr1, qr2 }, KanbanData.Column(table, "QRSERIAL"));
            Assert.Equal(202612140801L, table.Rows[1]["DRYTIME"]);
            // Highest serial with number 91 for this kanban only.
            clsUtil_MSSQL.GetDataFromTBserialKanban(db, "TT_KANBAN_H", ref table, "91", kanban);
            Assert.Equal("91" + today + "0001", table.Rows[0]["MaxSerial"]);

            string headerSerial = "KB-91" + today + "0002";
            // This insertTT_KANBAN_L overload takes the same arguments as insertTT_KANBAN_H, and
            // the test expects it to add a header row: the table-wide maximum for 91 moves from
            // 0001 to 0002.
            clsUtil_MSSQL.insertTT_KANBAN_L(db, "PN-1", "Bracket", "MODEL1", "M1", "ID-1", "CUST1", "C-1", "CPID-1", "Customer bracket",
                                           "desc", "FROM", "CUR", "NEXT", "S1", 50, "PCS", headerSerial, "QR-K", "F-1", kanban, "1WAY",
                                           "printer", today, "080100", "Y", "creator", today, "080100", "editor", today, "080100",
                                           "Box", "L", "Printed", "QR2", "r5", 0, 0);
            // With no kanban argument, the maximum is taken over all headers with number 91.
            clsUtil_MSSQL.GetDataFromTBserial(db, "TT_KANBAN_H", ref table, "91");
            Assert.Equal("91" + today + "0002", table.Rows[0]["MaxSerial"]);
        }

        [Fact]
        public void Serials_TodaysHighestForTheComNumber_TheKanbanFormLeavesOutCancelledAndOtherKanbans()
        {
            string kanban = "K-" + KanbanData.NewKey();
            // Taken from the clock at test time, not from KanbanData.today.
            string yesterday = DateTime.Now.AddDays(-1).ToString("yyyyMMdd");
            // Five headers around one kanban: its own Printed 0001, its own Cancel 0005, another
            // kanban's 0003, its own 0009 from yesterday, and its own 0008 under number 93.
            KanbanData.InsertHeader(kanban, "KB-92" + today + "0001", "Printed", today, "080000");
            KanbanData.InsertHeader(kanban, "KB-92" + today + "0005", "Cancel", today, "080000");
            KanbanData.InsertHeader("K-" + KanbanData.NewKey(), "KB-92" + today + "0003", "Printed", today, "080000");
            KanbanData.InsertHeader(kanban, "KB-92" + yesterday + "0009", "Printed", yesterday, "080000");
            KanbanData.InsertHeader(kanban, "KB-93" + today + "0008", "Printed", today, "080000");

            DataTable serial = null;
            // Scoped to the kanban, the expected answer is 0001. The higher 0005 is cancelled,
            // 0003 belongs to another kanban, and 0008 has another number.
            clsUtil_MSSQL.GetDataFromTBserialKanban(db, "TT_KANBAN_H", ref serial, "92", kanban);
            Assert.Equal("92" + today + "0001", serial.Rows[0]["MaxSerial"]);
            // Without the kanban, 0005 wins although it is cancelled, and 0003 counts too; number
            // 93's 0008 is still left out. Yesterday's 0009 sorts below any of today's serials
            // because its date part is smaller, so it could not win either way.
            clsUtil_MSSQL.GetDataFromTBserial(db, "TT_KANBAN_H", ref serial, "92");
            Assert.Equal("92" + today + "0005", serial.Rows[0]["MaxSerial"]);
        }

        [Fact]
        public void QrSerialInUse_IsFoundUntilItsLineIsCancelled()
        {
            string qr = "QR-" + KanbanData.NewKey();
            int header = KanbanData.InsertHeader("K-" + KanbanData.NewKey(), "KB-94" + today + "0001", "Printed", today, "080000");
            KanbanData.InsertLine(header, "KB-94" + today + "0001", qr, 1, "OK");
            DataTable used = null;
            clsUtil_MSSQL.GetDataFromTBTT_KANBAN_LSelect(db, "TT_KANBAN_L", ref used, qr);
            Assert.Equal(1, used.Rows.Count);

            // Cancels the one line with this QR serial. The same look-up then returns nothing, so
            // a cancelled line no longer holds its QR serial.
            clsUtil_MSSQL.updateCancelQRScanSerial(db, "Cancel", qr, "editor", today, "090000");

            clsUtil_MSSQL.GetDataFromTBTT_KANBAN_LSelect(db, "TT_KANBAN_L", ref used, qr);
            Assert.Equal(0, used.Rows.Count);
        }

        [Fact]
        public void StatusChange_CancelsAHeaderByRowAndByItsSerialWithItsLines()
        {
            string kanban = "K-" + KanbanData.NewKey();
            string serial = "KB-95" + today + "0002";
            // first is cancelled by its row id; the second header is changed by its serial.
            int first = KanbanData.InsertHeader(kanban, "KB-95" + today + "0001", "Printed", today, "080000");
            KanbanData.InsertHeader(kanban, serial, "Packing", today, "080000");
            KanbanData.InsertLine(first, "KB-95" + today + "0001", "QR-" + KanbanData.NewKey(), 1, "OK");

            // Cancels the header by row id, then its lines by the same header id, then the other
            // header by serial. The serial variant is given Delete and stores it as passed.
            clsUtil_MSSQL.updateCancelKanban(db, "Cancel", first, "editor", today, "090000");
            clsUtil_MSSQL.updateCancelQRScan(db, "Cancel", first, "editor", today, "090000");
            clsUtil_MSSQL.updateCancelKanbanPacking(db, "Delete", serial, "editor", today, "090000");

            Assert.Equal(new[] { "Cancel", "Delete" }, KanbanData.HeaderStatuses(kanban));
            Assert.Equal(new[] { "Cancel" }, KanbanData.LineStatuses(first));
        }

        [Fact]
        public void UpdateFinishKanban_PrintedBySerial_FinishForTheWholeKanban_OtherStatusThrows()
        {
            string kanban = "K-" + KanbanData.NewKey();
            string serial = "KB-96" + today + "0001";
            KanbanData.InsertHeader(kanban, serial, "Packing", today, "080000");
            KanbanData.InsertHeader(kanban, "KB-96" + today + "0002", "Packing", today, "080000");
            KanbanData.InsertHeader(kanban, "KB-96" + today + "0003", "Cancel", today, "080000");

            // With a serial and Printed, only that serial's header changes; the second Packing
            // header and the Cancel header keep their statuses.
            clsUtil_MSSQL.updateFinishKanban(db, "Printed", serial, "editor", today, "090000", kanban);
            Assert.Equal(new[] { "Printed", "Packing", "Cancel" }, KanbanData.HeaderStatuses(kanban));

            // Hold is expected to throw, and the following assertion checks that no status changed
            // before it did.
            Assert.ThrowsAny<Exception>(() => clsUtil_MSSQL.updateFinishKanban(db, "Hold", serial, "editor", today, "090000", kanban));
            Assert.Equal(new[] { "Printed", "Packing", "Cancel" }, KanbanData.HeaderStatuses(kanban));

            // An empty serial with Finish changes every header of the kanban except the cancelled
            // one.
            clsUtil_MSSQL.updateFinishKanban(db, "Finish", "", "editor", today, "091000", kanban);
            Assert.Equal(new[] { "Finish", "Finish", "Cancel" }, KanbanData.HeaderStatuses(kanban));
        }

        [Fact]
        public void QrScanStatus_CancelLeavesNgLines_HoldDoesNot()
        {
            string serial = "KB-97" + today + "0001";
            string ok = "QR-" + KanbanData.NewKey();
            string ng = "QR-" + KanbanData.NewKey();
            int header = KanbanData.InsertHeader("K-" + KanbanData.NewKey(), serial, "Printed", today, "080000");
            KanbanData.InsertLine(header, serial, ok, 1, "OK");
            KanbanData.InsertLine(header, serial, ng, 1, "NG");

            // Cancelling by header changes the OK line but is expected to leave the NG line alone.
            clsUtil_MSSQL.updateCancelQRScan(db, "Cancel", header, "editor", today, "090000");
            Assert.Equal(new[] { "Cancel", "NG" }, KanbanData.LineStatuses(header));
            // Cancelling the NG line by its own QR serial also leaves it NG.
            clsUtil_MSSQL.updateCancelQRScanSerial(db, "Cancel", ng, "editor", today, "090000");
            Assert.Equal(new[] { "Cancel", "NG" }, KanbanData.LineStatuses(header));

            // Hold by QR serial is what changes the NG line.
            clsUtil_MSSQL.updateHoldQRScan(db, "Hold", ng, "editor", today, "090000");
            Assert.Equal(new[] { "Cancel", "Hold" }, KanbanData.LineStatuses(header));
        }

        [Fact]
        public void PackingHold_ChangesOnlyRowsInTheFirstStatus()
        {
            string kanban = "K-" + KanbanData.NewKey();
            string serial = "KB-98" + today + "0001";
            int header = KanbanData.InsertHeader(kanban, serial, "Packing", today, "080000");
            KanbanData.InsertHeader(kanban, "KB-98" + today + "0002", "Printed", today, "080000");
            KanbanData.InsertLine(header, serial, "QR-" + KanbanData.NewKey(), 1, "Packing");
            KanbanData.InsertLine(header, serial, "QR-" + KanbanData.NewKey(), 1, "OK");

            // The arguments are the new status, the editor stamps, then the status to replace.
            // Only the kanban's Packing rows change, so the Printed header stays.
            clsUtil_MSSQL.updatePackingHoldKanban(db, "HoldPacking", "editor", today, "090000", "Packing", kanban);
            // Same for the lines of one header: the Packing line changes and the OK line does not.
            clsUtil_MSSQL.updatePackingHoldQRScan(db, "HoldPacking", "editor", today, "090000", "Packing", header);

            Assert.Equal(new[] { "HoldPacking", "Printed" }, KanbanData.HeaderStatuses(kanban));
            Assert.Equal(new[] { "HoldPacking", "OK" }, KanbanData.LineStatuses(header));
        }

        [Fact]
        public void StatusLookUps_FindTheKanbansHeadersByStatusAndAge()
        {
            // A far-future date puts these headers after every other header in the table, because
            // several look-ups here read the table's newest header rather than this kanban's.
            const string future = "29991231";
            string kanban = "K-" + KanbanData.NewKey();
            string other = "K-" + KanbanData.NewKey();
            // printed, hold and cancelled carry the future date and printedH carries today's.
            // cancelled and otherKanban get edit stamps in the opposite order to their create
            // stamps.
            int printed = KanbanData.InsertHeader(kanban, "KB-99" + future + "0001", "Printed", future, "100000");
            int hold = KanbanData.InsertHeader(kanban, "KB-99" + future + "0002", "HoldPacking", future, "110000");
            int printedH = KanbanData.InsertHeader(kanban, "KB-99" + today + "0003", "PrintedH", today, "080000");
            // Created before otherKanban but edited after it. The top-one status look-up is
            // expected to return this Cancel row, although otherKanban was both created and
            // inserted later.
            int cancelled = KanbanData.InsertHeader(kanban, "KB-99" + future + "0004", "Cancel", future, "120000", future, "235959");
            int otherKanban = KanbanData.InsertHeader(other, "KB-99" + future + "0005", "Printed", future, "235959", future, "120000");

            DataTable found = null;
            // For this kanban, only the HoldPacking header is expected.
            clsUtil_MSSQL.GetDataFromTBTT_KANBAN_HSelect_Finish(db, "TT_KANBAN_H", ref found, kanban);
            Assert.Equal(new object[] { hold }, KanbanData.Column(found, "KBHROWID"));
            // With an empty kanban, the expected row is otherKanban, the last header inserted.
            clsUtil_MSSQL.GetDataFromTBTT_KANBAN_HSelect_Finish(db, "TT_KANBAN_H", ref found, "");
            Assert.Equal(new object[] { otherKanban }, KanbanData.Column(found, "KBHROWID"));
            clsUtil_MSSQL.GetDataFromTBTT_KANBAN_HSelect_Status(db, "TT_KANBAN_H", ref found);
            Assert.Equal(new object[] { otherKanban }, KanbanData.Column(found, "KBHROWID"));
            clsUtil_MSSQL.GetDataFromTBTT_KANBAN_HSelect_StatusTop1(db, "TT_KANBAN_H", ref found);
            Assert.Equal(new object[] { "Cancel" }, KanbanData.Column(found, "REMARK3"));
            // Given this kanban, the expected FRMQRKANBAN is the other kanban's.
            clsUtil_MSSQL.GetDataFromTBTT_KANBAN_HSelect_Finish_Top(db, "TT_KANBAN_H", ref found, kanban);
            Assert.Equal(new object[] { other }, KanbanData.Column(found, "FRMQRKANBAN"));
            // Table-wide: this kanban has a HoldPacking header and is expected among the results;
            // the other kanban, which has only a Printed header, is not.
            clsUtil_MSSQL.GetDataFromTBTT_KANBAN_HSelect_Hold(db, "TT_KANBAN_H", ref found);
            Assert.Contains(kanban, KanbanData.Column(found, "FRMQRKANBAN"));
            Assert.DoesNotContain(other, KanbanData.Column(found, "FRMQRKANBAN"));
            clsUtil_MSSQL.GetDataFromTBTT_KANBAN_HSelectHold(db, "TT_KANBAN_H", ref found, kanban);
            Assert.Equal(new object[] { "HoldPacking" }, KanbanData.Column(found, "REMARK3"));
            // Temp lists the kanban's headers except the cancelled one, in row order; TempH lists
            // only the PrintedH one.
            clsUtil_MSSQL.GetDataFromTBTT_KANBAN_HSelect_Temp(db, "TT_KANBAN_H", ref found, kanban);
            Assert.Equal(new object[] { printed, hold, printedH }, KanbanData.Column(found, "KBHROWID"));
            clsUtil_MSSQL.GetDataFromTBTT_KANBAN_HSelect_TempH(db, "TT_KANBAN_H", ref found, kanban);
            Assert.Equal(new object[] { printedH }, KanbanData.Column(found, "KBHROWID"));
            // With today's date, the same three are expected, including the two future-dated ones.
            clsUtil_MSSQL.GetDataFromTBTT_KANBAN_HSelect_Cancel(db, "TT_KANBAN_H", ref found, kanban, today);
            Assert.Equal(new object[] { printed, hold, printedH }, KanbanData.Column(found, "KBHROWID"));
            // Packing is expected to return only the cancelled header.
            clsUtil_MSSQL.GetDataFromTBTT_KANBAN_HSelect_Packing(db, "TT_KANBAN_H", ref found, kanban);
            Assert.Equal(new object[] { cancelled }, KanbanData.Column(found, "KBHROWID"));
        }

        [Fact]
        public void HalfDayLookUps_SeeOnlyTodaysHeadersOfTheCurrentHalf()
        {
            // HHmmss read as a number splits the day at noon. At 14:05:00 it is 140500, which is
            // greater than 120000, so the test counts as afternoon; exactly 120000 counts as
            // morning.
            bool afternoon = Convert.ToInt32(DateTime.Now.ToString("HHmmss")) > 120000;
            // One time inside the current half of the day and one inside the other half.
            string thisHalf = afternoon ? "130000" : "090000";
            string otherHalf = afternoon ? "090000" : "130000";
            string yesterday = DateTime.Now.AddDays(-1).ToString("yyyyMMdd");
            string kanban = "K-" + KanbanData.NewKey();
            int printed = KanbanData.InsertHeader(kanban, "KB-90" + today + "0001", "Printed", today, thisHalf);
            int finished = KanbanData.InsertHeader(kanban, "KB-90" + today + "0002", "Finish", today, thisHalf);
            KanbanData.InsertHeader(kanban, "KB-90" + today + "0003", "Finish", today, otherHalf);
            KanbanData.InsertHeader(kanban, "KB-90" + yesterday + "0004", "Finish", yesterday, thisHalf);
            KanbanData.InsertHeader(kanban, "KB-90" + today + "0005", "Cancel", today, thisHalf);

            DataTable found = null;
            // Expected are today's headers in the current half that are not cancelled, both
            // Printed and Finish; the other half and yesterday are left out.
            clsUtil_MSSQL.GetDataFromTBTT_KANBAN_HSelect(db, "TT_KANBAN_H", ref found, kanban);
            Assert.Equal(new object[] { printed, finished }, KanbanData.Column(found, "KBHROWID"));
            // Same window, Finish headers only.
            clsUtil_MSSQL.GetDataFromTBTT_KANBAN_HSelect_Finish_Half(db, "TT_KANBAN_H", ref found, kanban);
            Assert.Equal(new object[] { finished }, KanbanData.Column(found, "KBHROWID"));
        }
    }
}
