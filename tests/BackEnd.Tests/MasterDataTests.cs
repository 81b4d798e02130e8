/*
 * Round-trips master data through clsUtil_MSSQL on the SQL Server named by SQLSERVER_CONNECTION:
 * parts with two photo columns, label layout and PLC settings, users, customers and holidays.
 * Parts go in through InsertPart, which returns the new row id read as the table's maximum. Each
 * part is then found by that row id together with its part number, updated and deleted. The
 * settings tests check that an update rewrites every existing row without adding one. Parts, users
 * and customers use NewKey values; the holiday tests use fixed far-off dates.
 */
using System;
using System.Data;
using System.Globalization;
using System.Linq;
using RedmineLineNotify.lib;
using Xunit;

namespace BackEnd.Tests
{
    /// <summary>
    /// Jobs 3 to 8 through clsUtil_MSSQL against the SQL Server stand-in that run.sh starts. The
    /// settings helpers change every row of their tables, so these tests stay in one class.
    /// </summary>
    public class MasterDataTests
    {
        /// <summary>
        /// Same variable as KanbanData.db.
        /// </summary>
        static readonly string db = Environment.GetEnvironmentVariable("SQLSERVER_CONNECTION");

        static string NewKey()
        {
            return Guid.NewGuid().ToString("N").Substring(0, 12);
        }

        static int InsertPart(string partNo, string partName)
        {
            // Fixed filler: the test reads 50 back as QPACK and "Rack A" as REMARK1. Photos are
            // added separately with insertPartFile once the row id is known.
            clsUtil_MSSQL.insertPart(db, "ID-" + partNo, "MODEL1", "M1", partName, "Customer " + partName, partNo, "C-" + partNo,
                                     "adder", "20261214", "080000", "editor", "20261214", "080000",
                                     50, 30, 48, 24, 20, "CUST1", "Rack A", 3, 5, 8, 6, "Box", "L", "Normal", "Dry", "detail");
            // As with kanban headers, the maximum id is the new row only if nothing else inserts
            // parts in between. The (int) unboxing needs an int column.
            DataTable maxId = null;
            clsUtil_MSSQL.GetDataFromTBSelectMaxID(db, "TM_PARTS", ref maxId);
            return (int)maxId.Rows[0][0];
        }

        static DataTable SelectPart(int rowId, string partNo)
        {
            DataTable part = null;
            // The row id goes as text, and a row matches only when both the row id and the part
            // number do, as the changed-number test shows.
            clsUtil_MSSQL.GetDataFromTBSelect(db, "TM_PARTS", ref part, rowId.ToString(), partNo);
            return part;
        }

        static void UpdatePart(int rowId, string partNo, string partName, byte[] photo1, byte[] photo2)
        {
            // Changes QPACK to 60 and REMARK1 to "Rack B". A null photo is expected to leave the
            // stored photo as it was rather than clear it.
            clsUtil_MSSQL.updatePart(db, rowId, "ID-" + partNo, "MODEL1", "M1", partName, "Customer " + partName, partNo, "C-" + partNo,
                                     60, 30, 48, 24, 20, "CUST1", "editor", "20261215", "090000", "Rack B", 3, 5, 8, 6, "Box",
                                     photo1, photo2, "R", "Normal", "Dry", "detail 2");
        }

        [Fact]
        public void PartsMaster_InsertWithPhotosReadUpdateAndDelete()
        {
            string partNo = "P-" + NewKey();
            int rowId = InsertPart(partNo, "Bracket");
            // Photos are attached by row id and part number after the row exists.
            clsUtil_MSSQL.insertPartFile(db, rowId.ToString(), partNo, new byte[] { 1, 2 }, new byte[] { 3 });

            DataRow part = SelectPart(rowId, partNo).Rows.Cast<DataRow>().Single();
            Assert.Equal("Bracket", part["PART_NAME"]);
            Assert.Equal(50, part["QPACK"]);
            Assert.Equal("Rack A", part["REMARK1"]);
            // Assert.Equal compares byte arrays by content, so the stored photo must come back
            // byte for byte.
            Assert.Equal(new byte[] { 1, 2 }, part["FILE1"]);

            UpdatePart(rowId, partNo, "Bracket v2", null, null);
            DataTable byNumber = null;
            clsUtil_MSSQL.GetDataFromTBPartNoSelect(db, "TM_PARTS", ref byNumber, partNo);
            Assert.Equal("Bracket v2", byNumber.Rows[0]["PART_NAME"]);
            Assert.Equal(60, byNumber.Rows[0]["QPACK"]);
            DataTable all = null;
            clsUtil_MSSQL.GetDataFromTB(db, "TM_PARTS", ref all);
            // GetDataFromTB lists the whole table, and the new part must be among its rows.
            Assert.Contains(all.Rows.Cast<DataRow>(), row => (string)row["PART_NUM"] == partNo);

            // Delete is keyed by row id and part number, like the select.
            clsUtil_MSSQL.deletePart(db, rowId, partNo);
            Assert.Equal(0, SelectPart(rowId, partNo).Rows.Count);
        }

        [Fact]
        public void PartsMaster_PhotoCombinationsAreStoredAndAnUnsuppliedPhotoIsKept()
        {
            // 20000 bytes whose values run from 0 to 255 and repeat, because the byte cast keeps
            // the low eight bits: i = 300 gives 44.
            var big = Enumerable.Range(0, 20000).Select(i => (byte)i).ToArray();
            // Every mix of supplied and missing photos, with one fresh part per case.
            var cases = new[]
            {
                new { Photo1 = big, Photo2 = new byte[] { 9 } },
                new { Photo1 = new byte[] { 7 }, Photo2 = (byte[])null },
                new { Photo1 = (byte[])null, Photo2 = new byte[] { 8 } },
                new { Photo1 = (byte[])null, Photo2 = (byte[])null },
            };
            foreach (var photos in cases)
            {
                string partNo = "P-" + NewKey();
                int rowId = InsertPart(partNo, "Cover");
                clsUtil_MSSQL.insertPartFile(db, rowId.ToString(), partNo, photos.Photo1, photos.Photo2);

                DataRow part = SelectPart(rowId, partNo).Rows[0];
                // A null photo is expected back as DBNull.Value, so null is mapped to it before
                // comparing.
                Assert.Equal((object)photos.Photo1 ?? DBNull.Value, part["FILE1"]);
                Assert.Equal((object)photos.Photo2 ?? DBNull.Value, part["FILE2"]);

                // Updates with a new FILE1 and no FILE2. FILE1 becomes {42}, and FILE2 keeps
                // whatever insertPartFile stored, DBNull included.
                UpdatePart(rowId, partNo, "Cover", new byte[] { 42 }, null);
                part = SelectPart(rowId, partNo).Rows[0];
                Assert.Equal(new byte[] { 42 }, part["FILE1"]);
                Assert.Equal((object)photos.Photo2 ?? DBNull.Value, part["FILE2"]);
            }
        }

        [Fact]
        public void PartsMaster_ChangedPartNumberOrNonNumericRowIdMatchesNothing()
        {
            string partNo = "P-" + NewKey();
            int rowId = InsertPart(partNo, "Plate");

            // The right row id with a different part number updates nothing, so the old name
            // stays.
            UpdatePart(rowId, "P-" + NewKey(), "Renamed", null, null);
            Assert.Equal("Plate", SelectPart(rowId, partNo).Rows[0]["PART_NAME"]);

            DataTable part = null;
            // A non-numeric row id is expected to give an empty result rather than an exception.
            clsUtil_MSSQL.GetDataFromTBSelect(db, "TM_PARTS", ref part, "abc", partNo);
            Assert.Equal(0, part.Rows.Count);
        }

        [Fact]
        public void LabelLayout_InsertThenUpdateOverwritesTheRow()
        {
            // 42 layout numbers in parameter order. The assertions tie the 1st to ModelNameX, the
            // 27th to LocationFS and the 42nd to DetailFS; the update values are 100 higher, so
            // 127 is the 27th.
            clsUtil_MSSQL.insertSetting(db, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16, 17, 18, 19, 20, 21,
                                        22, 23, 24, 25, 26, 27, 28, 29, 30, 31, 32, 33, 34, 35, 36, 37, 38, 39, 40, 41, 42,
                                        "tester", "20261214", "100000");
            DataTable layout = null;
            clsUtil_MSSQL.GetDataFromTBsetting(db, "TM_SETTING", ref layout);
            // Row count before the update; the update must neither add nor remove rows.
            int rows = layout.Rows.Count;
            Assert.Contains(layout.Rows.Cast<DataRow>(), row => (int)row["ModelNameX"] == 1 && (int)row["DetailFS"] == 42);

            clsUtil_MSSQL.updateSetting(db, 101, 102, 103, 104, 105, 106, 107, 108, 109, 110, 111, 112, 113, 114, 115, 116, 117,
                                        118, 119, 120, 121, 122, 123, 124, 125, 126, 127, 128, 129, 130, 131, 132, 133, 134,
                                        135, 136, 137, 138, 139, 140, 141, 142, "tester", "20261214", "110000");
            clsUtil_MSSQL.GetDataFromTBsetting(db, "TM_SETTING", ref layout);
            Assert.Equal(rows, layout.Rows.Count);
            // Every row, including rows left by earlier runs, is expected to hold the new values.
            Assert.All(layout.Rows.Cast<DataRow>(), row =>
            {
                Assert.Equal(101, row["ModelNameX"]);
                Assert.Equal(127, row["LocationFS"]);
                Assert.Equal(142, row["DetailFS"]);
            });
        }

        [Fact]
        public void PlcSettings_InsertThenUpdateOverwritesTheRow()
        {
            // The booleans go in as TUse, CSPUse, CDUse, then come the user and time stamps and
            // the process number, with ReInputUse last, as the update assertion maps them.
            clsUtil_MSSQL.insertSettingPLC(db, "plc-host", "5000", true, false, true, "tester", "20261214", "100000", "P01", false);
            DataTable plc = null;
            clsUtil_MSSQL.GetDataFromTBsettingPLC(db, "TM_SETTING_PLC", ref plc);
            int rows = plc.Rows.Count;
            Assert.Contains(plc.Rows.Cast<DataRow>(), row => (string)row["IP"] == "plc-host" && (bool)row["TUse"] && !(bool)row["CSPUse"]);

            clsUtil_MSSQL.updateSettingPLC(db, "plc-host-2", "5001", false, true, false, "tester", "20261214", "110000", "P02", true);
            clsUtil_MSSQL.GetDataFromTBsettingPLC(db, "TM_SETTING_PLC", ref plc);
            Assert.Equal(rows, plc.Rows.Count);
            Assert.All(plc.Rows.Cast<DataRow>(), row =>
            {
                Assert.Equal("plc-host-2", row["IP"]);
                Assert.Equal("5001", row["Port"]);
                Assert.Equal(new object[] { false, true, false, true }, new[] { row["TUse"], row["CSPUse"], row["CDUse"], row["ReInputUse"] });
                Assert.Equal("P02", row["ProcessNo"]);
            });
        }

        [Fact]
        public void Users_InsertFindUpdateAndDelete()
        {
            string userId = "U" + NewKey();
            // The boolean is the enable flag; updating it to false is expected to store the text
            // N.
            clsUtil_MSSQL.insertUser(db, userId, "Somchai", "secret", "Admin", true, "20261214", "080000", "20261214", "080000");

            DataTable found = null;
            clsUtil_MSSQL.GetDataFromTBSelectUser(db, "TM_USER", ref found, userId);
            Assert.Equal(1, found.Rows.Count);

            clsUtil_MSSQL.updateUser(db, userId, "Somsak", "secret2", "User", false, "20261215", "090000");
            DataTable users = null;
            clsUtil_MSSQL.GetDataFromTBUser(db, "TM_USER", ref users);
            DataRow user = users.Rows.Cast<DataRow>().Single(row => (string)row["USERID"] == userId);
            Assert.Equal("Somsak", user["NAME"]);
            Assert.Equal("User", user["PERMISSION"]);
            // ENABLE is read as text through a direct query using KanbanData.Statuses.
            Assert.Equal(new[] { "N" }, KanbanData.Statuses("SELECT ENABLE FROM TM_USER WHERE USERID = @key;", userId));

            clsUtil_MSSQL.deleteUser(db, userId);
            clsUtil_MSSQL.GetDataFromTBSelectUser(db, "TM_USER", ref found, userId);
            Assert.Equal(0, found.Rows.Count);
        }

        [Fact]
        public void Customers_InsertRenameListAndDelete()
        {
            string customerId = "C" + NewKey();
            clsUtil_MSSQL.insertCustomer(db, customerId, "Siam Parts", "Y", "adder", "20261214", "080000", "adder", "20261214", "080000");

            // Renames only. The look-up by id and both list helpers must then show the new name.
            clsUtil_MSSQL.updateCustomer(db, customerId, "Siam Parts Co.", "editor", "20261215", "090000");
            DataTable customer = null;
            clsUtil_MSSQL.GetDataFromTBCustomerSelect(db, "TM_CUSTOMER", ref customer, customerId);
            Assert.Equal("Siam Parts Co.", customer.Rows.Cast<DataRow>().Single()["CUSTOMER"]);
            DataTable customers = null;
            clsUtil_MSSQL.GetDataFromTBCustomer(db, "TM_CUSTOMER", ref customers);
            Assert.Contains(customers.Rows.Cast<DataRow>(), row => (string)row["CUSTOMERID"] == customerId);
            clsUtil_MSSQL.GetDataFromTBCustomerMaster(db, "TM_CUSTOMER", ref customers);
            Assert.Contains(customers.Rows.Cast<DataRow>(), row => (string)row["CUSTOMER"] == "Siam Parts Co.");

            clsUtil_MSSQL.deleteCustomer(db, customerId);
            clsUtil_MSSQL.GetDataFromTBCustomerSelect(db, "TM_CUSTOMER", ref customer, customerId);
            Assert.Equal(0, customer.Rows.Count);
        }

        [Fact]
        public void Holidays_FoundByDateAndByYearThenDeleted()
        {
            var holiday = new DateTime(2031, 4, 13);
            clsUtil_MSSQL.insertHoliday(db, holiday);
            // A second holiday in the following year checks that deleting one date leaves the
            // other alone.
            clsUtil_MSSQL.insertHoliday(db, new DateTime(2032, 4, 14));

            DataTable found = null;
            CultureInfo culture = CultureInfo.CurrentCulture;
            // The look-up by date runs under the en-GB current culture. The finally block restores
            // the previous culture even if the call throws, so later code on this thread keeps its
            // culture.
            CultureInfo.CurrentCulture = new CultureInfo("en-GB");
            try
            {
                clsUtil_MSSQL.GetDataFromHolidaySelect(db, "date_holiday", ref found, holiday);
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
            // holiday_on comes back as a DateTime equal to the inserted date at midnight.
            Assert.Equal(holiday, found.Rows.Cast<DataRow>().Single()["holiday_on"]);
            clsUtil_MSSQL.GetDataFromHolidaySelectYear(db, "date_holiday", ref found, 2031);
            Assert.Equal(holiday, found.Rows.Cast<DataRow>().Single()["holiday_on"]);
            clsUtil_MSSQL.GetDataFromHolidayAll(db, "date_holiday", ref found);
            Assert.Contains(found.Rows.Cast<DataRow>(), row => (DateTime)row["holiday_on"] == holiday);

            // Deletes by exact date: the first year ends up empty, and the next year keeps its one
            // holiday.
            clsUtil_MSSQL.deleteHoliday(db, holiday);
            clsUtil_MSSQL.GetDataFromHolidaySelectYear(db, "date_holiday", ref found, 2031);
            Assert.Equal(0, found.Rows.Count);
            clsUtil_MSSQL.GetDataFromHolidaySelectYear(db, "date_holiday", ref found, 2032);
            Assert.Equal(1, found.Rows.Count);
        }
    }
}
