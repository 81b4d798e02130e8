/*
 * Tests the reminder helpers that read the issue tracker's users, time_entries and issues tables.
 * Each test inserts rows under its own user and issue ids, calls one helper and checks the rows it
 * returns. The tests never delete rows, so assertions filter by those ids or use Contains rather
 * than matching whole tables.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using RedmineLineNotify.lib;
using Xunit;

namespace BackEnd.Tests
{
    /// <summary>
    /// The reminder helpers read the issue tracker's tables, which no helper writes: the tests
    /// write them with their own parameterised SQL.
    /// </summary>
    public class TrackerTests
    {
        /// <summary>
        /// Read from the environment, so these tests need SQLSERVER_CONNECTION set to reach the
        /// database.
        /// </summary>
        static readonly string db = Environment.GetEnvironmentVariable("SQLSERVER_CONNECTION");

        static void Write(string sql, params object[] values)
        {
            using (var connection = new SqlConnection(db))
            using (var command = new SqlCommand(sql, connection))
            {
                for (int i = 0; i < values.Length; i++)
                {
                    command.Parameters.AddWithValue("@p" + i, values[i] ?? DBNull.Value);
                }
                connection.Open();
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Every user gets the same start_on, 2030-01-01, which the first test checks. A
        /// statusCheck of 0 marks a user the select-all query should skip.
        /// </summary>
        static void AddUser(int id, string firstName, int statusCheck)
        {
            Write("INSERT INTO users (id, firstname, start_on, status_check) VALUES (@p0, @p1, @p2, @p3);",
                  id, firstName, new DateTime(2030, 1, 1), statusCheck);
        }

        static void AddTime(int userId, double hours, DateTime spentOn)
        {
            Write("INSERT INTO time_entries (user_id, hours, spent_on) VALUES (@p0, @p1, @p2);", userId, hours, spentOn);
        }

        static void AddIssue(int id, DateTime? dueDate, int assignedTo, int status)
        {
            Write("INSERT INTO issues (id, due_date, assigned_to_id, status_id) VALUES (@p0, @p1, @p2, @p3);", id, dueDate, assignedTo, status);
        }

        [Fact]
        public void Reminders_ReadUsersTimeAndOpenIssues()
        {
            AddUser(501, "Anong", 1);
            AddTime(501, 7.5, new DateTime(2040, 6, 3));
            AddIssue(5011, new DateTime(2040, 6, 2), 501, 2);

            DataTable table = null;
            clsUtil_MSSQL.GetDataFromTBUserSelectAll(db, "users", ref table);
            // Contains is used because the users table also holds rows from other tests.
            Assert.Contains(table.Rows.Cast<DataRow>(), row => (int)row["id"] == 501 && (DateTime)row["start_on"] == new DateTime(2030, 1, 1));
            clsUtil_MSSQL.GetDataFromTBUserSelect(db, "users", ref table, "501");
            Assert.Equal("Anong", table.Rows.Cast<DataRow>().Single()["firstname"]);
            // Dates and the user id are passed as strings, dates in yyyy-MM-dd form.
            clsUtil_MSSQL.GetDataFromTBTimeSelect(db, "time_entries", ref table, "2040-06-01", "2040-06-05", "501");
            Assert.Equal(7.5, table.Rows.Cast<DataRow>().Single()["hours"]);
            clsUtil_MSSQL.GetDataFromTBissuesSelect(db, "issues", ref table, "2040-06-01", "2040-06-05", "501");
            Assert.Equal(new object[] { 5011 }, table.Rows.Cast<DataRow>().Select(row => row["id"]).ToArray());
        }

        [Fact]
        public void TimeSelect_SumsHoursPerUserAndDayInsideTheDates()
        {
            AddUser(502, "Boon", 1);
            AddTime(502, 2.5, new DateTime(2040, 5, 1));
            AddTime(502, 1.5, new DateTime(2040, 5, 1));
            AddTime(502, 3, new DateTime(2040, 5, 3));
            AddTime(502, 8, new DateTime(2040, 5, 4));
            // The entry on 30 April is before the start date, and user 503's entry belongs to
            // another user; neither should count.
            AddTime(502, 8, new DateTime(2040, 4, 30));
            AddTime(503, 8, new DateTime(2040, 5, 1));

            DataTable time = null;
            clsUtil_MSSQL.GetDataFromTBTimeSelect(db, "time_entries", ref time, "2040-05-01", "2040-05-03", "502");

            var days = time.Rows.Cast<DataRow>().OrderBy(row => (DateTime)row["spent_on"])
                           .Select(row => ((DateTime)row["spent_on"]).Day + ":" + row["hours"]).ToArray();
            // 1 May sums 2.5 + 1.5 = 4, 3 May gives 3, and 4 May is past the end date, so two rows
            // come back.
            Assert.Equal(new[] { "1:4", "3:3" }, days);
        }

        [Fact]
        public void IssuesSelect_LeavesOutClosedIssuesAndThoseDueAfterTheLastDate()
        {
            // Issue 5041 is due on the first date and 5042 on the last, so both are kept. 5043 is
            // due after the range, 5044 and 5045 have statuses 5 and 6, 5046 has no due date, and
            // 5047 belongs to user 505.
            AddIssue(5041, new DateTime(2040, 5, 1), 504, 1);
            AddIssue(5042, new DateTime(2040, 5, 10), 504, 2);
            AddIssue(5043, new DateTime(2040, 5, 11), 504, 1);
            AddIssue(5044, new DateTime(2040, 5, 2), 504, 5);
            AddIssue(5045, new DateTime(2040, 5, 2), 504, 6);
            AddIssue(5046, null, 504, 1);
            AddIssue(5047, new DateTime(2040, 5, 2), 505, 1);

            DataTable issues = null;
            clsUtil_MSSQL.GetDataFromTBissuesSelect(db, "issues", ref issues, "2040-05-01", "2040-05-10", "504");

            Assert.Equal(new object[] { 5041, 5042 }, issues.Rows.Cast<DataRow>().Select(row => row["id"]).ToArray());
        }

        [Fact]
        public void UserSelectAll_LeavesOutUnnamedSystemAndUncheckedUsers()
        {
            // Only 514 should appear: 511 has an empty first name, 512 is named Redmine, and 513
            // has status_check 0.
            AddUser(511, "", 1);
            AddUser(512, "Redmine", 1);
            AddUser(513, "Malee", 0);
            AddUser(514, "Niran", 1);

            DataTable users = null;
            clsUtil_MSSQL.GetDataFromTBUserSelectAll(db, "users", ref users);

            var ids = users.Rows.Cast<DataRow>().Select(row => (int)row["id"]).ToArray();
            Assert.Contains(514, ids);
            Assert.DoesNotContain(511, ids);
            Assert.DoesNotContain(512, ids);
            Assert.DoesNotContain(513, ids);
        }
    }
}
