/*
 * Static helpers for SQL Server. Each public method opens its own SqlConnection from the
 * connection string it is given, runs fixed SQL against one table or a small group of tables, and
 * keeps nothing between calls. Write methods (update, delete, insert) bind their values as
 * SqlParameters and run one or two statements inside a local transaction. On any exception they
 * roll back, print the message to the console and rethrow, so returning normally is their only
 * sign of success. Read methods replace the caller's DataTable through a ref argument and fill it
 * with a SqlDataAdapter; after an exception they log it, wait 600 ms and try again, stop after ten
 * failed attempts and return false. The tables hold parts and their file blobs, kanban header and
 * line rows (TT_KANBAN_H, TT_KANBAN_L) whose REMARK3 column carries a status word, users,
 * customers, layout and PLC settings, holidays, a history log, and caller-named tables with hours
 * per day, due dates and user first names.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using System.Net.Sockets;

namespace RedmineLineNotify.lib
{
    /// <summary>
    /// The class has no fields. Every public method is static and takes the connection string as
    /// its first argument, so callers need no instance and no setup call before using any method.
    /// </summary>
    internal class clsUtil_MSSQL
    {
        private bool dbConnect()
        {
            Boolean retVal = false;

            return retVal;
        }
        private bool dbDisConnect()
        {
            Boolean retVal = false;

            return retVal;
        }
        /// <summary>
        /// Rewrites one part's master row in TM_PARTS and, when at least one photo array is
        /// non-null, its TM_PARTS_FILES row, in a single transaction: either both statements take
        /// effect or neither does. Both updates match on ROWID and the part number together. PartNO
        /// appears only in WHERE clauses, so it can never change the stored part number. If it does
        /// not match the number stored under that ROWID, nothing changes and no error is raised.
        /// </summary>
        public static void updatePart(string dbconLocal, int ROWID, string PartID, string Model, string ModelCode, string PartName, string CustomerPartName, string PartNO, string CustomerPartNO,
                                        int QTY, int CircleTime, int DryLifeTime, int WetLifeTime, int QRLength, string CUSTOMERID, string editUserName, string editSystemDate, string editSystemTime, string Location,
                                        int ModelStart, int ModelLength, int DateStart, int DateLength, string Packaging,   Byte[] PhotoSpec1, Byte[] PhotoSpec2, string SIDE, string Type, string Wet, string Detail)
        {
            SqlConnection connection = new SqlConnection();
            SqlCommand command = new SqlCommand();
            DataTable modt = new DataTable("MoniData");
            using (connection = new SqlConnection(dbconLocal))
            {
                try
                {
                    // The connection has to be open before BeginTransaction is called; on a closed
                    // connection SqlClient throws InvalidOperationException.
                    connection.Open();

                    // Every command on this connection must have this transaction set on it while
                    // the transaction is pending. SqlClient rejects a command that runs on a
                    // connection with an open local transaction but has no Transaction assigned.
                    using (SqlTransaction transaction = connection.BeginTransaction())
                    {
                        try
                        {
                            using (command = new SqlCommand() { Connection = connection, Transaction = transaction })
                            {
                                // Several part fields are stored in generic columns: Location goes
                                // to REMARK1, Packaging to REMARK2, ModelStart to REMARK3,
                                // ModelLength to REMARK4, Detail to REMARK5, DateStart to NUMBER1
                                // and DateLength to NUMBER2. insertPart writes the same mapping,
                                // and GetDataFromTBSelect and GetDataFromTBPartNoSelect read these
                                // columns back under their generic names, so the mapping must be
                                // kept identical in all places.
                                command.CommandText = @"UPDATE TM_PARTS set PARTID=@PartID, MODEL=@Model, MODEL_CODE=@ModelCode, PART_NAME=@PartName,
                                                        CUST_PART_NAME=@CustomerPartName, CUST_PART_NUM=@CustomerPartNo,QPACK=@QTY, CTIME=@CircleTime, DRYTIME=@DryLifeTime,
                                                        WETTIME=@WetLifeTime, QRLEN=@QRLength, CUSTOMERID=@CUSTOMERID, EDITBY=@editUserName, EDITDATE=@editSystemDate, 
                                                        EDITTIME=@editSystemTime, REMARK1=@Location, REMARK2=@Packaging,
                                                        REMARK3=@ModelStart, REMARK4=@ModelLength, REMARK5=@Detail, NUMBER1=@DateStart, NUMBER2=@DateLength, SIDE=@SIDE,  TYPE=@Type, WET_TYPE=@Wet
                                                        WHERE ROWID=@ROWID and PART_NUM=@PartNO;";
                                // SqlClient binds parameters by name, so the order of these Add
                                // calls does not have to follow the order of the placeholders in
                                // the SQL. Every @name in the text still needs exactly one
                                // matching parameter, or execution fails with a "must declare the
                                // scalar variable" error.
                                command.Parameters.Add(new SqlParameter("@ROWID", ROWID));
                                command.Parameters.Add(new SqlParameter("@PartNO", PartNO));
                                command.Parameters.Add(new SqlParameter("@PartID", PartID));
                                command.Parameters.Add(new SqlParameter("@Model", Model));
                                command.Parameters.Add(new SqlParameter("@ModelCode", ModelCode));
                                command.Parameters.Add(new SqlParameter("@PartName", PartName));
                                command.Parameters.Add(new SqlParameter("@CustomerPartName", CustomerPartName));
                                command.Parameters.Add(new SqlParameter("@CustomerPartNo", CustomerPartNO));
                                command.Parameters.Add(new SqlParameter("@QTY", QTY));
                                command.Parameters.Add(new SqlParameter("@CircleTime", CircleTime));
                                command.Parameters.Add(new SqlParameter("@DryLifeTime", DryLifeTime));
                                command.Parameters.Add(new SqlParameter("@WetLifeTime", WetLifeTime));
                                command.Parameters.Add(new SqlParameter("@QRLength", QRLength));
                                command.Parameters.Add(new SqlParameter("@CUSTOMERID", CUSTOMERID));
                                command.Parameters.Add(new SqlParameter("@editUserName", editUserName));
                                command.Parameters.Add(new SqlParameter("@editSystemDate", editSystemDate));
                                command.Parameters.Add(new SqlParameter("@editSystemTime", editSystemTime));
                                command.Parameters.Add(new SqlParameter("@Location", Location));
                                command.Parameters.Add(new SqlParameter("@Packaging", Packaging));
                                command.Parameters.Add(new SqlParameter("@ModelStart", ModelStart));
                                command.Parameters.Add(new SqlParameter("@ModelLength", ModelLength));
                                command.Parameters.Add(new SqlParameter("@DateStart", DateStart));
                                command.Parameters.Add(new SqlParameter("@DateLength", DateLength));
                                command.Parameters.Add(new SqlParameter("@SIDE", SIDE));
                                command.Parameters.Add(new SqlParameter("@Type", Type));
                                command.Parameters.Add(new SqlParameter("@Wet", Wet));
                                command.Parameters.Add(new SqlParameter("@Detail", Detail));
                                // ExecuteNonQuery returns the number of affected rows, and that
                                // count is discarded. A WHERE clause that matches no row therefore
                                // looks the same to the caller as a successful update.
                                command.ExecuteNonQuery();
                            }

                            // A fresh SqlCommand is built for the file update. It starts with an
                            // empty parameter list, so @ROWID and @PartNO can be added again
                            // without clashing with the names bound on the first command.
                            using (command = new SqlCommand() { Connection = connection, Transaction = transaction })
                            {
                                // The three branches write only the file columns whose arrays are
                                // non-null, so passing null for a photo leaves that stored file as
                                // it is. With both arrays null, no second statement runs. An
                                // UPDATE cannot create a file row that does not exist yet;
                                // insertPartFile is what creates one.
                                if (PhotoSpec1 != null && PhotoSpec2 != null)
                                {
                                    command.CommandText = @"UPDATE TM_PARTS_FILES set FILE1=@PhotoSpec1, FILE2=@PhotoSpec2 WHERE MPROWID=@ROWID and PART_NUM=@PartNO;";
                                    command.Parameters.Add(new SqlParameter("@ROWID", ROWID));
                                    command.Parameters.Add(new SqlParameter("@PartNO", PartNO));
                                    command.Parameters.Add(new SqlParameter("@PhotoSpec1", PhotoSpec1));
                                    command.Parameters.Add(new SqlParameter("@PhotoSpec2", PhotoSpec2));
                                    command.ExecuteNonQuery();
                                }
                                else if (PhotoSpec1 != null && PhotoSpec2 == null)
                                {
                                    command.CommandText = @"UPDATE TM_PARTS_FILES set FILE1=@PhotoSpec1 WHERE MPROWID=@ROWID and PART_NUM=@PartNO;";
                                    command.Parameters.Add(new SqlParameter("@ROWID", ROWID));
                                    command.Parameters.Add(new SqlParameter("@PartNO", PartNO));
                                    command.Parameters.Add(new SqlParameter("@PhotoSpec1", PhotoSpec1));
                                    command.ExecuteNonQuery();
                                }
                                else if (PhotoSpec1 == null && PhotoSpec2 != null)
                                {
                                    command.CommandText = @"UPDATE TM_PARTS_FILES set FILE2=@PhotoSpec2 WHERE MPROWID=@ROWID and PART_NUM=@PartNO;";
                                    command.Parameters.Add(new SqlParameter("@ROWID", ROWID));
                                    command.Parameters.Add(new SqlParameter("@PartNO", PartNO));
                                    command.Parameters.Add(new SqlParameter("@PhotoSpec2", PhotoSpec2));
                                    command.ExecuteNonQuery();
                                }
                            }

                            // Commit runs only after both statements have finished. An exception
                            // in either one goes to the catch below before anything is committed.
                            transaction.Commit();
                        }
                        catch
                        {
                            // Rollback undoes the TM_PARTS change when the file update fails. The
                            // bare throw then passes the same exception, with its original stack
                            // trace, to the outer handler.
                            transaction.Rollback();
                            throw;
                        }
                    }

                }
                catch (Exception e)
                {
                    // Only the message is printed before rethrowing. Write methods therefore never
                    // swallow a failure, unlike the GetDataFrom methods, which catch, retry and
                    // report through their bool result.
                    Console.WriteLine(e.Message);
                    throw;
                }
                finally
                {
                    connection.Close();
                }
            }
        }
        /// <summary>
        /// Stores fourteen layout entries (ModelName, CustomerName, CustomerCode, Qty, UserName,
        /// SerialNo, PartNo, CustomerPartNo, Location, SIDE, Date, Time, QR, Detail), each as an X,
        /// Y and FS integer, plus who edited them and when. The UPDATE has no WHERE clause, so
        /// every row in TM_SETTING receives the same values. insertSetting creates the row and
        /// GetDataFromTBsetting reads it back.
        /// </summary>
        public static void updateSetting(string dbconLocal, int ModelNameX, int ModelNameY, int ModelNameFS, 
                                                            int CustomerNameX, int CustomerNameY, int CustomerNameFS,
                                                            int CustomerCodeX, int CustomerCodeY, int CustomerCodeFS,
                                                            int QtyX, int QtyY, int QtyFS,
                                                            int UserNameX, int UserNameY, int UserNameFS,
                                                            int SerialNoX, int SerialNoY, int SerialNoFS,
                                                            int PartNoX, int PartNoY, int PartNoFS,
                                                            int CustomerPartNoX, int CustomerPartNoY, int CustomerPartNoFS,
                                                            int LocationX, int LocationY, int LocationFS,
                                                            int SIDEX, int SIDEY, int SIDEFS,
                                                            int DateX, int DateY, int DateFS,
                                                            int TimeX, int TimeY, int TimeFS,
                                                            int QRX, int QRY, int QRFS,
                                                            int DetailX, int DetailY, int DetailFS,
                                                            string Username, string editSystemDate, string editSystemTime)
        {
            SqlConnection connection = new SqlConnection();
            SqlCommand command = new SqlCommand();
            DataTable modt = new DataTable("MoniData");
            using (connection = new SqlConnection(dbconLocal))
            {
                try
                {
                    connection.Open();

                    using (SqlTransaction transaction = connection.BeginTransaction())
                    using (command = new SqlCommand() { Connection = connection, Transaction = transaction })
                    {
                        try
                        {
                            // This column list must stay in step with the one in insertSetting and
                            // the SELECT in GetDataFromTBsetting. Adding a layout entry means
                            // adding its three columns, three method parameters and three
                            // SqlParameters in all three places.
                            command.CommandText = @"UPDATE TM_SETTING set ModelNameX=@ModelNameX, ModelNameY=@ModelNameY, ModelNameFS=@ModelNameFS 
                                                        , CustomerNameX=@CustomerNameX, CustomerNameY=@CustomerNameY, CustomerNameFS=@CustomerNameFS
                                                        , CustomerCodeX=@CustomerCodeX, CustomerCodeY=@CustomerCodeY, CustomerCodeFS=@CustomerCodeFS
                                                        , QtyX=@QtyX, QtyY=@QtyY, QtyFS=@QtyFS
                                                        , UserNameX=@UserNameX, UserNameY=@UserNameY, UserNameFS=@UserNameFS
                                                        , SerialNoX=@SerialNoX, SerialNoY=@SerialNoY, SerialNoFS=@SerialNoFS
                                                        , PartNoX=@PartNoX, PartNoY=@PartNoY, PartNoFS=@PartNoFS
                                                        , CustomerPartNoX=@CustomerPartNoX, CustomerPartNoY=@CustomerPartNoY, CustomerPartNoFS=@CustomerPartNoFS
                                                        , LocationX=@LocationX, LocationY=@LocationY, LocationFS=@LocationFS
                                                        , SIDEX=@SIDEX, SIDEY=@SIDEY, SIDEFS=@SIDEFS
                                                        , DateX=@DateX, DateY=@DateY, DateFS=@DateFS
                                                        , TimeX=@TimeX, TimeY=@TimeY, TimeFS=@TimeFS
                                                        , QRX=@QRX, QRY=@QRY, QRFS=@QRFS
                                                        , DetailX=@DetailX, DetailY=@DetailY, DetailFS=@DetailFS
                                                        , EDITBY=@Username 
                                                        , EDITDATE=@editSystemDate, EDITTIME=@editSystemTime 
                                                         ;";
                            command.Parameters.Add(new SqlParameter("@ModelNameX", ModelNameX));
                            command.Parameters.Add(new SqlParameter("@ModelNameY", ModelNameY));
                            command.Parameters.Add(new SqlParameter("@ModelNameFS", ModelNameFS));

                            command.Parameters.Add(new SqlParameter("@CustomerNameX", CustomerNameX));
                            command.Parameters.Add(new SqlParameter("@CustomerNameY", CustomerNameY));
                            command.Parameters.Add(new SqlParameter("@CustomerNameFS", CustomerNameFS));

                            command.Parameters.Add(new SqlParameter("@CustomerCodeX", CustomerCodeX));
                            command.Parameters.Add(new SqlParameter("@CustomerCodeY", CustomerCodeY));
                            command.Parameters.Add(new SqlParameter("@CustomerCodeFS", CustomerCodeFS));

                            command.Parameters.Add(new SqlParameter("@QtyX", QtyX));
                            command.Parameters.Add(new SqlParameter("@QtyY", QtyY));
                            command.Parameters.Add(new SqlParameter("@QtyFS", QtyFS));

                            command.Parameters.Add(new SqlParameter("@UserNameX", UserNameX));
                            command.Parameters.Add(new SqlParameter("@UserNameY", UserNameY));
                            command.Parameters.Add(new SqlParameter("@UserNameFS", UserNameFS));

                            command.Parameters.Add(new SqlParameter("@SerialNoX", SerialNoX));
                            command.Parameters.Add(new SqlParameter("@SerialNoY", SerialNoY));
                            command.Parameters.Add(new SqlParameter("@SerialNoFS", SerialNoFS));

                            command.Parameters.Add(new SqlParameter("@PartNoX", PartNoX));
                            command.Parameters.Add(new SqlParameter("@PartNoY", PartNoY));
                            command.Parameters.Add(new SqlParameter("@PartNoFS", PartNoFS));

                            command.Parameters.Add(new SqlParameter("@CustomerPartNoX", CustomerPartNoX));
                            command.Parameters.Add(new SqlParameter("@CustomerPartNoY", CustomerPartNoY));
                            command.Parameters.Add(new SqlParameter("@CustomerPartNoFS", CustomerPartNoFS));

                            command.Parameters.Add(new SqlParameter("@LocationX", LocationX));
                            command.Parameters.Add(new SqlParameter("@LocationY", LocationY));
                            command.Parameters.Add(new SqlParameter("@LocationFS", LocationFS));

                            command.Parameters.Add(new SqlParameter("@SIDEX", SIDEX));
                            command.Parameters.Add(new SqlParameter("@SIDEY", SIDEY));
                            command.Parameters.Add(new SqlParameter("@SIDEFS", SIDEFS));
                            command.Parameters.Add(new SqlParameter("@DateX", DateX));
                            command.Parameters.Add(new SqlParameter("@DateY", DateY));
                            command.Parameters.Add(new SqlParameter("@DateFS", DateFS));

                            command.Parameters.Add(new SqlParameter("@TimeX", TimeX));
                            command.Parameters.Add(new SqlParameter("@TimeY", TimeY));
                            command.Parameters.Add(new SqlParameter("@TimeFS", TimeFS));

                            command.Parameters.Add(new SqlParameter("@QRX", QRX));
                            command.Parameters.Add(new SqlParameter("@QRY", QRY));
                            command.Parameters.Add(new SqlParameter("@QRFS", QRFS));

                            command.Parameters.Add(new SqlParameter("@DetailX", DetailX));
                            command.Parameters.Add(new SqlParameter("@DetailY", DetailY));
                            command.Parameters.Add(new SqlParameter("@DetailFS", DetailFS));

                            command.Parameters.Add(new SqlParameter("@Username", Username));
                            command.Parameters.Add(new SqlParameter("@editSystemDate", editSystemDate));
                            command.Parameters.Add(new SqlParameter("@editSystemTime", editSystemTime));

                            // There is only one statement here. It still runs inside the
                            // transaction so that the rollback-and-rethrow path is the same as in
                            // every other write method.
                            command.ExecuteNonQuery();

                            transaction.Commit();
                        }
                        catch
                        {
                            transaction.Rollback();
                            throw;
                        }
                    }

                }
                catch (Exception e)
                {
                    Console.WriteLine(e.Message);
                    throw;
                }
                finally
                {
                    connection.Close();
                }
            }
        }
        /// <summary>
        /// Overwrites the PLC settings held in TM_SETTING_PLC: IP and Port as strings, three bool
        /// flags plus ReInputUse, ProcessNo, and the editor stamp. As in updateSetting, there is no
        /// WHERE clause, so every row in the table is set to these values. insertSettingPLC creates
        /// the row and GetDataFromTBsettingPLC reads it.
        /// </summary>
        public static void updateSettingPLC(string dbconLocal, string IP, string Port, bool TUse, bool CSPUse, bool CDUse,
                                                            string Username, string editSystemDate, string editSystemTime, string ProcessNo, bool ReInputUse)
        {
            SqlConnection connection = new SqlConnection();
            SqlCommand command = new SqlCommand();
            DataTable modt = new DataTable("MoniData");
            using (connection = new SqlConnection(dbconLocal))
            {
                try
                {
                    connection.Open();

                    using (SqlTransaction transaction = connection.BeginTransaction())
                    using (command = new SqlCommand() { Connection = connection, Transaction = transaction })
                    {
                        try
                        {
                            command.CommandText = @"UPDATE TM_SETTING_PLC set IP=@IP, Port=@Port, TUse=@TUse 
                                                        , CSPUse=@CSPUse , CDUse=@CDUse

                                                        , EDITBY=@Username 
                                                        , EDITDATE=@editSystemDate, EDITTIME=@editSystemTime, ProcessNo=@ProcessNo 
                                                        , ReInputUse=@ReInputUse
                                                         ;";
                            command.Parameters.Add(new SqlParameter("@IP", IP));
                            command.Parameters.Add(new SqlParameter("@Port", Port));
                            // SqlParameter infers SqlDbType.Bit from a bool value, so true is
                            // stored as 1 and false as 0 in the TUse, CSPUse, CDUse and ReInputUse
                            // columns.
                            command.Parameters.Add(new SqlParameter("@TUse", TUse));

                            command.Parameters.Add(new SqlParameter("@CSPUse", CSPUse));
                            command.Parameters.Add(new SqlParameter("@CDUse", CDUse));

                            command.Parameters.Add(new SqlParameter("@Username", Username));
                            command.Parameters.Add(new SqlParameter("@editSystemDate", editSystemDate));
                            command.Parameters.Add(new SqlParameter("@editSystemTime", editSystemTime));
                            command.Parameters.Add(new SqlParameter("@ProcessNo", ProcessNo));
                            command.Parameters.Add(new SqlParameter("@ReInputUse", ReInputUse));

                            command.ExecuteNonQuery();

                            transaction.Commit();
                        }
                        catch
                        {
                            transaction.Rollback();
                            throw;
                        }
                    }

                }
                catch (Exception e)
                {
                    Console.WriteLine(e.Message);
                    throw;
                }
                finally
                {
                    connection.Close();
                }
            }
        }
        /// <summary>
        /// Updates the user row whose USERID equals userID. The id itself never changes, and no
        /// other user row is touched. When no row has that id, nothing happens and no error is
        /// raised, because the affected-row count is ignored.
        /// </summary>
        public static void updateUser(string dbconLocal, string userID, string Username, string Password, string Permission, Boolean Status, string editSystemDate, string editSystemTime)
        {
            SqlConnection connection = new SqlConnection();
            SqlCommand command = new SqlCommand();
            DataTable modt = new DataTable("MoniData");
            using (connection = new SqlConnection(dbconLocal))
            {
                try
                {
                    connection.Open();

                    using (SqlTransaction transaction = connection.BeginTransaction())
                    using (command = new SqlCommand() { Connection = connection, Transaction = transaction })
                    {
                        try
                        {
                            command.CommandText = @"UPDATE TM_USER set NAME=@Username, PASSWORD=@Password, PERMISSION=@Permission, ENABLE=@Status 
                                                        , EDITDATE=@editSystemDate, EDITTIME=@editSystemTime 
                                                        WHERE USERID=@userID ;";
                            command.Parameters.Add(new SqlParameter("@userID", userID));
                            command.Parameters.Add(new SqlParameter("@Username", Username));
                            command.Parameters.Add(new SqlParameter("@Password", Password));
                            command.Parameters.Add(new SqlParameter("@Permission", Permission));
                            // The bool becomes the one-letter flag used across the ENABLE columns:
                            // true gives "Y" and false gives "N". insertUser applies the same
                            // mapping, so users written by either method read back alike.
                            command.Parameters.Add(new SqlParameter("@Status", Status ? "Y" : "N"));
                            command.Parameters.Add(new SqlParameter("@editSystemDate", editSystemDate));
                            command.Parameters.Add(new SqlParameter("@editSystemTime", editSystemTime));

                            command.ExecuteNonQuery();

                            transaction.Commit();
                        }
                        catch
                        {
                            transaction.Rollback();
                            throw;
                        }
                    }

                }
                catch (Exception e)
                {
                    Console.WriteLine(e.Message);
                    throw;
                }
                finally
                {
                    connection.Close();
                }
            }
        }
        /// <summary>
        /// Renames the customer whose CUSTOMERID matches and stamps EDITBY, EDITDATE and EDITTIME.
        /// ENABLE and the create columns keep the values insertCustomer wrote.
        /// </summary>
        public static void updateCustomer(string dbconLocal, string customerID, string CustomerName, string userName,
                                                      string editSystemDate, string editSystemTime)
        {
            SqlConnection connection = new SqlConnection();
            SqlCommand command = new SqlCommand();
            DataTable modt = new DataTable("MoniData");
            using (connection = new SqlConnection(dbconLocal))
            {
                try
                {
                    connection.Open();

                    using (SqlTransaction transaction = connection.BeginTransaction())
                    using (command = new SqlCommand() { Connection = connection, Transaction = transaction })
                    {
                        try
                        {
                            command.CommandText = @"UPDATE TM_CUSTOMER set CUSTOMER=@CustomerName, EDITBY=@userName 
                                                        , EDITDATE=@editSystemDate, EDITTIME=@editSystemTime 
                                                        WHERE CUSTOMERID=@customerID ;";
                            command.Parameters.Add(new SqlParameter("@customerID", customerID));
                            command.Parameters.Add(new SqlParameter("@CustomerName", CustomerName));
                            command.Parameters.Add(new SqlParameter("@userName", userName));
                            command.Parameters.Add(new SqlParameter("@editSystemDate", editSystemDate));
                            command.Parameters.Add(new SqlParameter("@editSystemTime", editSystemTime));

                            command.ExecuteNonQuery();

                            transaction.Commit();
                        }
                        catch
                        {
                            transaction.Rollback();
                            throw;
                        }
                    }

                }
                catch (Exception e)
                {
                    Console.WriteLine(e.Message);
                    throw;
                }
                finally
                {
                    connection.Close();
                }
            }
        }
        /// <summary>
        /// Sets REMARK3 on kanban header rows, with status deciding which rows match. "Printed"
        /// matches rows by SERIAL; "Finish" matches every row that shares FRMQRKANBAN = kanban. In
        /// both branches, rows already marked 'Cancel' keep that status. Each branch reads only its
        /// own key argument, so SERIAL plays no part in a Finish call and kanban plays no part in a
        /// Printed call.
        /// </summary>
        public static void updateFinishKanban(string dbconLocal, string status, string SERIAL, string userName,
                                                      string editSystemDate, string editSystemTime, string kanban)
        {
            SqlConnection connection = new SqlConnection();
            SqlCommand command = new SqlCommand();
            DataTable modt = new DataTable("MoniData");
            using (connection = new SqlConnection(dbconLocal))
            {
                try
                {
                    connection.Open();

                    using (SqlTransaction transaction = connection.BeginTransaction())
                    using (command = new SqlCommand() { Connection = connection, Transaction = transaction })
                    {
                        try
                        {
                            // The comparison is ordinal and case-sensitive. A status of "printed"
                            // or "FINISH" matches neither branch.
                            if (status == "Printed")
                            {
                                command.CommandText = @"UPDATE  TT_KANBAN_H set REMARK3=@status, EDITBY=@userName 
                                                        , EDITDATE=@editSystemDate, EDITTIME=@editSystemTime 
                                                        WHERE SERIAL=@SERIAL and REMARK3 <> 'Cancel';";
                                command.Parameters.Add(new SqlParameter("@status", status));
                                command.Parameters.Add(new SqlParameter("@SERIAL", SERIAL));
                                command.Parameters.Add(new SqlParameter("@userName", userName));
                                command.Parameters.Add(new SqlParameter("@editSystemDate", editSystemDate));
                                command.Parameters.Add(new SqlParameter("@editSystemTime", editSystemTime));
                            }
                            else if (status == "Finish")
                            {
                                // Example: three header rows share one FRMQRKANBAN, and one of
                                // them is 'Cancel'. A Finish call changes the other two and leaves
                                // the cancelled row alone.
                                command.CommandText = @"UPDATE  TT_KANBAN_H set REMARK3=@status, EDITBY=@userName 
                                                        , EDITDATE=@editSystemDate, EDITTIME=@editSystemTime 
                                                        WHERE FRMQRKANBAN=@kanban and REMARK3 <> 'Cancel';";
                                command.Parameters.Add(new SqlParameter("@status", status));
                                command.Parameters.Add(new SqlParameter("@kanban", kanban));
                                command.Parameters.Add(new SqlParameter("@userName", userName));
                                command.Parameters.Add(new SqlParameter("@editSystemDate", editSystemDate));
                                command.Parameters.Add(new SqlParameter("@editSystemTime", editSystemTime));
                            }
                            command.ExecuteNonQuery();

                            transaction.Commit();
                        }
                        catch
                        {
                            transaction.Rollback();
                            throw;
                        }
                    }

                }
                catch (Exception e)
                {
                    Console.WriteLine(e.Message);
                    throw;
                }
                finally
                {
                    connection.Close();
                }
            }
        }
        /// <summary>
        /// Sets REMARK3 to the given status on the single header row with this KBHROWID, whatever
        /// status that row had before. It has no 'Cancel' guard, unlike updateFinishKanban.
        /// </summary>
        public static void updateCancelKanban(string dbconLocal, string status, int rowID, string userName,
                                                      string editSystemDate, string editSystemTime)
        {
            SqlConnection connection = new SqlConnection();
            SqlCommand command = new SqlCommand();
            DataTable modt = new DataTable("MoniData");
            using (connection = new SqlConnection(dbconLocal))
            {
                try
                {
                    connection.Open();

                    using (SqlTransaction transaction = connection.BeginTransaction())
                    using (command = new SqlCommand() { Connection = connection, Transaction = transaction })
                    {
                        try
                        {
                            command.CommandText = @"UPDATE  TT_KANBAN_H set REMARK3=@status, EDITBY=@userName 
                                                        , EDITDATE=@editSystemDate, EDITTIME=@editSystemTime 
                                                        WHERE KBHROWID=@rowID ;";
                            command.Parameters.Add(new SqlParameter("@status", status));
                            command.Parameters.Add(new SqlParameter("@rowID", rowID));
                            command.Parameters.Add(new SqlParameter("@userName", userName));
                            command.Parameters.Add(new SqlParameter("@editSystemDate", editSystemDate));
                            command.Parameters.Add(new SqlParameter("@editSystemTime", editSystemTime));
                            command.ExecuteNonQuery();

                            transaction.Commit();
                        }
                        catch
                        {
                            transaction.Rollback();
                            throw;
                        }
                    }

                }
                catch (Exception e)
                {
                    Console.WriteLine(e.Message);
                    throw;
                }
                finally
                {
                    connection.Close();
                }
            }
        }
        /// <summary>
        /// Sets REMARK3 on every header row whose full SERIAL equals strMaxSerial, whatever their
        /// current status. It matches by serial, where updateCancelKanban matches by row id.
        /// </summary>
        public static void updateCancelKanbanPacking(string dbconLocal, string status, string strMaxSerial, string userName,
                                                      string editSystemDate, string editSystemTime)
        {
            SqlConnection connection = new SqlConnection();
            SqlCommand command = new SqlCommand();
            DataTable modt = new DataTable("MoniData");
            using (connection = new SqlConnection(dbconLocal))
            {
                try
                {
                    connection.Open();

                    using (SqlTransaction transaction = connection.BeginTransaction())
                    using (command = new SqlCommand() { Connection = connection, Transaction = transaction })
                    {
                        try
                        {
                            command.CommandText = @"UPDATE  TT_KANBAN_H set REMARK3=@status, EDITBY=@userName 
                                                        , EDITDATE=@editSystemDate, EDITTIME=@editSystemTime 
                                                        WHERE SERIAL=@strMaxSerial ;";
                            command.Parameters.Add(new SqlParameter("@status", status));
                            command.Parameters.Add(new SqlParameter("@strMaxSerial", strMaxSerial));
                            command.Parameters.Add(new SqlParameter("@userName", userName));
                            command.Parameters.Add(new SqlParameter("@editSystemDate", editSystemDate));
                            command.Parameters.Add(new SqlParameter("@editSystemTime", editSystemTime));
                            command.ExecuteNonQuery();

                            transaction.Commit();
                        }
                        catch
                        {
                            transaction.Rollback();
                            throw;
                        }
                    }

                }
                catch (Exception e)
                {
                    Console.WriteLine(e.Message);
                    throw;
                }
                finally
                {
                    connection.Close();
                }
            }
        }
        /// <summary>
        /// Moves the header rows of one kanban from one status to another. Only rows whose REMARK3
        /// is exactly statusFirst and whose FRMQRKANBAN equals kanban change. For example, a call
        /// with statusFirst "Printed" and status "HoldPrinted" changes only the rows still at
        /// "Printed"; rows at any other status stay as they are.
        /// </summary>
        public static void updatePackingHoldKanban(string dbconLocal, string status, string userName, string editSystemDate, string editSystemTime, string statusFirst, string kanban)
        {
            SqlConnection connection = new SqlConnection();
            SqlCommand command = new SqlCommand();
            DataTable modt = new DataTable("MoniData");
            using (connection = new SqlConnection(dbconLocal))
            {
                try
                {
                    connection.Open();

                    using (SqlTransaction transaction = connection.BeginTransaction())
                    using (command = new SqlCommand() { Connection = connection, Transaction = transaction })
                    {
                        try
                        {
                            command.CommandText = @"UPDATE  TT_KANBAN_H set REMARK3=@status, EDITBY=@userName 
                                                        , EDITDATE=@editSystemDate, EDITTIME=@editSystemTime 
                                                        WHERE REMARK3=@statusFirst and FRMQRKANBAN = @kanban ;";
                            command.Parameters.Add(new SqlParameter("@status", status));
                            command.Parameters.Add(new SqlParameter("@userName", userName));
                            command.Parameters.Add(new SqlParameter("@editSystemDate", editSystemDate));
                            command.Parameters.Add(new SqlParameter("@editSystemTime", editSystemTime));
                            command.Parameters.Add(new SqlParameter("@statusFirst", statusFirst));
                            // A null kanban is sent as an empty string so the parameter is always
                            // supplied. The statement then matches only rows whose FRMQRKANBAN is
                            // itself empty.
                            command.Parameters.Add(new SqlParameter("@kanban", kanban ?? string.Empty));
                            command.ExecuteNonQuery();

                            transaction.Commit();
                        }
                        catch
                        {
                            transaction.Rollback();
                            throw;
                        }
                    }

                }
                catch (Exception e)
                {
                    Console.WriteLine(e.Message);
                    throw;
                }
                finally
                {
                    connection.Close();
                }
            }
        }
        /// <summary>
        /// Sets REMARK3 on the TT_KANBAN_L line rows that belong to header row rowID, skipping
        /// lines marked 'NG' so that mark is kept. Rows whose REMARK3 is NULL are skipped as well,
        /// because comparing NULL with &lt;&gt; is never true in SQL. Example: a header with five
        /// lines, one of them 'NG', gets four lines updated.
        /// </summary>
        public static void updateCancelQRScan(string dbconLocal, string status, int rowID, string userName,
                                                      string editSystemDate, string editSystemTime)
        {
            SqlConnection connection = new SqlConnection();
            SqlCommand command = new SqlCommand();
            DataTable modt = new DataTable("MoniData");
            using (connection = new SqlConnection(dbconLocal))
            {
                try
                {
                    connection.Open();

                    using (SqlTransaction transaction = connection.BeginTransaction())
                    using (command = new SqlCommand() { Connection = connection, Transaction = transaction })
                    {
                        try
                        {
                            command.CommandText = @"UPDATE  TT_KANBAN_L set REMARK3=@status, EDITBY=@userName 
                                                        , EDITDATE=@editSystemDate, EDITTIME=@editSystemTime 
                                                        WHERE KBHROWID=@rowID and REMARK3 <> 'NG';";
                            command.Parameters.Add(new SqlParameter("@status", status));
                            command.Parameters.Add(new SqlParameter("@rowID", rowID));
                            command.Parameters.Add(new SqlParameter("@userName", userName));
                            command.Parameters.Add(new SqlParameter("@editSystemDate", editSystemDate));
                            command.Parameters.Add(new SqlParameter("@editSystemTime", editSystemTime));
                            command.ExecuteNonQuery();

                            transaction.Commit();
                        }
                        catch
                        {
                            transaction.Rollback();
                            throw;
                        }
                    }

                }
                catch (Exception e)
                {
                    Console.WriteLine(e.Message);
                    throw;
                }
                finally
                {
                    connection.Close();
                }
            }
        }
        /// <summary>
        /// Works like updateCancelQRScan, but picks line rows by their QRSERIAL instead of by
        /// header id. Lines marked 'NG', and lines with a NULL REMARK3, keep their value.
        /// </summary>
        public static void updateCancelQRScanSerial(string dbconLocal, string status, string QRScanSerial, string userName,
                                                      string editSystemDate, string editSystemTime)
        {
            SqlConnection connection = new SqlConnection();
            SqlCommand command = new SqlCommand();
            DataTable modt = new DataTable("MoniData");
            using (connection = new SqlConnection(dbconLocal))
            {
                try
                {
                    connection.Open();

                    using (SqlTransaction transaction = connection.BeginTransaction())
                    using (command = new SqlCommand() { Connection = connection, Transaction = transaction })
                    {
                        try
                        {
                            command.CommandText = @"UPDATE  TT_KANBAN_L set REMARK3=@status, EDITBY=@userName 
                                                        , EDITDATE=@editSystemDate, EDITTIME=@editSystemTime 
                                                        WHERE QRSERIAL=@QRScanSerial and REMARK3 <> 'NG';";
                            command.Parameters.Add(new SqlParameter("@status", status));
                            command.Parameters.Add(new SqlParameter("@QRScanSerial", QRScanSerial));
                            command.Parameters.Add(new SqlParameter("@userName", userName));
                            command.Parameters.Add(new SqlParameter("@editSystemDate", editSystemDate));
                            command.Parameters.Add(new SqlParameter("@editSystemTime", editSystemTime));
                            command.ExecuteNonQuery();

                            transaction.Commit();
                        }
                        catch { transaction.Rollback(); throw; }
                    }

                }
                catch (Exception e)
                {
                    Console.WriteLine(e.Message);
                    throw;
                }
                finally
                {
                    connection.Close();
                }
            }
        }
        /// <summary>
        /// Sets REMARK3 on the line rows with this QRSERIAL. It has no status guard, so an 'NG'
        /// line is overwritten too, unlike in the two cancel methods above.
        /// </summary>
        public static void updateHoldQRScan(string dbconLocal, string status, string serialSelect, string userName,
                                                      string editSystemDate, string editSystemTime)
        {
            SqlConnection connection = new SqlConnection();
            SqlCommand command = new SqlCommand();
            DataTable modt = new DataTable("MoniData");
            using (connection = new SqlConnection(dbconLocal))
            {
                try
                {
                    connection.Open();

                    using (SqlTransaction transaction = connection.BeginTransaction())
                    using (command = new SqlCommand() { Connection = connection, Transaction = transaction })
                    {
                        try
                        {
                            command.CommandText = @"UPDATE  TT_KANBAN_L set REMARK3=@status, EDITBY=@userName 
                                                        , EDITDATE=@editSystemDate, EDITTIME=@editSystemTime 
                                                        WHERE QRSERIAL=@serialSelect ;";
                            command.Parameters.Add(new SqlParameter("@status", status));
                            command.Parameters.Add(new SqlParameter("@serialSelect", serialSelect));
                            command.Parameters.Add(new SqlParameter("@userName", userName));
                            command.Parameters.Add(new SqlParameter("@editSystemDate", editSystemDate));
                            command.Parameters.Add(new SqlParameter("@editSystemTime", editSystemTime));
                            command.ExecuteNonQuery();

                            transaction.Commit();
                        }
                        catch
                        {
                            transaction.Rollback();
                            throw;
                        }
                    }

                }
                catch (Exception e)
                {
                    Console.WriteLine(e.Message);
                    throw;
                }
                finally
                {
                    connection.Close();
                }
            }
        }
        /// <summary>
        /// Moves the lines of one header row from status statusFirst to status, leaving lines at
        /// any other status untouched. id is an int, so it is written into the SQL text as plain
        /// digits, while the other values go in as parameters.
        /// </summary>
        public static void updatePackingHoldQRScan(string dbconLocal, string status, string userName, string editSystemDate, string editSystemTime, 
                                                        string statusFirst, int id)
        {
            SqlConnection connection = new SqlConnection();
            SqlCommand command = new SqlCommand();
            DataTable modt = new DataTable("MoniData");
            using (connection = new SqlConnection(dbconLocal))
            {
                try
                {
                    connection.Open();

                    using (SqlTransaction transaction = connection.BeginTransaction())
                    using (command = new SqlCommand() { Connection = connection, Transaction = transaction })
                    {
                        try
                        {
                            command.CommandText = @"UPDATE  TT_KANBAN_L set REMARK3=@status, EDITBY=@userName 
                                                        , EDITDATE=@editSystemDate, EDITTIME=@editSystemTime 
                                                        WHERE REMARK3=@statusFirst and KBHROWID = " + id + " ;";
                            command.Parameters.Add(new SqlParameter("@status", status));
                            command.Parameters.Add(new SqlParameter("@userName", userName));
                            command.Parameters.Add(new SqlParameter("@editSystemDate", editSystemDate));
                            command.Parameters.Add(new SqlParameter("@editSystemTime", editSystemTime));
                            command.Parameters.Add(new SqlParameter("@statusFirst", statusFirst));
                            command.ExecuteNonQuery();

                            transaction.Commit();
                        }
                        catch
                        {
                            transaction.Rollback();
                            throw;
                        }
                    }

                }
                catch (Exception e)
                {
                    Console.WriteLine(e.Message);
                    throw;
                }
                finally
                {
                    connection.Close();
                }
            }
        }
        /// <summary>
        /// Deletes a part's master row and its file rows in one transaction, using the same ROWID
        /// and part-number pair for both tables. A failure in the second delete rolls back the
        /// first. When nothing matches, no row is removed and no error is raised.
        /// </summary>
        public static void deletePart(string dbconLocal, int ROWID, string PartNO)
        {
            SqlConnection connection = new SqlConnection();
            SqlCommand command = new SqlCommand();
            DataTable modt = new DataTable("MoniData");
            using (connection = new SqlConnection(dbconLocal))
            {
                try
                {
                    connection.Open();

                    using (SqlTransaction transaction = connection.BeginTransaction())
                    {
                        try
                        {
                            using (command = new SqlCommand() { Connection = connection, Transaction = transaction })
                            {
                                command.CommandText = "delete from TM_PARTS WHERE ROWID=@ROWID and PART_NUM=@PartNO;";
                                command.Parameters.Add(new SqlParameter("@ROWID", ROWID));
                                command.Parameters.Add(new SqlParameter("@PartNO", PartNO));
                                command.ExecuteNonQuery();
                            }

                            using (command = new SqlCommand() { Connection = connection, Transaction = transaction })
                            {
                                command.CommandText = "delete from TM_PARTS_FILES WHERE MPROWID=@ROWID and PART_NUM=@PartNO;";
                                command.Parameters.Add(new SqlParameter("@ROWID", ROWID));
                                command.Parameters.Add(new SqlParameter("@PartNO", PartNO));
                                command.ExecuteNonQuery();
                            }

                            transaction.Commit();
                        }
                        catch
                        {
                            transaction.Rollback();
                            throw;
                        }
                    }

                }
                catch (Exception e)
                {
                    Console.WriteLine(e.Message);
                    throw;
                }
                finally
                {
                    connection.Close();
                }
            }
        }
        /// <summary>
        /// Removes holiday rows whose holiday_on equals dateHoliday. The DateTime is sent with its
        /// time of day, so only a value whose time part matches the stored one finds the row.
        /// </summary>
        public static void deleteHoliday(string dbconLocal, DateTime dateHoliday)
        {
            SqlConnection connection = new SqlConnection();
            SqlCommand command = new SqlCommand();
            DataTable modt = new DataTable("MoniData");
            string memo = string.Empty;
            using (connection = new SqlConnection(dbconLocal))
            {
                try
                {
                    connection.Open();

                    using (SqlTransaction transaction = connection.BeginTransaction())
                    {
                        try
                        {
                            using (command = new SqlCommand() { Connection = connection, Transaction = transaction })
                            {
                                command.CommandText = "delete from date_holiday WHERE holiday_on=@holiday_on ;";
                                command.Parameters.Add(new SqlParameter("@holiday_on", dateHoliday));
                                command.ExecuteNonQuery();
                            }

                            transaction.Commit();
                        }
                        catch
                        {
                            transaction.Rollback();
                            throw;
                        }
                    }

                }
                catch (Exception e)
                {
                    Console.WriteLine(e.Message);
                    throw;
                }
                finally
                {
                    connection.Close();
                }
            }
        }
        /// <summary>
        /// Deletes the TM_USER row with this USERID. Nothing else refers to the user here, so any
        /// other table that records the id keeps it.
        /// </summary>
        public static void deleteUser(string dbconLocal, string userID)
        {
            SqlConnection connection = new SqlConnection();
            SqlCommand command = new SqlCommand();
            DataTable modt = new DataTable("MoniData");
            using (connection = new SqlConnection(dbconLocal))
            {
                try
                {
                    connection.Open();

                    using (SqlTransaction transaction = connection.BeginTransaction())
                    {
                        try
                        {
                            using (command = new SqlCommand() { Connection = connection, Transaction = transaction })
                            {
                                command.CommandText = "delete from TM_USER WHERE USERID=@userID ;";
                                command.Parameters.Add(new SqlParameter("@userID", userID));
                                command.ExecuteNonQuery();
                            }

                            transaction.Commit();
                        }
                        catch
                        {
                            transaction.Rollback();
                            throw;
                        }
                    }

                }
                catch (Exception e)
                {
                    Console.WriteLine(e.Message);
                    throw;
                }
                finally
                {
                    connection.Close();
                }
            }
        }
        /// <summary>
        /// Deletes the TM_CUSTOMER row with this CUSTOMERID. Parts that carry the same CUSTOMERID
        /// in TM_PARTS are not changed.
        /// </summary>
        public static void deleteCustomer(string dbconLocal, string customerID)
        {
            SqlConnection connection = new SqlConnection();
            SqlCommand command = new SqlCommand();
            DataTable modt = new DataTable("MoniData");
            using (connection = new SqlConnection(dbconLocal))
            {
                try
                {
                    connection.Open();

                    using (SqlTransaction transaction = connection.BeginTransaction())
                    {
                        try
                        {
                            using (command = new SqlCommand() { Connection = connection, Transaction = transaction })
                            {
                                command.CommandText = "delete from TM_CUSTOMER WHERE CUSTOMERID=@customerID ;";
                                command.Parameters.Add(new SqlParameter("@customerID", customerID));
                                command.ExecuteNonQuery();
                            }

                            transaction.Commit();
                        }
                        catch
                        {
                            transaction.Rollback();
                            throw;
                        }
                    }

                }
                catch (Exception e)
                {
                    Console.WriteLine(e.Message);
                    throw;
                }
                finally
                {
                    connection.Close();
                }
            }
        }
        /// <summary>
        /// Adds one part row to TM_PARTS using the same generic-column mapping as updatePart. The
        /// create and edit stamps come from separate arguments, so the caller decides whether they
        /// are equal. ROWID is not among the columns written.
        /// </summary>
        public static void insertPart(string dbconLocal, string PartID, string Model, string ModelCode, string PartName, string CustomerPartName, string PartNO, 
                                        string CustomerPartNO, string addUserName, string addSystemDate, string addSystemTime, string editUserName, string editSystemDate, string editSystemTime, 
                                        int QTY, int CircleTime, int DryLifeTime,  int WetLifeTime, int QRLength, string CUSTOMERID, 
                                        string Location, int ModelStart, int ModelLength, int DateStart, int DateLength, string Packaging, string SIDE, string Type, string Wet, string Detail)
        {
            SqlConnection connection = new SqlConnection();
            SqlCommand command = new SqlCommand();
            DataTable modt = new DataTable("MoniData");
            using (connection = new SqlConnection(dbconLocal))
            {
                try
                {
                    connection.Open();

                    using (SqlTransaction transaction = connection.BeginTransaction())
                    using (command = new SqlCommand() { Connection = connection, Transaction = transaction })
                    {
                        try
                        {
                            command.CommandText = @"INSERT INTO TM_PARTS (PARTID, MODEL, MODEL_CODE, PART_NAME, CUST_PART_NAME, PART_NUM, CUST_PART_NUM, QPACK,
                                                        CTIME, DRYTIME, WETTIME, QRLEN, CUSTOMERID, ENABLE, CREATEBY, CREATEDATE, CREATETIME, EDITBY, EDITDATE, EDITTIME
                                                        , REMARK1,REMARK2,REMARK3, REMARK4, NUMBER1, NUMBER2, SIDE, TYPE, WET_TYPE, REMARK5) 
                                                        VALUES (@PartID,@Model,@ModelCode,@PartName,@CustomerPartName,@PartNO,@CustomerPartNO,@QTY,@CircleTime
                                                        ,@DryLifeTime,@WetLifeTime,@QRLength,@CUSTOMERID, @ENABLE, @addUserName, @addSystemDate, @addSystemTime
                                                        ,@editUserName,@editSystemDate,@editSystemTime
                                                        ,@Location,@Packaging,@ModelStart,@ModelLength,@DateStart,@DateLength, @SIDE, @Type, @Wet, @Detail)";
                            command.Parameters.Add(new SqlParameter("@PartNO", PartNO));
                            command.Parameters.Add(new SqlParameter("@PartID", PartID));
                            command.Parameters.Add(new SqlParameter("@Model", Model));
                            command.Parameters.Add(new SqlParameter("@ModelCode", ModelCode));
                            command.Parameters.Add(new SqlParameter("@PartName", PartName));
                            command.Parameters.Add(new SqlParameter("@CustomerPartName", CustomerPartName));
                            command.Parameters.Add(new SqlParameter("@CustomerPartNO", CustomerPartNO));
                            command.Parameters.Add(new SqlParameter("@QTY", QTY));
                            command.Parameters.Add(new SqlParameter("@CircleTime", CircleTime));
                            command.Parameters.Add(new SqlParameter("@DryLifeTime", DryLifeTime));
                            command.Parameters.Add(new SqlParameter("@WetLifeTime", WetLifeTime));
                            command.Parameters.Add(new SqlParameter("@QRLength", QRLength));
                            command.Parameters.Add(new SqlParameter("@CUSTOMERID", CUSTOMERID));
                            // New parts are always stored with ENABLE 'Y'. No method here changes
                            // that column for parts.
                            command.Parameters.Add(new SqlParameter("@ENABLE", "Y"));
                            command.Parameters.Add(new SqlParameter("@addUserName", addUserName));
                            command.Parameters.Add(new SqlParameter("@addSystemDate", addSystemDate));
                            command.Parameters.Add(new SqlParameter("@addSystemTime", addSystemTime));
                            command.Parameters.Add(new SqlParameter("@editUserName", editUserName));
                            command.Parameters.Add(new SqlParameter("@editSystemDate", editSystemDate));
                            command.Parameters.Add(new SqlParameter("@editSystemTime", editSystemTime));
                            command.Parameters.Add(new SqlParameter("@Location", Location));
                            command.Parameters.Add(new SqlParameter("@Packaging", Packaging));
                            command.Parameters.Add(new SqlParameter("@ModelStart", ModelStart));
                            command.Parameters.Add(new SqlParameter("@ModelLength", ModelLength));
                            command.Parameters.Add(new SqlParameter("@DateStart", DateStart));
                            command.Parameters.Add(new SqlParameter("@DateLength", DateLength));
                            command.Parameters.Add(new SqlParameter("@SIDE", SIDE));
                            command.Parameters.Add(new SqlParameter("@Type", Type));
                            command.Parameters.Add(new SqlParameter("@Wet", Wet));
                            command.Parameters.Add(new SqlParameter("@Detail", Detail));
                            command.ExecuteNonQuery();

                            transaction.Commit();
                        }
                        catch
                        {
                            transaction.Rollback();
                            throw;
                        }
                    }

                }
                catch (Exception e)
                {
                    Console.WriteLine(e.Message);
                    throw;
                }
                finally
                {
                    connection.Close();
                }
            }
        }
        /// <summary>
        /// Appends one row to TB_HISTORY_LOG. GetDataFromTBHistoryNGSelect later keeps only rows
        /// whose STATUS starts with "NG", so a log entry appears in that NG listing only when its
        /// STATUS begins with those two letters. DIFF is sent as a double, which SqlParameter maps
        /// to SqlDbType.Float.
        /// </summary>
        public static void insertHistoryLog(string dbconLocal, string MASTERTEXT, string PART_NUM, string PART_ID,
                                        string CUST_PART_NUM, string PART_NAME, int QPACK, int WEIGHT, string UNIT,
                                        string STARTDATE, string ENDDATE, double DIFF, string CREATEBY, string CREATEDATE, string CREATETIME, string STATUS, 
                                        string LOGMSG, string LOGSTAGE, string COMNAME, string REMARK, string PART_SERIAL)
        {
            SqlConnection connection = new SqlConnection();
            SqlCommand command = new SqlCommand();
            DataTable modt = new DataTable("MoniData");
            using (connection = new SqlConnection(dbconLocal))
            {
                try
                {
                    connection.Open();

                    using (SqlTransaction transaction = connection.BeginTransaction())
                    using (command = new SqlCommand() { Connection = connection, Transaction = transaction })
                    {
                        try
                        {
                            command.CommandText = @"INSERT INTO TB_HISTORY_LOG (MASTERTEXT, PART_NUM, PART_ID, 
                                                        CUST_PART_NUM, PART_NAME, QPACK, WEIGHT, UNIT, STARTDATE, 
                                                        ENDDATE, DIFF, CREATEBY, CREATEDATE, CREATETIME, STATUS, 
                                                        LOGMSG, LOGSTAGE, COMNAME, REMARK, PART_SERIAL) 
                                                        VALUES (@MASTERTEXT,@PART_NUM,@PART_ID,@CUST_PART_NUM,@PART_NAME
                                                        ,@QPACK,@WEIGHT,@UNIT,@STARTDATE
                                                        ,@ENDDATE,@DIFF,@CREATEBY,@CREATEDATE, @CREATETIME, @STATUS
                                                        , @LOGMSG, @LOGSTAGE,@COMNAME,@REMARK,@PART_SERIAL)";
                            command.Parameters.Add(new SqlParameter("@MASTERTEXT", MASTERTEXT));
                            command.Parameters.Add(new SqlParameter("@PART_NUM", PART_NUM));
                            command.Parameters.Add(new SqlParameter("@PART_ID", PART_ID));
                            command.Parameters.Add(new SqlParameter("@CUST_PART_NUM", CUST_PART_NUM));
                            command.Parameters.Add(new SqlParameter("@PART_NAME", PART_NAME));
                            command.Parameters.Add(new SqlParameter("@QPACK", QPACK));
                            command.Parameters.Add(new SqlParameter("@WEIGHT", WEIGHT));
                            command.Parameters.Add(new SqlParameter("@UNIT", UNIT));
                            command.Parameters.Add(new SqlParameter("@STARTDATE", STARTDATE));
                            command.Parameters.Add(new SqlParameter("@ENDDATE", ENDDATE));
                            command.Parameters.Add(new SqlParameter("@DIFF", DIFF));
                            command.Parameters.Add(new SqlParameter("@CREATEBY", CREATEBY));
                            command.Parameters.Add(new SqlParameter("@CREATEDATE", CREATEDATE));
                            command.Parameters.Add(new SqlParameter("@CREATETIME", CREATETIME));
                            command.Parameters.Add(new SqlParameter("@STATUS", STATUS));
                            command.Parameters.Add(new SqlParameter("@LOGMSG", LOGMSG));
                            command.Parameters.Add(new SqlParameter("@LOGSTAGE", LOGSTAGE));
                            command.Parameters.Add(new SqlParameter("@COMNAME", COMNAME));
                            command.Parameters.Add(new SqlParameter("@REMARK", REMARK));
                            command.Parameters.Add(new SqlParameter("@PART_SERIAL", PART_SERIAL));

                            command.ExecuteNonQuery();

                            transaction.Commit();
                        }
                        catch
                        {
                            transaction.Rollback();
                            throw;
                        }
                    }

                }
                catch (Exception e)
                {
                    Console.WriteLine(e.Message);
                    throw;
                }
                finally
                {
                    connection.Close();
                }
            }
        }
        /// <summary>
        /// Writes one kanban header row with every column taken from an argument, except KBHROWID,
        /// which is not written. FRMQRKANBAN groups header rows under one kanban. REMARK3 holds the
        /// status word, such as 'Printed', 'Packing', 'Finish', 'Cancel' or the Hold forms, that
        /// the update methods and the TT_KANBAN_H selects below compare against.
        /// </summary>
        public static void insertTT_KANBAN_H(string dbconLocal, string PART_NUM, string PART_NAME, string MODEL, string MODEL_CODE, string PART_ID,
                                        string CUST_ID, string CUST_PART_NUM, string CUST_PART_ID, string CUST_PART_NAME, string DESCRIPTION, string FRMLOCCODE,
                                        string CURLOCCODE, string NXTLOCCODE, string SHELF_NUM, int QPACK, string UNIT, string SERIAL, string QRKANBAN,
                                        string FRMSERIAL, string FRMQRKANBAN, string KANBANTYPE, string PRINTBY, string PRINTDATE, string PRINTTIME, string ENABLE, 
                                        string CREATEBY, string CREATEDATE, string CREATETIME, string EDITBY, string EDITDATE, string EDITTIME,
                                        string REMARK1, string REMARK2, string REMARK3, string REMARK4, string REMARK5, int NUMBER1, int NUMBER2)
        {
            SqlConnection connection = new SqlConnection();
            SqlCommand command = new SqlCommand();
            DataTable modt = new DataTable("MoniData");
            using (connection = new SqlConnection(dbconLocal))
            {
                try
                {
                    connection.Open();

                    using (SqlTransaction transaction = connection.BeginTransaction())
                    using (command = new SqlCommand() { Connection = connection, Transaction = transaction })
                    {
                        try
                        {
                            command.CommandText = @"INSERT INTO TT_KANBAN_H ([PART_NUM]
                                                      ,[PART_NAME]
                                                      ,[MODEL]
                                                      ,[MODEL_CODE]
                                                      ,[PART_ID]
                                                      ,[CUST_ID]
                                                      ,[CUST_PART_NUM]
                                                      ,[CUST_PART_ID]
                                                      ,[CUST_PART_NAME]
                                                      ,[DESCRIPTION]
                                                      ,[FRMLOCCODE]
                                                      ,[CURLOCCODE]
                                                      ,[NXTLOCCODE]
                                                      ,[SHELF_NUM]
                                                      ,[QPACK]
                                                      ,[UNIT]
                                                      ,[SERIAL]
                                                      ,[QRKANBAN]
                                                      ,[FRMSERIAL]
                                                      ,[FRMQRKANBAN]
                                                      ,[KANBANTYPE]
                                                      ,[PRINTBY]
                                                      ,[PRINTDATE]
                                                      ,[PRINTTIME]
                                                      ,[ENABLE]
                                                      ,[CREATEBY]
                                                      ,[CREATEDATE]
                                                      ,[CREATETIME]
                                                      ,[EDITBY]
                                                      ,[EDITDATE]
                                                      ,[EDITTIME]
                                                      ,[REMARK1]
                                                      ,[REMARK2]
                                                      ,[REMARK3]
                                                      ,[REMARK4]
                                                      ,[REMARK5]
                                                      ,[NUMBER1]
                                                      ,[NUMBER2]) 
                                                        VALUES (@PART_NUM,@PART_NAME,@MODEL,@MODEL_CODE,@PART_ID
                                                        ,@CUST_ID,@CUST_PART_NUM,@CUST_PART_ID,@CUST_PART_NAME
                                                        ,@DESCRIPTION,@FRMLOCCODE,@CURLOCCODE,@NXTLOCCODE
                                                        ,@SHELF_NUM,@QPACK,@UNIT,@SERIAL,@QRKANBAN
                                                        ,@FRMSERIAL,@FRMQRKANBAN,@KANBANTYPE
                                                        ,@PRINTBY,@PRINTDATE,@PRINTTIME,@ENABLE
                                                        ,@CREATEBY,@CREATEDATE, @CREATETIME
                                                        ,@EDITBY,@EDITDATE,@EDITTIME
                                                        ,@REMARK1,@REMARK2,@REMARK3,@REMARK4,@REMARK5
                                                        ,@NUMBER1,@NUMBER2)";
                            command.Parameters.Add(new SqlParameter("@PART_NUM", PART_NUM));
                            command.Parameters.Add(new SqlParameter("@PART_NAME", PART_NAME));
                            command.Parameters.Add(new SqlParameter("@MODEL", MODEL));
                            command.Parameters.Add(new SqlParameter("@MODEL_CODE", MODEL_CODE));
                            command.Parameters.Add(new SqlParameter("@PART_ID", PART_ID));
                            command.Parameters.Add(new SqlParameter("@CUST_ID", CUST_ID));
                            command.Parameters.Add(new SqlParameter("@CUST_PART_NUM", CUST_PART_NUM));
                            command.Parameters.Add(new SqlParameter("@CUST_PART_ID", CUST_PART_ID));
                            command.Parameters.Add(new SqlParameter("@CUST_PART_NAME", CUST_PART_NAME));
                            command.Parameters.Add(new SqlParameter("@DESCRIPTION", DESCRIPTION));
                            command.Parameters.Add(new SqlParameter("@FRMLOCCODE", FRMLOCCODE));
                            command.Parameters.Add(new SqlParameter("@CURLOCCODE", CURLOCCODE));
                            command.Parameters.Add(new SqlParameter("@NXTLOCCODE", NXTLOCCODE));
                            command.Parameters.Add(new SqlParameter("@SHELF_NUM", SHELF_NUM));
                            command.Parameters.Add(new SqlParameter("@QPACK", QPACK));
                            command.Parameters.Add(new SqlParameter("@UNIT", UNIT));
                            command.Parameters.Add(new SqlParameter("@SERIAL", SERIAL));
                            command.Parameters.Add(new SqlParameter("@QRKANBAN", QRKANBAN));
                            command.Parameters.Add(new SqlParameter("@FRMSERIAL", FRMSERIAL));
                            command.Parameters.Add(new SqlParameter("@FRMQRKANBAN", FRMQRKANBAN));
                            command.Parameters.Add(new SqlParameter("@KANBANTYPE", KANBANTYPE));
                            command.Parameters.Add(new SqlParameter("@PRINTBY", PRINTBY));
                            command.Parameters.Add(new SqlParameter("@PRINTDATE", PRINTDATE));
                            command.Parameters.Add(new SqlParameter("@PRINTTIME", PRINTTIME));
                            command.Parameters.Add(new SqlParameter("@ENABLE", ENABLE));
                            command.Parameters.Add(new SqlParameter("@CREATEBY", CREATEBY));
                            command.Parameters.Add(new SqlParameter("@CREATEDATE", CREATEDATE));
                            command.Parameters.Add(new SqlParameter("@CREATETIME", CREATETIME));
                            command.Parameters.Add(new SqlParameter("@EDITBY", EDITBY));
                            command.Parameters.Add(new SqlParameter("@EDITDATE", EDITDATE));
                            command.Parameters.Add(new SqlParameter("@EDITTIME", EDITTIME));
                            command.Parameters.Add(new SqlParameter("@REMARK1", REMARK1));
                            command.Parameters.Add(new SqlParameter("@REMARK2", REMARK2));
                            command.Parameters.Add(new SqlParameter("@REMARK3", REMARK3));
                            command.Parameters.Add(new SqlParameter("@REMARK4", REMARK4));
                            command.Parameters.Add(new SqlParameter("@REMARK5", REMARK5));
                            command.Parameters.Add(new SqlParameter("@NUMBER1", NUMBER1));
                            command.Parameters.Add(new SqlParameter("@NUMBER2", NUMBER2));

                            command.ExecuteNonQuery();

                            transaction.Commit();
                        }
                        catch
                        {
                            transaction.Rollback();
                            throw;
                        }
                    }

                }
                catch (Exception e)
                {
                    Console.WriteLine(e.Message);
                    throw;
                }
                finally
                {
                    connection.Close();
                }
            }
        }
        /// <summary>
        /// Writes one line row in TT_KANBAN_L. It is linked to its header through KBHROWID and
        /// identified by QRSERIAL, which the QR-scan update and select methods search on. DRYTIME
        /// is a long; the history queries return it under the heading "MFG DATE" and filter it
        /// against ProductStart and ProductTo.
        /// </summary>
        public static void insertTT_KANBAN_L(string dbconLocal, int KBHROWID, string PART_NUM, string PART_NAME, string MODEL, string MODEL_CODE, string PART_ID,
                                        string DESCRIPTION, string SERIAL, string QRSERIAL, long DRYTIME, string EXPIREDATE, 
                                        string ENABLE, string CREATEBY, string CREATEDATE, string CREATETIME, string EDITBY, string EDITDATE, string EDITTIME,
                                        string REMARK1, string REMARK2, string REMARK3, string REMARK4, string REMARK5, int NUMBER1, int NUMBER2)
        {
            SqlConnection connection = new SqlConnection();
            SqlCommand command = new SqlCommand();
            DataTable modt = new DataTable("MoniData");
            using (connection = new SqlConnection(dbconLocal))
            {
                try
                {
                    connection.Open();

                    using (SqlTransaction transaction = connection.BeginTransaction())
                    using (command = new SqlCommand() { Connection = connection, Transaction = transaction })
                    {
                        try
                        {
                            command.CommandText = @"INSERT INTO TT_KANBAN_L ([KBHROWID]
                                                      ,[PART_NUM]
                                                      ,[PART_NAME]
                                                      ,[MODEL]
                                                      ,[MODEL_CODE]
                                                      ,[PART_ID]
                                                      ,[DESCRIPTION]
                                                      ,[SERIAL]
                                                      ,[QRSERIAL]
                                                      ,[DRYTIME]
                                                      ,[EXPIREDATE]
                                                      ,[ENABLE]
                                                      ,[CREATEBY]
                                                      ,[CREATEDATE]
                                                      ,[CREATETIME]
                                                      ,[EDITBY]
                                                      ,[EDITDATE]
                                                      ,[EDITTIME]
                                                      ,[REMARK1]
                                                      ,[REMARK2]
                                                      ,[REMARK3]
                                                      ,[REMARK4]
                                                      ,[REMARK5]
                                                      ,[NUMBER1]
                                                      ,[NUMBER2]) 
                                                        VALUES (@KBHROWID,@PART_NUM,@PART_NAME,@MODEL,@MODEL_CODE,@PART_ID
                                                        ,@DESCRIPTION,@SERIAL,@QRSERIAL
                                                        ,@DRYTIME,@EXPIREDATE,@ENABLE                                                        
                                                        ,@CREATEBY,@CREATEDATE, @CREATETIME
                                                        ,@EDITBY,@EDITDATE,@EDITTIME
                                                        ,@REMARK1,@REMARK2,@REMARK3,@REMARK4,@REMARK5
                                                        ,@NUMBER1,@NUMBER2)";
                            command.Parameters.Add(new SqlParameter("@KBHROWID", KBHROWID));
                            command.Parameters.Add(new SqlParameter("@PART_NUM", PART_NUM));
                            command.Parameters.Add(new SqlParameter("@PART_NAME", PART_NAME));
                            command.Parameters.Add(new SqlParameter("@MODEL", MODEL));
                            command.Parameters.Add(new SqlParameter("@MODEL_CODE", MODEL_CODE));
                            command.Parameters.Add(new SqlParameter("@PART_ID", PART_ID));
                            command.Parameters.Add(new SqlParameter("@DESCRIPTION", DESCRIPTION));
                            command.Parameters.Add(new SqlParameter("@SERIAL", SERIAL));
                            command.Parameters.Add(new SqlParameter("@QRSERIAL", QRSERIAL));
                            command.Parameters.Add(new SqlParameter("@DRYTIME", DRYTIME));
                            command.Parameters.Add(new SqlParameter("@EXPIREDATE", EXPIREDATE));
                            command.Parameters.Add(new SqlParameter("@ENABLE", ENABLE));
                            command.Parameters.Add(new SqlParameter("@CREATEBY", CREATEBY));
                            command.Parameters.Add(new SqlParameter("@CREATEDATE", CREATEDATE));
                            command.Parameters.Add(new SqlParameter("@CREATETIME", CREATETIME));
                            command.Parameters.Add(new SqlParameter("@EDITBY", EDITBY));
                            command.Parameters.Add(new SqlParameter("@EDITDATE", EDITDATE));
                            command.Parameters.Add(new SqlParameter("@EDITTIME", EDITTIME));
                            command.Parameters.Add(new SqlParameter("@REMARK1", REMARK1));
                            command.Parameters.Add(new SqlParameter("@REMARK2", REMARK2));
                            command.Parameters.Add(new SqlParameter("@REMARK3", REMARK3));
                            command.Parameters.Add(new SqlParameter("@REMARK4", REMARK4));
                            command.Parameters.Add(new SqlParameter("@REMARK5", REMARK5));
                            command.Parameters.Add(new SqlParameter("@NUMBER1", NUMBER1));
                            command.Parameters.Add(new SqlParameter("@NUMBER2", NUMBER2));

                            command.ExecuteNonQuery();

                            transaction.Commit();
                        }
                        catch
                        {
                            transaction.Rollback();
                            throw;
                        }
                    }

                }
                catch (Exception e)
                {
                    Console.WriteLine(e.Message);
                    throw;
                }
                finally
                {
                    connection.Close();
                }
            }
        }
        public static void insertTT_KANBAN_L(string dbconLocal, string PART_NUM, string PART_NAME, string MODEL, string MODEL_CODE, string PART_ID,
                                        string CUST_ID, string CUST_PART_NUM, string CUST_PART_ID, string CUST_PART_NAME, string DESCRIPTION, string FRMLOCCODE,
                                        string CURLOCCODE, string NXTLOCCODE, string SHELF_NUM, int QPACK, string UNIT, string SERIAL, string QRKANBAN,
                                        string FRMSERIAL, string FRMQRKANBAN, string KANBANTYPE, string PRINTBY, string PRINTDATE, string PRINTTIME, string ENABLE,
                                        string CREATEBY, string CREATEDATE, string CREATETIME, string EDITBY, string EDITDATE, string EDITTIME,
                                        string REMARK1, string REMARK2, string REMARK3, string REMARK4, string REMARK5, int NUMBER1, int NUMBER2)
        {
            SqlConnection connection = new SqlConnection();
            SqlCommand command = new SqlCommand();
            DataTable modt = new DataTable("MoniData");
            using (connection = new SqlConnection(dbconLocal))
            {
                try
                {
                    connection.Open();

                    using (SqlTransaction transaction = connection.BeginTransaction())
                    using (command = new SqlCommand() { Connection = connection, Transaction = transaction })
                    {
                        try
                        {
                            command.CommandText = @"INSERT INTO TT_KANBAN_H ([PART_NUM]
                                                      ,[PART_NAME]
                                                      ,[MODEL]
                                                      ,[MODEL_CODE]
                                                      ,[PART_ID]
                                                      ,[CUST_ID]
                                                      ,[CUST_PART_NUM]
                                                      ,[CUST_PART_ID]
                                                      ,[CUST_PART_NAME]
                                                      ,[DESCRIPTION]
                                                      ,[FRMLOCCODE]
                                                      ,[CURLOCCODE]
                                                      ,[NXTLOCCODE]
                                                      ,[SHELF_NUM]
                                                      ,[QPACK]
                                                      ,[UNIT]
                                                      ,[SERIAL]
                                                      ,[QRKANBAN]
                                                      ,[FRMSERIAL]
                                                      ,[FRMQRKANBAN]
                                                      ,[KANBANTYPE]
                                                      ,[PRINTBY]
                                                      ,[PRINTDATE]
                                                      ,[PRINTTIME]
                                                      ,[ENABLE]
                                                      ,[CREATEBY]
                                                      ,[CREATEDATE]
                                                      ,[CREATETIME]
                                                      ,[EDITBY]
                                                      ,[EDITDATE]
                                                      ,[EDITTIME]
                                                      ,[REMARK1]
                                                      ,[REMARK2]
                                                      ,[REMARK3]
                                                      ,[REMARK4]
                                                      ,[REMARK5]
                                                      ,[NUMBER1]
                                                      ,[NUMBER2]) 
                                                        VALUES (@PART_NUM,@PART_NAME,@MODEL,@MODEL_CODE,@PART_ID
                                                        ,@CUST_ID,@CUST_PART_NUM,@CUST_PART_ID,@CUST_PART_NAME
                                                        ,@DESCRIPTION,@FRMLOCCODE,@CURLOCCODE,@NXTLOCCODE
                                                        ,@SHELF_NUM,@QPACK,@UNIT,@SERIAL,@QRKANBAN
                                                        ,@FRMSERIAL,@FRMQRKANBAN,@KANBANTYPE
                                                        ,@PRINTBY,@PRINTDATE,@PRINTTIME,@ENABLE
                                                        ,@CREATEBY,@CREATEDATE, @CREATETIME
                                                        ,@EDITBY,@EDITDATE,@EDITTIME
                                                        ,@REMARK1,@REMARK2,@REMARK3,@REMARK4,@REMARK5
                                                        ,@NUMBER1,@NUMBER2)";
                            command.Parameters.Add(new SqlParameter("@PART_NUM", PART_NUM));
                            command.Parameters.Add(new SqlParameter("@PART_NAME", PART_NAME));
                            command.Parameters.Add(new SqlParameter("@MODEL", MODEL));
                            command.Parameters.Add(new SqlParameter("@MODEL_CODE", MODEL_CODE));
                            command.Parameters.Add(new SqlParameter("@PART_ID", PART_ID));
                            command.Parameters.Add(new SqlParameter("@CUST_ID", CUST_ID));
                            command.Parameters.Add(new SqlParameter("@CUST_PART_NUM", CUST_PART_NUM));
                            command.Parameters.Add(new SqlParameter("@CUST_PART_ID", CUST_PART_ID));
                            command.Parameters.Add(new SqlParameter("@CUST_PART_NAME", CUST_PART_NAME));
                            command.Parameters.Add(new SqlParameter("@DESCRIPTION", DESCRIPTION));
                            command.Parameters.Add(new SqlParameter("@FRMLOCCODE", FRMLOCCODE));
                            command.Parameters.Add(new SqlParameter("@CURLOCCODE", CURLOCCODE));
                            command.Parameters.Add(new SqlParameter("@NXTLOCCODE", NXTLOCCODE));
                            command.Parameters.Add(new SqlParameter("@SHELF_NUM", SHELF_NUM));
                            command.Parameters.Add(new SqlParameter("@QPACK", QPACK));
                            command.Parameters.Add(new SqlParameter("@UNIT", UNIT));
                            command.Parameters.Add(new SqlParameter("@SERIAL", SERIAL));
                            command.Parameters.Add(new SqlParameter("@QRKANBAN", QRKANBAN));
                            command.Parameters.Add(new SqlParameter("@FRMSERIAL", FRMSERIAL));
                            command.Parameters.Add(new SqlParameter("@FRMQRKANBAN", FRMQRKANBAN));
                            command.Parameters.Add(new SqlParameter("@KANBANTYPE", KANBANTYPE));
                            command.Parameters.Add(new SqlParameter("@PRINTBY", PRINTBY));
                            command.Parameters.Add(new SqlParameter("@PRINTDATE", PRINTDATE));
                            command.Parameters.Add(new SqlParameter("@PRINTTIME", PRINTTIME));
                            command.Parameters.Add(new SqlParameter("@ENABLE", ENABLE));
                            command.Parameters.Add(new SqlParameter("@CREATEBY", CREATEBY));
                            command.Parameters.Add(new SqlParameter("@CREATEDATE", CREATEDATE));
                            command.Parameters.Add(new SqlParameter("@CREATETIME", CREATETIME));
                            command.Parameters.Add(new SqlParameter("@EDITBY", EDITBY));
                            command.Parameters.Add(new SqlParameter("@EDITDATE", EDITDATE));
                            command.Parameters.Add(new SqlParameter("@EDITTIME", EDITTIME));
                            command.Parameters.Add(new SqlParameter("@REMARK1", REMARK1));
                            command.Parameters.Add(new SqlParameter("@REMARK2", REMARK2));
                            command.Parameters.Add(new SqlParameter("@REMARK3", REMARK3));
                            command.Parameters.Add(new SqlParameter("@REMARK4", REMARK4));
                            command.Parameters.Add(new SqlParameter("@REMARK5", REMARK5));
                            command.Parameters.Add(new SqlParameter("@NUMBER1", NUMBER1));
                            command.Parameters.Add(new SqlParameter("@NUMBER2", NUMBER2));
                            command.ExecuteNonQuery();

                            transaction.Commit();
                        }
                        catch
                        {
                            transaction.Rollback();
                            throw;
                        }
                    }

                }
                catch (Exception e)
                {
                    Console.WriteLine(e.Message);
                    throw;
                }
                finally
                {
                    connection.Close();
                }
            }
        }
        /// <summary>
        /// Adds a user row whose ENABLE flag comes from Status, mapped to "Y" or "N" before the
        /// statement is built. This insert has no CREATEBY or EDITBY column, only dates and times.
        /// </summary>
        public static void insertUser(string dbconLocal, string userID, string Username, string Password, string Permission, 
                                        Boolean Status, string addSystemDate, string addSystemTime, string editSystemDate, string editSystemTime)
        {
            SqlConnection connection = new SqlConnection();
            SqlCommand command = new SqlCommand();
            DataTable modt = new DataTable("MoniData");
            string status = string.Empty;
            using (connection = new SqlConnection(dbconLocal))
            {
                try
                {
                    connection.Open();

                    using (SqlTransaction transaction = connection.BeginTransaction())
                    using (command = new SqlCommand() { Connection = connection, Transaction = transaction })
                    {
                        try
                        {
                            // The flag is computed inside the try block, so any failure after this
                            // point still rolls back. The letters match the ones updateUser
                            // writes.
                            if (Status)
                            {
                                status = "Y";
                            }
                            else
                            {
                                status = "N";
                            }
                            command.CommandText = @"INSERT INTO TM_USER (USERID, NAME, PASSWORD, PERMISSION, ENABLE, CREATEDATE, CREATETIME, EDITDATE, EDITTIME) 
                                                        VALUES (@userID,@Username,@Password,@Permission,@Status,@addSystemDate,@addSystemTime,@editSystemDate,@editSystemTime)";
                            command.Parameters.Add(new SqlParameter("@userID", userID));
                            command.Parameters.Add(new SqlParameter("@Username", Username));
                            command.Parameters.Add(new SqlParameter("@Password", Password));
                            command.Parameters.Add(new SqlParameter("@Permission", Permission));
                            command.Parameters.Add(new SqlParameter("@Status", status));
                            command.Parameters.Add(new SqlParameter("@addSystemDate", addSystemDate));
                            command.Parameters.Add(new SqlParameter("@addSystemTime", addSystemTime));
                            command.Parameters.Add(new SqlParameter("@editSystemDate", editSystemDate));
                            command.Parameters.Add(new SqlParameter("@editSystemTime", editSystemTime));
                            
                            command.ExecuteNonQuery();

                            transaction.Commit();
                        }
                        catch
                        {
                            transaction.Rollback();
                            throw;
                        }
                    }

                }
                catch (Exception e)
                {
                    Console.WriteLine(e.Message);
                    throw;
                }
                finally
                {
                    connection.Close();
                }
            }
        }
        /// <summary>
        /// Inserts one holiday_on value. Nothing here checks for an existing row with the same date
        /// first; GetDataFromHolidaySelect returns the rows that match a given DateTime.
        /// </summary>
        public static void insertHoliday(string dbconLocal, DateTime dateHoliday)
        {
            SqlConnection connection = new SqlConnection();
            SqlCommand command = new SqlCommand();
            DataTable modt = new DataTable("MoniData");
            string status = string.Empty;
            using (connection = new SqlConnection(dbconLocal))
            {
                try
                {
                    connection.Open();

                    using (SqlTransaction transaction = connection.BeginTransaction())
                    using (command = new SqlCommand() { Connection = connection, Transaction = transaction })
                    {
                        try
                        {
                            command.CommandText = @"INSERT INTO date_holiday (holiday_on) 
                                                        VALUES (@holiday_on)";
                            command.Parameters.Add(new SqlParameter("@holiday_on", dateHoliday));

                            command.ExecuteNonQuery();

                            transaction.Commit();
                        }
                        catch
                        {
                            transaction.Rollback();
                            throw;
                        }
                    }

                }
                catch (Exception e)
                {
                    Console.WriteLine(e.Message);
                    throw;
                }
                finally
                {
                    connection.Close();
                }
            }
        }
        /// <summary>
        /// Creates a TM_SETTING row with the same fourteen X, Y and FS triples that updateSetting
        /// writes, plus EDITBY, EDITDATE and EDITTIME. The column list and the VALUES list must
        /// stay in the same order, because this INSERT pairs them by position.
        /// </summary>
        public static void insertSetting(string dbconLocal, int ModelNameX, int ModelNameY, int ModelNameFS,
                                                            int CustomerNameX, int CustomerNameY, int CustomerNameFS,
                                                            int CustomerCodeX, int CustomerCodeY, int CustomerCodeFS,
                                                            int QtyX, int QtyY, int QtyFS,
                                                            int UserNameX, int UserNameY, int UserNameFS,
                                                            int SerialNoX, int SerialNoY, int SerialNoFS,
                                                            int PartNoX, int PartNoY, int PartNoFS,
                                                            int CustomerPartNoX, int CustomerPartNoY, int CustomerPartNoFS,
                                                            int LocationX, int LocationY, int LocationFS,
                                                            int SIDEX, int SIDEY, int SIDEFS,
                                                            int DateX, int DateY, int DateFS,
                                                            int TimeX, int TimeY, int TimeFS,
                                                            int QRX, int QRY, int QRFS,
                                                            int DetailX, int DetailY, int DetailFS,
                                                            string Username, string editSystemDate, string editSystemTime)
        {
            SqlConnection connection = new SqlConnection();
            SqlCommand command = new SqlCommand();
            DataTable modt = new DataTable("MoniData");
            using (connection = new SqlConnection(dbconLocal))
            {
                try
                {
                    connection.Open();

                    using (SqlTransaction transaction = connection.BeginTransaction())
                    using (command = new SqlCommand() { Connection = connection, Transaction = transaction })
                    {
                        try
                        {
                            // In an INSERT the n-th name in the column list receives the n-th
                            // value, so a new layout entry has to go at the same place in both
                            // lists.
                            command.CommandText = @"INSERT INTO TM_SETTING ([ModelNameX] ,[ModelNameY] ,[ModelNameFS] ,[CustomerNameX] ,[CustomerNameY] ,[CustomerNameFS] ,[CustomerCodeX] ,[CustomerCodeY] ,[CustomerCodeFS] ,[QtyX] ,[QtyY] ,[QtyFS] ,[UserNameX] ,[UserNameY] ,[UserNameFS] ,[SerialNoX] ,[SerialNoY] ,[SerialNoFS] ,[PartNoX] ,[PartNoY] ,[PartNoFS] ,[CustomerPartNoX] ,[CustomerPartNoY] ,[CustomerPartNoFS] ,[LocationX] ,[LocationY] ,[LocationFS] ,[SIDEX] ,[SIDEY] ,[SIDEFS] ,[DateX] ,[DateY] ,[DateFS] ,[TimeX] ,[TimeY] ,[TimeFS] ,[QRX] ,[QRY] ,[QRFS], [DetailX], [DetailY], [DetailFS], EDITBY, EDITDATE, EDITTIME) 
                                                        VALUES (@ModelNameX,@ModelNameY,@ModelNameFS,
                                                                @CustomerNameX,@CustomerNameY,@CustomerNameFS,
                                                                @CustomerCodeX,@CustomerCodeY,@CustomerCodeFS,
                                                                @QtyX,@QtyY,@QtyFS,
                                                                @UserNameX,@UserNameY,@UserNameFS,
                                                                @SerialNoX,@SerialNoY,@SerialNoFS,
                                                                @PartNoX,@PartNoY,@PartNoFS,
                                                                @CustomerPartNoX,@CustomerPartNoY,@CustomerPartNoFS,
                                                                @LocationX,@LocationY,@LocationFS,
                                                                @SIDEX,@SIDEY,@SIDEFS,
                                                                @DateX,@DateY,@DateFS,
                                                                @TimeX,@TimeY,@TimeFS,
                                                                @QRX,@QRY,@QRFS,
                                                                @DetailX,@DetailY,@DetailFS,
                                                                @Username,@editSystemDate,@editSystemTime)";
                            command.Parameters.Add(new SqlParameter("@ModelNameX", ModelNameX));
                            command.Parameters.Add(new SqlParameter("@ModelNameY", ModelNameY));
                            command.Parameters.Add(new SqlParameter("@ModelNameFS", ModelNameFS));

                            command.Parameters.Add(new SqlParameter("@CustomerNameX", CustomerNameX));
                            command.Parameters.Add(new SqlParameter("@CustomerNameY", CustomerNameY));
                            command.Parameters.Add(new SqlParameter("@CustomerNameFS", CustomerNameFS));

                            command.Parameters.Add(new SqlParameter("@CustomerCodeX", CustomerCodeX));
                            command.Parameters.Add(new SqlParameter("@CustomerCodeY", CustomerCodeY));
                            command.Parameters.Add(new SqlParameter("@CustomerCodeFS", CustomerCodeFS));

                            command.Parameters.Add(new SqlParameter("@QtyX", QtyX));
                            command.Parameters.Add(new SqlParameter("@QtyY", QtyY));
                            command.Parameters.Add(new SqlParameter("@QtyFS", QtyFS));

                            command.Parameters.Add(new SqlParameter("@UserNameX", UserNameX));
                            command.Parameters.Add(new SqlParameter("@UserNameY", UserNameY));
                            command.Parameters.Add(new SqlParameter("@UserNameFS", UserNameFS));

                            command.Parameters.Add(new SqlParameter("@SerialNoX", SerialNoX));
                            command.Parameters.Add(new SqlParameter("@SerialNoY", SerialNoY));
                            command.Parameters.Add(new SqlParameter("@SerialNoFS", SerialNoFS));

                            command.Parameters.Add(new SqlParameter("@PartNoX", PartNoX));
                            command.Parameters.Add(new SqlParameter("@PartNoY", PartNoY));
                            command.Parameters.Add(new SqlParameter("@PartNoFS", PartNoFS));

                            command.Parameters.Add(new SqlParameter("@CustomerPartNoX", CustomerPartNoX));
                            command.Parameters.Add(new SqlParameter("@CustomerPartNoY", CustomerPartNoY));
                            command.Parameters.Add(new SqlParameter("@CustomerPartNoFS", CustomerPartNoFS));

                            command.Parameters.Add(new SqlParameter("@LocationX", LocationX));
                            command.Parameters.Add(new SqlParameter("@LocationY", LocationY));
                            command.Parameters.Add(new SqlParameter("@LocationFS", LocationFS));

                            command.Parameters.Add(new SqlParameter("@SIDEX", SIDEX));
                            command.Parameters.Add(new SqlParameter("@SIDEY", SIDEY));
                            command.Parameters.Add(new SqlParameter("@SIDEFS", SIDEFS));
                            command.Parameters.Add(new SqlParameter("@DateX", DateX));
                            command.Parameters.Add(new SqlParameter("@DateY", DateY));
                            command.Parameters.Add(new SqlParameter("@DateFS", DateFS));

                            command.Parameters.Add(new SqlParameter("@TimeX", TimeX));
                            command.Parameters.Add(new SqlParameter("@TimeY", TimeY));
                            command.Parameters.Add(new SqlParameter("@TimeFS", TimeFS));

                            command.Parameters.Add(new SqlParameter("@QRX", QRX));
                            command.Parameters.Add(new SqlParameter("@QRY", QRY));
                            command.Parameters.Add(new SqlParameter("@QRFS", QRFS));

                            command.Parameters.Add(new SqlParameter("@DetailX", DetailX));
                            command.Parameters.Add(new SqlParameter("@DetailY", DetailY));
                            command.Parameters.Add(new SqlParameter("@DetailFS", DetailFS));

                            command.Parameters.Add(new SqlParameter("@Username", Username));
                            command.Parameters.Add(new SqlParameter("@editSystemDate", editSystemDate));
                            command.Parameters.Add(new SqlParameter("@editSystemTime", editSystemTime));

                            command.ExecuteNonQuery();

                            transaction.Commit();
                        }
                        catch
                        {
                            transaction.Rollback();
                            throw;
                        }
                    }

                }
                catch (Exception e)
                {
                    Console.WriteLine(e.Message);
                    throw;
                }
                finally
                {
                    connection.Close();
                }
            }
        }
        /// <summary>
        /// Creates the TM_SETTING_PLC row. Its fields match what updateSettingPLC overwrites and
        /// what GetDataFromTBsettingPLC reads.
        /// </summary>
        public static void insertSettingPLC(string dbconLocal, string IP, string Port, bool TUse, bool CSPUse, bool CDUse, string Username, string editSystemDate, 
                                                    string editSystemTime, string ProcessNo, bool ReInputUse)
        {
            SqlConnection connection = new SqlConnection();
            SqlCommand command = new SqlCommand();
            DataTable modt = new DataTable("MoniData");
            using (connection = new SqlConnection(dbconLocal))
            {
                try
                {
                    connection.Open();

                    using (SqlTransaction transaction = connection.BeginTransaction())
                    using (command = new SqlCommand() { Connection = connection, Transaction = transaction })
                    {
                        try
                        {
                            command.CommandText = @"INSERT INTO TM_SETTING_PLC ([IP] ,[Port] ,[TUse] ,[CSPUse], [CDUse], EDITBY, EDITDATE, EDITTIME, ProcessNo, ReInputUse) 
                                                        VALUES (@IP,@Port,@TUse,
                                                                @CSPUse, @CDUse,
                                                                @Username,@editSystemDate,@editSystemTime,@ProcessNo,@ReInputUse)";
                            command.Parameters.Add(new SqlParameter("@IP", IP));
                            command.Parameters.Add(new SqlParameter("@Port", Port));
                            command.Parameters.Add(new SqlParameter("@TUse", TUse));

                            command.Parameters.Add(new SqlParameter("@CSPUse", CSPUse));
                            command.Parameters.Add(new SqlParameter("@CDUse", CDUse));

                            command.Parameters.Add(new SqlParameter("@Username", Username));
                            command.Parameters.Add(new SqlParameter("@editSystemDate", editSystemDate));
                            command.Parameters.Add(new SqlParameter("@editSystemTime", editSystemTime));
                            command.Parameters.Add(new SqlParameter("@ProcessNo", ProcessNo));
                            command.Parameters.Add(new SqlParameter("@ReInputUse", ReInputUse));

                            command.ExecuteNonQuery();

                            transaction.Commit();
                        }
                        catch
                        {
                            transaction.Rollback();
                            throw;
                        }
                    }

                }
                catch (Exception e)
                {
                    Console.WriteLine(e.Message);
                    throw;
                }
                finally
                {
                    connection.Close();
                }
            }
        }
        /// <summary>
        /// Adds a customer row. Unlike insertPart, the caller supplies the ENABLE value, along with
        /// separate create and edit users and stamps.
        /// </summary>
        public static void insertCustomer(string dbconLocal, string customerID, string CustomerName, string ENABLE, 
                                            string userNameAdd, string addSystemDate, string addSystemTime,
                                            string userNameEdit, string editSystemDate, string editSystemTime)
        {
            SqlConnection connection = new SqlConnection();
            SqlCommand command = new SqlCommand();
            DataTable modt = new DataTable("MoniData");
            using (connection = new SqlConnection(dbconLocal))
            {
                try
                {
                    connection.Open();

                    using (SqlTransaction transaction = connection.BeginTransaction())
                    using (command = new SqlCommand() { Connection = connection, Transaction = transaction })
                    {
                        try
                        {
                            command.CommandText = @"INSERT INTO TM_CUSTOMER (CUSTOMERID, CUSTOMER, ENABLE, CREATEBY, CREATEDATE, CREATETIME, EDITBY, EDITDATE, EDITTIME) 
                                                        VALUES (@customerID,@CustomerName,@ENABLE,@userNameAdd,@addSystemDate,@addSystemTime,@userNameEdit,@editSystemDate,@editSystemTime)";
                            command.Parameters.Add(new SqlParameter("@customerID", customerID));
                            command.Parameters.Add(new SqlParameter("@CustomerName", CustomerName));
                            command.Parameters.Add(new SqlParameter("@ENABLE", ENABLE));
                            command.Parameters.Add(new SqlParameter("@userNameAdd", userNameAdd));
                            command.Parameters.Add(new SqlParameter("@addSystemDate", addSystemDate));
                            command.Parameters.Add(new SqlParameter("@addSystemTime", addSystemTime));
                            command.Parameters.Add(new SqlParameter("@userNameEdit", userNameEdit));
                            command.Parameters.Add(new SqlParameter("@editSystemDate", editSystemDate));
                            command.Parameters.Add(new SqlParameter("@editSystemTime", editSystemTime));

                            command.ExecuteNonQuery();

                            transaction.Commit();
                        }
                        catch
                        {
                            transaction.Rollback();
                            throw;
                        }
                    }

                }
                catch (Exception e)
                {
                    Console.WriteLine(e.Message);
                    throw;
                }
                finally
                {
                    connection.Close();
                }
            }
        }
        /// <summary>
        /// Creates the TM_PARTS_FILES row for a part, keyed by MPROWID and PART_NUM. The four
        /// branches cover every combination of null and non-null photos, so exactly one INSERT
        /// always runs. A file row exists even when no photo is given, which gives later updatePart
        /// calls a row to update.
        /// </summary>
        public static void insertPartFile(string dbconLocal, string ROWID, string PartNO, Byte[] PhotoSpec1, Byte[] PhotoSpec2)
        {
            SqlConnection connection = new SqlConnection();
            SqlCommand command = new SqlCommand();
            DataTable modt = new DataTable("MoniData");
            using (connection = new SqlConnection(dbconLocal))
            {
                try
                {
                    connection.Open();

                    using (SqlTransaction transaction = connection.BeginTransaction())
                    using (command = new SqlCommand() { Connection = connection, Transaction = transaction })
                    {
                        try
                        {
                            // Each branch leaves out the columns whose arrays are null, so those
                            // columns get the table's default value. byte[] values are sent as
                            // VarBinary.
                            if (PhotoSpec1 != null && PhotoSpec2 != null)
                            {
                                command.CommandText = @"INSERT INTO TM_PARTS_FILES (MPROWID, PART_NUM, FILE1, FILE2) 
                                                        VALUES (@ROWID,@PartNO,@PhotoSpec1,@PhotoSpec2)";
                                command.Parameters.Add(new SqlParameter("@ROWID", ROWID));
                                command.Parameters.Add(new SqlParameter("@PartNO", PartNO));
                                command.Parameters.Add(new SqlParameter("@PhotoSpec1", PhotoSpec1));
                                command.Parameters.Add(new SqlParameter("@PhotoSpec2", PhotoSpec2));
                                command.ExecuteNonQuery();
                            }
                            else if (PhotoSpec1 != null && PhotoSpec2 == null)
                            {
                                command.CommandText = @"INSERT INTO TM_PARTS_FILES (MPROWID, PART_NUM, FILE1) 
                                                        VALUES (@ROWID,@PartNO,@PhotoSpec1)";
                                command.Parameters.Add(new SqlParameter("@ROWID", ROWID));
                                command.Parameters.Add(new SqlParameter("@PartNO", PartNO));
                                command.Parameters.Add(new SqlParameter("@PhotoSpec1", PhotoSpec1));
                                command.ExecuteNonQuery();
                            }
                            else if (PhotoSpec1 == null && PhotoSpec2 != null)
                            {
                                command.CommandText = @"INSERT INTO TM_PARTS_FILES (MPROWID, PART_NUM, FILE2) 
                                                        VALUES (@ROWID,@PartNO,@PhotoSpec2)";
                                command.Parameters.Add(new SqlParameter("@ROWID", ROWID));
                                command.Parameters.Add(new SqlParameter("@PartNO", PartNO));
                                command.Parameters.Add(new SqlParameter("@PhotoSpec2", PhotoSpec2));
                                command.ExecuteNonQuery();
                            }
                            else if (PhotoSpec1 == null && PhotoSpec2 == null)
                            {
                                command.CommandText = @"INSERT INTO TM_PARTS_FILES (MPROWID, PART_NUM) 
                                                        VALUES (@ROWID,@PartNO)";
                                command.Parameters.Add(new SqlParameter("@ROWID", ROWID));
                                command.Parameters.Add(new SqlParameter("@PartNO", PartNO));
                                command.ExecuteNonQuery();
                            }


                            transaction.Commit();
                        }
                        catch
                        {
                            transaction.Rollback();
                            throw;
                        }
                    }

                }
                catch (Exception e)
                {
                    Console.WriteLine(e.Message);
                    throw;
                }
                finally
                {
                    connection.Close();
                }


            }
        }
        /// <summary>
        /// Reads the part list ordered by MODEL. The query is retried up to ten times, and the
        /// method returns false when no attempt succeeded.
        /// </summary>
        public static bool GetDataFromTB(string dbconLocal, string tableName, ref DataTable modt)
        {

            SqlConnection mocon = new SqlConnection();
            SqlCommand mocom = new SqlCommand();
            // The ref argument is replaced with a new table before any query runs. The caller's
            // previous DataTable is not filled; the caller sees the new instance, which stays
            // empty when every attempt fails.
            modt = new DataTable("MoniData");
            mocon.ConnectionString = dbconLocal;

            // i counts the attempts left and j is set to i on success. Trace: the first two
            // attempts fail, so i goes 10 to 9 to 8, each after a 600 ms pause. The third attempt
            // succeeds and sets j to 8, so the loop test 8 > 8 ends the loop and the method
            // returns true.
            int i = 10; int j = 0;
            while (i > j)
            {
                try
                {
                    using (var adapter = new SqlDataAdapter())
                    {
                        mocom.Connection = mocon;
                        // tableName is written straight into the SQL text, because a table name
                        // cannot be a SqlParameter. It must name an existing table or view that
                        // has these six columns.
                        mocom.CommandText = "SELECT MODEL, PARTID, PART_NUM, PART_NAME, CUSTOMERID, ROWID FROM " + tableName + " order by MODEL;";

                        adapter.SelectCommand = mocom;
                        // Fill opens the connection if it is closed and closes it again when done,
                        // so the method never calls Open. The same closed connection and command
                        // are used again on the next attempt.
                        adapter.Fill(modt);
                        // Setting j equal to i is what ends the loop after a successful Fill.
                        j = i;
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.ToString());
                    // The pause also follows the tenth failure, so a read that never succeeds
                    // takes at least ten times 600 ms, about six seconds, before it returns false.
                    System.Threading.Thread.Sleep(600);
                    i = i - 1;
                    continue;
                }
            }

            // After ten failures i has dropped to 0 and the result is false. Any success leaves i
            // between 1 and 10.
            return i > 0;
        }
        /// <summary>
        /// Reads every row of the settings table: ROWID followed by the fourteen X, Y and FS
        /// triples in the order insertSetting writes them. It uses the same ten-attempt loop as
        /// GetDataFromTB. The table-wide UPDATE in updateSetting means all rows carry the same
        /// layout values.
        /// </summary>
        public static bool GetDataFromTBsetting(string dbconLocal, string tableName, ref DataTable modt)
        {

            SqlConnection mocon = new SqlConnection();
            SqlCommand mocom = new SqlCommand();
            modt = new DataTable("MoniData");
            mocon.ConnectionString = dbconLocal;

            int i = 10; int j = 0;
            while (i > j)
            {
                try
                {
                    using (var adapter = new SqlDataAdapter())
                    {
                        mocom.Connection = mocon;
                        // Callers read these values back by column name, so a rename here has to
                        // be made in insertSetting and updateSetting as well.
                        mocom.CommandText = "SELECT [ROWID] ,[ModelNameX] ,[ModelNameY] ,[ModelNameFS] ,[CustomerNameX] ,[CustomerNameY] ,[CustomerNameFS] ,[CustomerCodeX] ,[CustomerCodeY] ,[CustomerCodeFS] ,[QtyX] ,[QtyY] ,[QtyFS] ,[UserNameX] ,[UserNameY] ,[UserNameFS] ,[SerialNoX] ,[SerialNoY] ,[SerialNoFS] ,[PartNoX] ,[PartNoY] ,[PartNoFS] ,[CustomerPartNoX] ,[CustomerPartNoY] ,[CustomerPartNoFS] ,[LocationX] ,[LocationY] ,[LocationFS] ,[SIDEX] ,[SIDEY] ,[SIDEFS] ,[DateX] ,[DateY] ,[DateFS] ,[TimeX] ,[TimeY] ,[TimeFS] ,[QRX] ,[QRY] ,[QRFS], [DetailX], [DetailY], [DetailFS] FROM " + tableName + " ;";

                        adapter.SelectCommand = mocom;
                        adapter.Fill(modt);
                        j = i;
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.ToString());
                    System.Threading.Thread.Sleep(600);
                    i = i - 1;
                    continue;
                }
            }

            return i > 0;
        }
        /// <summary>
        /// Reads IP, Port, the three flags, ProcessNo and ReInputUse from the PLC settings table.
        /// The flags come back as bool values in the DataTable when the columns are bit, matching
        /// how insertSettingPLC sends them.
        /// </summary>
        public static bool GetDataFromTBsettingPLC(string dbconLocal, string tableName, ref DataTable modt)
        {

            SqlConnection mocon = new SqlConnection();
            SqlCommand mocom = new SqlCommand();
            modt = new DataTable("MoniData");
            mocon.ConnectionString = dbconLocal;

            int i = 10; int j = 0;
            while (i > j)
            {
                try
                {
                    using (var adapter = new SqlDataAdapter())
                    {
                        mocom.Connection = mocon;
                        mocom.CommandText = "SELECT [IP] ,[Port] ,[TUse] ,[CSPUse], [CDUse], [ProcessNo], [ReInputUse] FROM " + tableName + " ;"; 
                        adapter.SelectCommand = mocom;
                        adapter.Fill(modt);
                        j = i;
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.ToString());
                    System.Threading.Thread.Sleep(600);
                    i = i - 1;
                    continue;
                }
            }

            return i > 0;
        }
        /// <summary>
        /// Returns the highest serial suffix issued today for one com number and one kanban. The
        /// result is always one row with one column, MaxSerial, because an aggregate with no GROUP
        /// BY yields a row even when nothing matches; in that case MaxSerial is DBNull. Rows marked
        /// 'Cancel' are ignored, so a cancelled serial does not count.
        /// </summary>
        public static bool GetDataFromTBserialKanban(string dbconLocal, string tableName, ref DataTable modt, string strComNo, string kanban)
        {
            SqlConnection mocon = new SqlConnection();
            SqlCommand mocom = new SqlCommand();
            modt = new DataTable("MoniData");
            mocon.ConnectionString = dbconLocal;
            // A parameter whose Value is null is reported by SqlClient as not supplied, so null
            // arguments are turned into empty strings here. Parameters are added once, outside the
            // retry loop, and stay on mocom for every attempt.
            mocom.Parameters.Add(new SqlParameter("@strComNo", strComNo ?? string.Empty));
            mocom.Parameters.Add(new SqlParameter("@kanban", kanban ?? string.Empty));

            int i = 10; int j = 0;
            while (i > j)
            {
                try
                {
                    using (var adapter = new SqlDataAdapter())
                    {
                        mocom.Connection = mocon;
                        // SQL SUBSTRING counts from 1. Characters 4 and 5 of SERIAL must equal
                        // strComNo, characters 6 to 13 must equal today's date in yyyyMMdd form,
                        // and the returned value is the 14 characters from position 4 (to position
                        // 17 when the serial is that long). Every candidate shares the same first
                        // ten of those characters, so MAX picks the largest trailing part: for two
                        // equal-length suffixes ending "0009" and "0010", "0010" wins.
                        mocom.CommandText = "SELECT MAX(SUBSTRING(SERIAL,4,14)) as MaxSerial FROM " + tableName + " WHERE SUBSTRING(SERIAL,6,8) = '"+DateTime.Now.ToString("yyyyMMdd")+"' and SUBSTRING(SERIAL,4,2) = @strComNo and REMARK3 <> 'Cancel' and FRMQRKANBAN = @kanban; ";
                        adapter.SelectCommand = mocom;
                        adapter.Fill(modt);
                        j = i;
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.ToString());
                    System.Threading.Thread.Sleep(600);
                    i = i - 1;
                    continue;
                }
            }

            return i > 0;
        }
        /// <summary>
        /// Works like GetDataFromTBserialKanban, but without the kanban and 'Cancel' filters. Every
        /// serial issued today under strComNo counts toward the maximum, cancelled ones included.
        /// </summary>
        public static bool GetDataFromTBserial(string dbconLocal, string tableName, ref DataTable modt, string strComNo)
        {
            SqlConnection mocon = new SqlConnection();
            SqlCommand mocom = new SqlCommand();
            modt = new DataTable("MoniData");
            mocon.ConnectionString = dbconLocal;
            mocom.Parameters.Add(new SqlParameter("@strComNo", strComNo ?? string.Empty));

            int i = 10; int j = 0;
            while (i > j)
            {
                try
                {
                    using (var adapter = new SqlDataAdapter())
                    {
                        mocom.Connection = mocon;
                        // The date is taken from the local clock at each attempt. A retry that
                        // crosses midnight therefore searches the new day.
                        mocom.CommandText = "SELECT MAX(SUBSTRING(SERIAL,4,14)) as MaxSerial FROM " + tableName + " WHERE SUBSTRING(SERIAL,6,8) = '" + DateTime.Now.ToString("yyyyMMdd") + "' and SUBSTRING(SERIAL,4,2) = @strComNo ; ";
                        adapter.SelectCommand = mocom;
                        adapter.Fill(modt);
                        j = i;
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.ToString());
                    System.Threading.Thread.Sleep(600);
                    i = i - 1;
                    continue;
                }
            }

            return i > 0;
        }
        /// <summary>
        /// Lists CUSTOMERID and CUSTOMER for every row, sorted by CUSTOMERID, using the standard
        /// ten-attempt read loop.
        /// </summary>
        public static bool GetDataFromTBCustomerMaster(string dbconLocal, string tableName, ref DataTable modt)
        {

            SqlConnection mocon = new SqlConnection();
            SqlCommand mocom = new SqlCommand();
            modt = new DataTable("MoniData");
            mocon.ConnectionString = dbconLocal;

            int i = 10; int j = 0;
            while (i > j)
            {
                try
                {
                    using (var adapter = new SqlDataAdapter())
                    {
                        mocom.Connection = mocon;
                        mocom.CommandText = "SELECT CUSTOMERID, CUSTOMER FROM " + tableName + " order by CUSTOMERID;";

                        adapter.SelectCommand = mocom;
                        adapter.Fill(modt);
                        j = i;
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.ToString());
                    System.Threading.Thread.Sleep(600);
                    i = i - 1;
                    continue;
                }
            }

            return i > 0;
        }
        /// <summary>
        /// Lists USERID, NAME and PERMISSION for every user, sorted by USERID. The password column
        /// is not selected.
        /// </summary>
        public static bool GetDataFromTBUser(string dbconLocal, string tableName, ref DataTable modt)
        {

            SqlConnection mocon = new SqlConnection();
            SqlCommand mocom = new SqlCommand();
            modt = new DataTable("MoniData");
            mocon.ConnectionString = dbconLocal;

            int i = 10; int j = 0;
            while (i > j)
            {
                try
                {
                    using (var adapter = new SqlDataAdapter())
                    {
                        mocom.Connection = mocon;
                        mocom.CommandText = "SELECT USERID, NAME, PERMISSION FROM " + tableName + " order by USERID;";

                        adapter.SelectCommand = mocom;
                        adapter.Fill(modt);
                        j = i;
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.ToString());
                    System.Threading.Thread.Sleep(600);
                    i = i - 1;
                    continue;
                }
            }

            return i > 0;
        }
        /// <summary>
        /// Returns the same two columns in the same order as GetDataFromTBCustomerMaster.
        /// </summary>
        public static bool GetDataFromTBCustomer(string dbconLocal, string tableName, ref DataTable modt)
        {

            SqlConnection mocon = new SqlConnection();
            SqlCommand mocom = new SqlCommand();
            modt = new DataTable("MoniData");
            mocon.ConnectionString = dbconLocal;

            int i = 10; int j = 0;
            while (i > j)
            {
                try
                {
                    using (var adapter = new SqlDataAdapter())
                    {
                        mocom.Connection = mocon;
                        mocom.CommandText = "SELECT CUSTOMERID, CUSTOMER FROM " + tableName + " order by CUSTOMERID;";

                        adapter.SelectCommand = mocom;
                        adapter.Fill(modt);
                        j = i;
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.ToString());
                    System.Threading.Thread.Sleep(600);
                    i = i - 1;
                    continue;
                }
            }

            return i > 0;
        }
        /// <summary>
        /// Loads one part with its file blobs. The row is chosen by ROWID, parsed from selectModel,
        /// together with the part number. The LEFT JOIN keeps the part even when no TM_PARTS_FILES
        /// row matches both keys; FILE1 and FILE2 are then DBNull. The generic columns come back
        /// under their stored names, REMARK1 to REMARK5 and NUMBER1 and NUMBER2, following the
        /// mapping in updatePart.
        /// </summary>
        public static bool GetDataFromTBSelect(string dbconLocal, string tableName, ref DataTable modt, string selectModel, string partno)
        {

            SqlConnection mocon = new SqlConnection();
            SqlCommand mocom = new SqlCommand();
            modt = new DataTable("MoniData");
            mocon.ConnectionString = dbconLocal;
            mocom.Parameters.Add(new SqlParameter("@partno", partno ?? string.Empty));

            int i = 10; int j = 0;
            while (i > j)
            {
                try
                {
                    using (var adapter = new SqlDataAdapter())
                    {
                        mocom.Connection = mocon;
                        // Convert.ToInt32 runs inside the try block. Text that is not a number
                        // throws FormatException, which the catch treats like a database error: it
                        // is logged and retried, and after ten attempts, about six seconds, the
                        // method returns false. A null selectModel converts to 0.
                        mocom.CommandText = "SELECT p.[ROWID] ,p.[PARTID] ,p.[MODEL] ,p.[MODEL_CODE] ,p.[PART_NAME] ,p.[CUST_PART_NAME] ,p.[PART_NUM] ,p.[CUST_PART_NUM] ,p.[QPACK] ,p.[CTIME] ,p.[DRYTIME] ,p.[WETTIME] ,p.[QRLEN] ,p.[CUSTOMERID] ,p.[ENABLE] ,p.[CREATEBY] ,p.[CREATEDATE] ,p.[CREATETIME] ,p.[EDITBY] ,p.[EDITDATE] ,p.[EDITTIME] ,p.[REMARK1] ,p.[REMARK2] ,p.[REMARK3] ,p.[REMARK4] ,p.[REMARK5] ,p.[NUMBER1] ,p.[NUMBER2] ,pf.[FILE1] ,pf.[FILE2] ,p.[SIDE], p.[TYPE], p.[WET_TYPE]  FROM " + tableName + " as p left join TM_PARTS_FILES as pf on p.[ROWID] = pf.[MPROWID] and p.[PART_NUM] = pf.[PART_NUM] where p.ROWID = " + Convert.ToInt32(selectModel) + " and p.[PART_NUM] = @partno;";

                        adapter.SelectCommand = mocom;
                        adapter.Fill(modt);
                        j = i;
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.ToString());
                    System.Threading.Thread.Sleep(600);
                    i = i - 1;
                    continue;
                }
            }

            return i > 0;
        }
        /// <summary>
        /// Builds the listing of printed kanbans joined to their line rows, filtered by inclusive
        /// integer ranges on line DRYTIME and header PRINTDATE. Rows with a 'Cancel' or 'Delete'
        /// status on either table, and lines marked 'NG', are left out. Because those conditions on
        /// L sit in the WHERE clause, a header with no line row does not appear either.
        /// </summary>
        public static bool GetDataFromTBHistoryOKSelect(string dbconLocal, string tableName, ref DataTable modt, int ProductStart, int ProductTo, int PrintStart, int PrintTo, 
                                                            string PartID, string PartNO, string CustomerPartID, string CustomerPartNO, string KBSerial, string PartSerial)
        {

            SqlConnection mocon = new SqlConnection();
            SqlCommand mocom = new SqlCommand();
            modt = new DataTable("MoniData");
            mocon.ConnectionString = dbconLocal;
            mocom.Parameters.Add(new SqlParameter("@PartID", PartID ?? string.Empty));
            mocom.Parameters.Add(new SqlParameter("@PartNO", PartNO ?? string.Empty));
            mocom.Parameters.Add(new SqlParameter("@CustomerPartID", CustomerPartID ?? string.Empty));
            mocom.Parameters.Add(new SqlParameter("@CustomerPartNO", CustomerPartNO ?? string.Empty));
            mocom.Parameters.Add(new SqlParameter("@KBSerial", KBSerial ?? string.Empty));
            mocom.Parameters.Add(new SqlParameter("@PartSerial", PartSerial ?? string.Empty));

            int i = 10; int j = 0;
            while (i > j)
            {
                try
                {
                    using (var adapter = new SqlDataAdapter())
                    {
                        mocom.Connection = mocon;
                        // The aliases become the DataTable column names the caller sees, for
                        // example "1 WAY SERIAL", "PART SERIAL" and "KANBAN". A grid bound to this
                        // table shows those headings, so renaming an alias changes what a reader
                        // of the table must look up.
                        mocom.CommandText = "SELECT H.[PART_ID] ,H.[PART_NAME] ,H.[PART_NUM] ,H.[CUST_PART_NUM] ,H.[MODEL] ,H.[CUST_ID] ,H.[QPACK] ,H.[SERIAL] as [1 WAY SERIAL],H.[FRMSERIAL] as [BEFORE KB SERIAL] ,H.[CURLOCCODE] ,H.[PRINTBY] ,H.[PRINTDATE] ,H.[PRINTTIME] ,L.[DRYTIME] as [MFG DATE],L.[EXPIREDATE] as [EXPIRE DATE],L.[QRSERIAL] as [PART SERIAL], H.[REMARK1] as [PACKAGE TYPE], H.[REMARK4] as [QR Code 2], H.[MODEL_CODE] as [MODEL CODE], H.[REMARK2] as [SIDE], H.[FRMQRKANBAN] as [KANBAN]  FROM " + 
                                                    tableName + " as H left join TT_KANBAN_L as L on H.[KBHROWID] = L.[KBHROWID] where L.[DRYTIME] >= "+ ProductStart + " and L.[DRYTIME] <= "+ProductTo+ " and convert(int,H.[PRINTDATE]) >= "+ PrintStart + " and convert(int,H.[PRINTDATE]) <= " + PrintTo + " and H.[REMARK3] <> 'Cancel' and L.[REMARK3] <> 'Cancel' and H.[REMARK3] <> 'Delete' and L.[REMARK3] <> 'Delete' and L.[REMARK3] <> 'NG' ";
                        // Each optional filter is appended only when its argument is not the empty
                        // string, so passing "" means "any value". The command text is rebuilt
                        // from scratch on every attempt, so retries never stack duplicate
                        // conditions.
                        if(PartID != string.Empty) { mocom.CommandText = mocom.CommandText + " and H.[PART_ID] = @PartID"; }
                        if (PartNO != string.Empty) { mocom.CommandText = mocom.CommandText + " and H.[PART_NUM] = @PartNO"; }
                        if (CustomerPartID != string.Empty) { mocom.CommandText = mocom.CommandText + " and H.[CUST_ID] = @CustomerPartID"; }
                        if (CustomerPartNO != string.Empty) { mocom.CommandText = mocom.CommandText + " and H.[CUST_PART_NUM] = @CustomerPartNO"; }
                        if (KBSerial != string.Empty) { mocom.CommandText = mocom.CommandText + " and H.[SERIAL] = @KBSerial"; }
                        if (PartSerial != string.Empty) { mocom.CommandText = mocom.CommandText + " and L.[QRSERIAL] = @PartSerial"; }
                        // Sorting on the int conversion orders times numerically. As strings,
                        // "90000" would sort after "100000"; as numbers, 90000 comes first.
                        mocom.CommandText = mocom.CommandText + " order by convert(int,H.[PRINTDATE]) asc, convert(int,H.[PRINTTIME]) asc;";

                        adapter.SelectCommand = mocom;
                        adapter.Fill(modt);
                        j = i;
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.ToString());
                    System.Threading.Thread.Sleep(600);
                    i = i - 1;
                    continue;
                }
            }

            return i > 0;
        }
        /// <summary>
        /// Same join, ranges and status exclusions as GetDataFromTBHistoryOKSelect, with two
        /// differences: the only optional filter is the kanban serial, and the result adds KBHROWID
        /// and QRKANBAN. KBHROWID is the key that updateCancelKanban and updateCancelQRScan take.
        /// </summary>
        public static bool GetDataFromTBHistoryDeleteSelect(string dbconLocal, string tableName, ref DataTable modt, int ProductStart, int ProductTo, int PrintStart, int PrintTo,
                                                            string KBSerial)
        {

            SqlConnection mocon = new SqlConnection();
            SqlCommand mocom = new SqlCommand();
            modt = new DataTable("MoniData");
            mocon.ConnectionString = dbconLocal;
            mocom.Parameters.Add(new SqlParameter("@KBSerial", KBSerial ?? string.Empty));

            int i = 10; int j = 0;
            while (i > j)
            {
                try
                {
                    using (var adapter = new SqlDataAdapter())
                    {
                        mocom.Connection = mocon;
                        mocom.CommandText = "SELECT H.[PART_ID] ,H.[KBHROWID], H.[PART_NAME] ,H.[PART_NUM] ,H.[CUST_PART_NUM] ,H.[MODEL] ,H.[CUST_ID] ,H.[QPACK] ,H.[SERIAL] as [1 WAY SERIAL],H.[FRMSERIAL] as [BEFORE KB SERIAL] ,H.[CURLOCCODE] ,H.[PRINTBY] ,H.[PRINTDATE] ,H.[PRINTTIME] ,L.[DRYTIME] as [MFG DATE],L.[EXPIREDATE] as [EXPIRE DATE],L.[QRSERIAL] as [PART SERIAL], H.[REMARK1] as [PACKAGE TYPE], H.[REMARK4] as [QR Code 2], H.[MODEL_CODE] as [MODEL CODE], H.[REMARK2] as [SIDE], H.[FRMQRKANBAN] as [KANBAN], H.[QRKANBAN] as [QRKANBAN]  FROM " +
                                                    tableName + " as H left join TT_KANBAN_L as L on H.[KBHROWID] = L.[KBHROWID] where L.[DRYTIME] >= " + ProductStart + " and L.[DRYTIME] <= " + ProductTo + " and convert(int,H.[PRINTDATE]) >= " + PrintStart + " and convert(int,H.[PRINTDATE]) <= " + PrintTo + " and H.[REMARK3] <> 'Cancel' and L.[REMARK3] <> 'Cancel' and H.[REMARK3] <> 'Delete' and L.[REMARK3] <> 'Delete' and L.[REMARK3] <> 'NG' ";
                        // An empty KBSerial adds no condition and returns every row in the ranges.
                        // A value restricts the result to that header SERIAL.
                        if (KBSerial != string.Empty) { mocom.CommandText = mocom.CommandText + " and H.[SERIAL] = @KBSerial"; }
                        mocom.CommandText = mocom.CommandText + " order by convert(int,H.[PRINTDATE]) asc, convert(int,H.[PRINTTIME]) asc;";

                        adapter.SelectCommand = mocom;
                        adapter.Fill(modt);
                        j = i;
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.ToString());
                    System.Threading.Thread.Sleep(600);
                    i = i - 1;
                    continue;
                }
            }

            return i > 0;
        }
        /// <summary>
        /// Lists history-log entries whose CREATEDATE, read as an int, lies between Start and To
        /// inclusive and whose STATUS begins with "NG". Any status such as "NG" or one that starts
        /// with "NG" qualifies, matching what insertHistoryLog stores. The columns are renamed for
        /// display, and the optional filters follow the empty-string-means-any rule.
        /// </summary>
        public static bool GetDataFromTBHistoryNGSelect(string dbconLocal, string tableName, ref DataTable modt,
                                                            int Start, int To, string PartID, string PartNO, string CustomerPartNO, string PartSerial)
        {

            SqlConnection mocon = new SqlConnection();
            SqlCommand mocom = new SqlCommand();
            modt = new DataTable("MoniData");
            mocon.ConnectionString = dbconLocal;
            mocom.Parameters.Add(new SqlParameter("@PartID", PartID ?? string.Empty));
            mocom.Parameters.Add(new SqlParameter("@PartNO", PartNO ?? string.Empty));
            mocom.Parameters.Add(new SqlParameter("@CustomerPartNO", CustomerPartNO ?? string.Empty));
            mocom.Parameters.Add(new SqlParameter("@PartSerial", PartSerial ?? string.Empty));

            int i = 10; int j = 0;
            while (i > j)
            {
                try
                {
                    using (var adapter = new SqlDataAdapter())
                    {
                        mocom.Connection = mocon;
                        // substring([STATUS],1,2) takes the first two characters. A row with a
                        // NULL STATUS yields NULL, which never equals 'NG', so that row is
                        // excluded.
                        mocom.CommandText = "SELECT [PART_ID] as [PART ID] ,[PART_NUM] as [PART NUMBER] ,[CUST_PART_NUM] as [CUSTOMER PART NUMBER], [PART_NAME] as [PART NAME] ,[PART_SERIAL] as [PART SERIAL] ,[LOGMSG] as [NG MESSEGE],[CREATEBY] as [USER ID] ,[CREATEDATE] as [DATE] ,[CREATETIME] as [TIME]  FROM " +
                                                    tableName + " where convert(int,[CREATEDATE]) >= " + Start + " and convert(int,[CREATEDATE]) <= " + To + " and substring([STATUS],1,2) = 'NG' ";
                        if (PartID != string.Empty) { mocom.CommandText = mocom.CommandText + " and [PART_ID] = @PartID"; }
                        if (PartNO != string.Empty) { mocom.CommandText = mocom.CommandText + " and [PART_NUM] = @PartNO"; }
                        if (CustomerPartNO != string.Empty) { mocom.CommandText = mocom.CommandText + " and [CUST_PART_NUM] = @CustomerPartNO"; }
                        if (PartSerial != string.Empty) { mocom.CommandText = mocom.CommandText + " and [PART_SERIAL] = @PartSerial"; }
                        mocom.CommandText = mocom.CommandText + " order by convert(int,[CREATEDATE]) asc, convert(int,[CREATETIME]) asc ;";

                        adapter.SelectCommand = mocom;
                        adapter.Fill(modt);
                        j = i;
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.ToString());
                    System.Threading.Thread.Sleep(600);
                    i = i - 1;
                    continue;
                }
            }

            return i > 0;
        }
        /// <summary>
        /// Returns the same part-plus-files row shape as GetDataFromTBSelect, but matches on part
        /// number alone. It can therefore return several rows when more than one ROWID carries the
        /// same PART_NUM.
        /// </summary>
        public static bool GetDataFromTBPartNoSelect(string dbconLocal, string tableName, ref DataTable modt, string partno)
        {

            SqlConnection mocon = new SqlConnection();
            SqlCommand mocom = new SqlCommand();
            modt = new DataTable("MoniData");
            mocon.ConnectionString = dbconLocal;
            mocom.Parameters.Add(new SqlParameter("@partno", partno ?? string.Empty));

            int i = 10; int j = 0;
            while (i > j)
            {
                try
                {
                    using (var adapter = new SqlDataAdapter())
                    {
                        mocom.Connection = mocon;
                        mocom.CommandText = "SELECT p.[ROWID] ,p.[PARTID] ,p.[MODEL] ,p.[MODEL_CODE] ,p.[PART_NAME] ,p.[CUST_PART_NAME] ,p.[PART_NUM] ,p.[CUST_PART_NUM] ,p.[QPACK] ,p.[CTIME] ,p.[DRYTIME] ,p.[WETTIME] ,p.[QRLEN] ,p.[CUSTOMERID] ,p.[ENABLE] ,p.[CREATEBY] ,p.[CREATEDATE] ,p.[CREATETIME] ,p.[EDITBY] ,p.[EDITDATE] ,p.[EDITTIME] ,p.[REMARK1] ,p.[REMARK2] ,p.[REMARK3] ,p.[REMARK4] ,p.[REMARK5] ,p.[NUMBER1] ,p.[NUMBER2] ,pf.[FILE1] ,pf.[FILE2] ,p.[SIDE], p.[TYPE], p.[WET_TYPE]  FROM " + tableName + " as p left join TM_PARTS_FILES as pf on p.[ROWID] = pf.[MPROWID] and p.[PART_NUM] = pf.[PART_NUM] where p.[PART_NUM] = @partno;";

                        adapter.SelectCommand = mocom;
                        adapter.Fill(modt);
                        j = i;
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.ToString());
                    System.Threading.Thread.Sleep(600);
                    i = i - 1;
                    continue;
                }
            }

            return i > 0;
        }
        /// <summary>
        /// Reads the header fields of the kanban row or rows whose SERIAL equals the argument. The
        /// result includes REMARK1, REMARK2 and REMARK5 but not the REMARK3 status, so it shows
        /// nothing about whether the row is cancelled.
        /// </summary>
        public static bool GetDataFromTBKanbanHSelect(string dbconLocal, string tableName, ref DataTable modt, string SERIAL)
        {

            SqlConnection mocon = new SqlConnection();
            SqlCommand mocom = new SqlCommand();
            modt = new DataTable("MoniData");
            mocon.ConnectionString = dbconLocal;
            mocom.Parameters.Add(new SqlParameter("@SERIAL", SERIAL ?? string.Empty));

            int i = 10; int j = 0;
            while (i > j)
            {
                try
                {
                    using (var adapter = new SqlDataAdapter())
                    {
                        mocom.Connection = mocon;
                        mocom.CommandText = "SELECT [PART_NUM],[PART_NAME],[MODEL],[MODEL_CODE],[PART_ID],[CUST_ID],[CUST_PART_NUM],[CUST_PART_ID],[CUST_PART_NAME],[DESCRIPTION],[FRMLOCCODE],[CURLOCCODE],[NXTLOCCODE],[SHELF_NUM],[QPACK],[UNIT],[SERIAL],[QRKANBAN],[FRMSERIAL],[FRMQRKANBAN],[KANBANTYPE],[PRINTBY],[PRINTDATE],[PRINTTIME],[REMARK1],[REMARK2],[REMARK5] FROM " + tableName + " where [SERIAL] = @SERIAL; ";

                        adapter.SelectCommand = mocom;
                        adapter.Fill(modt);
                        j = i;
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.ToString());
                    System.Threading.Thread.Sleep(600);
                    i = i - 1;
                    continue;
                }
            }

            return i > 0;
        }
        /// <summary>
        /// Looks up the SERIAL recorded on the line row or rows whose QRSERIAL matches, whatever
        /// their status.
        /// </summary>
        public static bool GetDataFromTBKanbanLSelect(string dbconLocal, string tableName, ref DataTable modt, string SERIAL)
        {

            SqlConnection mocon = new SqlConnection();
            SqlCommand mocom = new SqlCommand();
            modt = new DataTable("MoniData");
            mocon.ConnectionString = dbconLocal;
            mocom.Parameters.Add(new SqlParameter("@SERIAL", SERIAL ?? string.Empty));

            int i = 10; int j = 0;
            while (i > j)
            {
                try
                {
                    using (var adapter = new SqlDataAdapter())
                    {
                        mocom.Connection = mocon;
                        mocom.CommandText = "SELECT [SERIAL] FROM " + tableName + " where [QRSERIAL] = @SERIAL; ";

                        adapter.SelectCommand = mocom;
                        adapter.Fill(modt);
                        j = i;
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.ToString());
                    System.Threading.Thread.Sleep(600);
                    i = i - 1;
                    continue;
                }
            }

            return i > 0;
        }
        /// <summary>
        /// Returns id and firstname for the row whose id equals selectUser in the caller-named
        /// table. The string is compared with id after SQL Server converts it to the column's type.
        /// </summary>
        public static bool GetDataFromTBUserSelect(string dbconLocal, string tableName, ref DataTable modt, string selectUser)
        {

            SqlConnection mocon = new SqlConnection();
            SqlCommand mocom = new SqlCommand();
            modt = new DataTable("MoniData");
            mocon.ConnectionString = dbconLocal;
            mocom.Parameters.Add(new SqlParameter("@selectUser", selectUser ?? string.Empty));

            int i = 10; int j = 0;
            while (i > j)
            {
                try
                {
                    using (var adapter = new SqlDataAdapter())
                    {
                        mocom.Connection = mocon;
                        mocom.CommandText = "SELECT [id] ,[firstname] FROM " + tableName + " where id = @selectUser;";

                        adapter.SelectCommand = mocom;
                        adapter.Fill(modt);
                        j = i;
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.ToString());
                    System.Threading.Thread.Sleep(600);
                    i = i - 1;
                    continue;
                }
            }

            return i > 0;
        }
        /// <summary>
        /// Returns the holiday rows whose holiday_on equals the given DateTime, time of day
        /// included, as in deleteHoliday. An empty result means no such holiday is stored.
        /// </summary>
        public static bool GetDataFromHolidaySelect(string dbconLocal, string tableName, ref DataTable modt, DateTime selectHoliday)
        {

            SqlConnection mocon = new SqlConnection();
            SqlCommand mocom = new SqlCommand();
            modt = new DataTable("MoniData");
            mocon.ConnectionString = dbconLocal;
            mocom.Parameters.Add(new SqlParameter("@selectHoliday", selectHoliday));

            int i = 10; int j = 0;
            while (i > j)
            {
                try
                {
                    using (var adapter = new SqlDataAdapter())
                    {
                        mocom.Connection = mocon;
                        mocom.CommandText = "SELECT [id] ,[holiday_on] FROM " + tableName + " where [holiday_on] = @selectHoliday;";

                        adapter.SelectCommand = mocom;
                        adapter.Fill(modt);
                        j = i;
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.ToString());
                    System.Threading.Thread.Sleep(600);
                    i = i - 1;
                    continue;
                }
            }

            return i > 0;
        }
        /// <summary>
        /// Returns every holiday row, id and holiday_on, in whatever order the server produces,
        /// since no ORDER BY is given.
        /// </summary>
        public static bool GetDataFromHolidayAll(string dbconLocal, string tableName, ref DataTable modt)
        {

            SqlConnection mocon = new SqlConnection();
            SqlCommand mocom = new SqlCommand();
            modt = new DataTable("MoniData");
            mocon.ConnectionString = dbconLocal;

            int i = 10; int j = 0;
            while (i > j)
            {
                try
                {
                    using (var adapter = new SqlDataAdapter())
                    {
                        mocom.Connection = mocon;
                        mocom.CommandText = "SELECT [id] ,[holiday_on] FROM " + tableName + ";";

                        adapter.SelectCommand = mocom;
                        adapter.Fill(modt);
                        j = i;
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.ToString());
                    System.Threading.Thread.Sleep(600);
                    i = i - 1;
                    continue;
                }
            }

            return i > 0;
        }
        /// <summary>
        /// Returns the holidays whose YEAR(holiday_on) equals the given int, which is written into
        /// the SQL as digits.
        /// </summary>
        public static bool GetDataFromHolidaySelectYear(string dbconLocal, string tableName, ref DataTable modt, int selectHolidayYear)
        {

            SqlConnection mocon = new SqlConnection();
            SqlCommand mocom = new SqlCommand();
            modt = new DataTable("MoniData");
            mocon.ConnectionString = dbconLocal;

            int i = 10; int j = 0;
            while (i > j)
            {
                try
                {
                    using (var adapter = new SqlDataAdapter())
                    {
                        mocom.Connection = mocon;
                        mocom.CommandText = "SELECT [id] ,[holiday_on] FROM " + tableName + " where YEAR([holiday_on]) = " + selectHolidayYear + ";";

                        adapter.SelectCommand = mocom;
                        adapter.Fill(modt);
                        j = i;
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.ToString());
                    System.Threading.Thread.Sleep(600);
                    i = i - 1;
                    continue;
                }
            }

            return i > 0;
        }
        /// <summary>
        /// Totals hours per day for one user. Rows with spent_on from dateFirst to dateLast
        /// inclusive and user_id equal to strID are grouped by user and day. Example: entries of
        /// 2.5 and 3 hours on the same day come back as one row with hours 5.5. Days with no entry
        /// produce no row.
        /// </summary>
        public static bool GetDataFromTBTimeSelect(string dbconLocal, string tableName, ref DataTable modt, string dateFirst, string dateLast, string strID)
        {

            SqlConnection mocon = new SqlConnection();
            SqlCommand mocom = new SqlCommand();
            modt = new DataTable("MoniData");
            mocon.ConnectionString = dbconLocal;
            mocom.Parameters.Add(new SqlParameter("@dateFirst", dateFirst ?? string.Empty));
            mocom.Parameters.Add(new SqlParameter("@dateLast", dateLast ?? string.Empty));
            mocom.Parameters.Add(new SqlParameter("@strID", strID ?? string.Empty));

            int i = 10; int j = 0;
            while (i > j)
            {
                try
                {
                    using (var adapter = new SqlDataAdapter())
                    {
                        mocom.Connection = mocon;
                        mocom.CommandText = "SELECT [user_id] ,sum([hours]) as hours, [spent_on] FROM " + tableName + " where spent_on >= @dateFirst and spent_on <= @dateLast and user_id = @strID group by user_id, spent_on;";

                        adapter.SelectCommand = mocom;
                        adapter.Fill(modt);
                        j = i;
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.ToString());
                    System.Threading.Thread.Sleep(600);
                    i = i - 1;
                    continue;
                }
            }

            return i > 0;
        }
        /// <summary>
        /// Lists id and due_date for rows assigned to strID that are due on or before dateLast and
        /// whose status_id is neither 5 nor 6, earliest due date first. Rows with a NULL due_date
        /// never pass the &lt;= test and are left out.
        /// </summary>
        public static bool GetDataFromTBissuesSelect(string dbconLocal, string tableName, ref DataTable modt, string dateFirst, string dateLast, string strID)
        {

            SqlConnection mocon = new SqlConnection();
            SqlCommand mocom = new SqlCommand();
            modt = new DataTable("MoniData");
            mocon.ConnectionString = dbconLocal;
            mocom.Parameters.Add(new SqlParameter("@dateLast", dateLast ?? string.Empty));
            mocom.Parameters.Add(new SqlParameter("@strID", strID ?? string.Empty));

            int i = 10; int j = 0;
            while (i > j)
            {
                try
                {
                    using (var adapter = new SqlDataAdapter())
                    {
                        mocom.Connection = mocon;
                        mocom.CommandText = "SELECT [id] ,[due_date] FROM " + tableName + " where [due_date] <= @dateLast and [assigned_to_id] = @strID and [status_id] <> 5 and [status_id] <> 6 order by [due_date] asc;";

                        adapter.SelectCommand = mocom;
                        adapter.Fill(modt);
                        j = i;
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.ToString());
                    System.Threading.Thread.Sleep(600);
                    i = i - 1;
                    continue;
                }
            }

            return i > 0;
        }
        /// <summary>
        /// Lists id, firstname and start_on for rows where status_check is 1 and firstname is
        /// neither empty nor 'Redmine'. A NULL firstname also drops out, because &lt;&gt;
        /// comparisons with NULL are never true.
        /// </summary>
        public static bool GetDataFromTBUserSelectAll(string dbconLocal, string tableName, ref DataTable modt)
        {

            SqlConnection mocon = new SqlConnection();
            SqlCommand mocom = new SqlCommand();
            modt = new DataTable("MoniData");
            mocon.ConnectionString = dbconLocal;

            int i = 10; int j = 0;
            while (i > j)
            {
                try
                {
                    using (var adapter = new SqlDataAdapter())
                    {
                        mocom.Connection = mocon;
                        mocom.CommandText = "SELECT [id] ,[firstname], [start_on] FROM " + tableName + " where firstname <> '' and firstname <> 'Redmine' and [status_check] = 1;";

                        adapter.SelectCommand = mocom;
                        adapter.Fill(modt);
                        j = i;
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.ToString());
                    System.Threading.Thread.Sleep(600);
                    i = i - 1;
                    continue;
                }
            }

            return i > 0;
        }
        /// <summary>
        /// Returns ROWID, CUSTOMERID and CUSTOMER for the customer whose id matches. An empty
        /// result tells the caller that the id is free.
        /// </summary>
        public static bool GetDataFromTBCustomerSelect(string dbconLocal, string tableName, ref DataTable modt, string selectCustomer)
        {

            SqlConnection mocon = new SqlConnection();
            SqlCommand mocom = new SqlCommand();
            modt = new DataTable("MoniData");
            mocon.ConnectionString = dbconLocal;
            mocom.Parameters.Add(new SqlParameter("@selectCustomer", selectCustomer ?? string.Empty));

            int i = 10; int j = 0;
            while (i > j)
            {
                try
                {
                    using (var adapter = new SqlDataAdapter())
                    {
                        mocom.Connection = mocon;
                        mocom.CommandText = "SELECT [ROWID] ,[CUSTOMERID] ,[CUSTOMER] FROM " + tableName + " where CUSTOMERID = @selectCustomer;";

                        adapter.SelectCommand = mocom;
                        adapter.Fill(modt);
                        j = i;
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.ToString());
                    System.Threading.Thread.Sleep(600);
                    i = i - 1;
                    continue;
                }
            }

            return i > 0;
        }
        /// <summary>
        /// Returns at most one header row: the most recently edited row that is not 'Cancel'. With
        /// a non-empty kanban it searches only that kanban's rows. With an empty string it searches
        /// across all kanbans. EDITDATE and EDITTIME are ordered as stored, not converted to
        /// numbers.
        /// </summary>
        public static bool GetDataFromTBTT_KANBAN_HSelect_Finish(string dbconLocal, string tableName, ref DataTable modt, string kanban)
        {

            SqlConnection mocon = new SqlConnection();
            SqlCommand mocom = new SqlCommand();
            modt = new DataTable("MoniData");
            mocon.ConnectionString = dbconLocal;
            mocom.Parameters.Add(new SqlParameter("@kanban", kanban ?? string.Empty));

            int i = 10; int j = 0;
            while (i > j)
            {
                try
                {
                    using (var adapter = new SqlDataAdapter())
                    {
                        mocom.Connection = mocon;
                        
                            // The branch is chosen again on every attempt, and the @kanban
                            // parameter stays on the command even when the chosen text does not
                            // use it; SQL Server accepts unused parameters.
                            if(kanban != string.Empty)
                            {
                                mocom.CommandText = "SELECT TOP(1) [FRMQRKANBAN], [REMARK3], [KBHROWID], [CREATEDATE] FROM " + tableName + " where [FRMQRKANBAN] = @kanban and [REMARK3] <> 'Cancel' order by [EDITDATE] desc, [EDITTIME] desc;";
                            }
                            else
                            {
                                mocom.CommandText = "SELECT TOP(1) [FRMQRKANBAN], [REMARK3], [KBHROWID], [CREATEDATE] FROM " + tableName + " where [REMARK3] <> 'Cancel' order by [EDITDATE] desc, [EDITTIME] desc;";
                            }

                        adapter.SelectCommand = mocom;
                        adapter.Fill(modt);
                        j = i;
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.ToString());
                    System.Threading.Thread.Sleep(600);
                    i = i - 1;
                    continue;
                }
            }

            return i > 0;
        }
        /// <summary>
        /// Returns at most one header row: the most recently created row whose REMARK3 is 'Packing'
        /// or 'Printed', within a fixed CREATEDATE lower bound.
        /// </summary>
        public static bool GetDataFromTBTT_KANBAN_HSelect_Status(string dbconLocal, string tableName, ref DataTable modt)
        {

            SqlConnection mocon = new SqlConnection();
            SqlCommand mocom = new SqlCommand();
            modt = new DataTable("MoniData");
            mocon.ConnectionString = dbconLocal;

            int i = 10; int j = 0;
            while (i > j)
            {
                try
                {
                    using (var adapter = new SqlDataAdapter())
                    {
                        mocom.Connection = mocon;
                        
                        mocom.CommandText = "SELECT TOP(1) [FRMQRKANBAN], [REMARK3], [KBHROWID], [CREATEDATE] FROM " + tableName + " where (REMARK3 = 'Packing' or REMARK3 = 'Printed') and CREATEDATE >= '20230727' order by [CREATEDATE] desc, [CREATETIME] desc;";

                        adapter.SelectCommand = mocom;
                        adapter.Fill(modt);
                        j = i;
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.ToString());
                    System.Threading.Thread.Sleep(600);
                    i = i - 1;
                    continue;
                }
            }

            return i > 0;
        }
        /// <summary>
        /// Returns the most recently edited header row of any kanban and any status, including
        /// cancelled ones. An empty table gives an empty result.
        /// </summary>
        public static bool GetDataFromTBTT_KANBAN_HSelect_StatusTop1(string dbconLocal, string tableName, ref DataTable modt)
        {

            SqlConnection mocon = new SqlConnection();
            SqlCommand mocom = new SqlCommand();
            modt = new DataTable("MoniData");
            mocon.ConnectionString = dbconLocal;

            int i = 10; int j = 0;
            while (i > j)
            {
                try
                {
                    using (var adapter = new SqlDataAdapter())
                    {
                        mocom.Connection = mocon;
                        
                        mocom.CommandText = "SELECT TOP(1) [FRMQRKANBAN], [REMARK3], [KBHROWID], [CREATEDATE] FROM " + tableName + " order by [EDITDATE] desc, [EDITTIME] desc;"; 

                        adapter.SelectCommand = mocom;
                        adapter.Fill(modt);
                        j = i;
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.ToString());
                    System.Threading.Thread.Sleep(600);
                    i = i - 1;
                    continue;
                }
            }

            return i > 0;
        }
        /// <summary>
        /// Returns the most recently created header row belonging to a kanban other than the one
        /// given. The caller can use it to see which kanban was handled before the current one.
        /// </summary>
        public static bool GetDataFromTBTT_KANBAN_HSelect_Finish_Top(string dbconLocal, string tableName, ref DataTable modt, string kanban)
        {

            SqlConnection mocon = new SqlConnection();
            SqlCommand mocom = new SqlCommand();
            modt = new DataTable("MoniData");
            mocon.ConnectionString = dbconLocal;
            mocom.Parameters.Add(new SqlParameter("@kanban", kanban ?? string.Empty));

            int i = 10; int j = 0;
            while (i > j)
            {
                try
                {
                    using (var adapter = new SqlDataAdapter())
                    {
                        mocom.Connection = mocon;

                        mocom.CommandText = "SELECT TOP(1) [FRMQRKANBAN], [REMARK3], [KBHROWID], [CREATEDATE] FROM " + tableName + " where [FRMQRKANBAN] <> @kanban order by [CREATEDATE] desc, [CREATETIME] desc;";

                        adapter.SelectCommand = mocom;
                        adapter.Fill(modt);
                        j = i;
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.ToString());
                    System.Threading.Thread.Sleep(600);
                    i = i - 1;
                    continue;
                }
            }

            return i > 0;
        }
        /// <summary>
        /// Lists each kanban that has at least one header row in 'HoldPrinted' or 'HoldPacking',
        /// once per kanban thanks to the GROUP BY, in ascending order.
        /// </summary>
        public static bool GetDataFromTBTT_KANBAN_HSelect_Hold(string dbconLocal, string tableName, ref DataTable modt)
        {

            SqlConnection mocon = new SqlConnection();
            SqlCommand mocom = new SqlCommand();
            modt = new DataTable("MoniData");
            mocon.ConnectionString = dbconLocal;

            int i = 10; int j = 0;
            while (i > j)
            {
                try
                {
                    using (var adapter = new SqlDataAdapter())
                    {
                        mocom.Connection = mocon;
                        mocom.CommandText = "SELECT [FRMQRKANBAN] FROM " + tableName + " where [REMARK3] = 'HoldPrinted' or [REMARK3] = 'HoldPacking' group by FRMQRKANBAN order by [FRMQRKANBAN] ;";

                        adapter.SelectCommand = mocom;
                        adapter.Fill(modt);
                        j = i;
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.ToString());
                    System.Threading.Thread.Sleep(600);
                    i = i - 1;
                    continue;
                }
            }

            return i > 0;
        }
        /// <summary>
        /// Returns FRMQRKANBAN and KBHROWID for today's non-cancelled header rows of one kanban,
        /// limited to the half of the day the clock is in at the moment of the call.
        /// </summary>
        public static bool GetDataFromTBTT_KANBAN_HSelect(string dbconLocal, string tableName, ref DataTable modt, string selectFRMQRKANBAN)
        {

            SqlConnection mocon = new SqlConnection();
            SqlCommand mocom = new SqlCommand();
            modt = new DataTable("MoniData");
            mocon.ConnectionString = dbconLocal;
            mocom.Parameters.Add(new SqlParameter("@selectFRMQRKANBAN", selectFRMQRKANBAN ?? string.Empty));

            int i = 10; int j = 0;
            while (i > j)
            {
                try
                {
                    using (var adapter = new SqlDataAdapter())
                    {
                        mocom.Connection = mocon;

                        string timenow = DateTime.Now.ToString("HHmmss");
                        // HHmmss read as an int compares like a time of day. At 13:05:00 the value
                        // is 130500, which is above 120000, so only rows created after noon
                        // qualify. At exactly 12:00:00 the value equals 120000, so the morning
                        // branch with <= runs instead.
                        if (Convert.ToInt32(timenow) > 120000)
                        {
                            //after noon
                            mocom.CommandText = "SELECT [FRMQRKANBAN], [KBHROWID]  FROM " + tableName + " where FRMQRKANBAN = @selectFRMQRKANBAN and REMARK3 <> 'Cancel' and CREATEDATE = '" + DateTime.Now.ToString("yyyyMMdd") + "' and cast(CREATETIME as int) > 120000 ;";
                        }
                        else
                        {
                            mocom.CommandText = "SELECT [FRMQRKANBAN], [KBHROWID]  FROM " + tableName + " where FRMQRKANBAN = @selectFRMQRKANBAN and REMARK3 <> 'Cancel' and CREATEDATE = '" + DateTime.Now.ToString("yyyyMMdd") + "' and cast(CREATETIME as int) <= 120000 ;";

                        }

                        adapter.SelectCommand = mocom;
                        adapter.Fill(modt);
                        j = i;
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.ToString());
                    System.Threading.Thread.Sleep(600);
                    i = i - 1;
                    continue;
                }
            }

            return i > 0;
        }
        /// <summary>
        /// Returns the rows of one kanban that are neither 'Cancel' nor 'Finish', from its lowest
        /// 'Printed' or 'Packing' KBHROWID upward. When the kanban has no row in either status, the
        /// subquery's MIN is NULL, the comparison is never true and the result is empty.
        /// </summary>
        public static bool GetDataFromTBTT_KANBAN_HSelect_Temp(string dbconLocal, string tableName, ref DataTable modt, string selectFRMQRKANBAN)
        {

            SqlConnection mocon = new SqlConnection();
            SqlCommand mocom = new SqlCommand();
            modt = new DataTable("MoniData");
            mocon.ConnectionString = dbconLocal;
            mocom.Parameters.Add(new SqlParameter("@selectFRMQRKANBAN", selectFRMQRKANBAN ?? string.Empty));

            int i = 10; int j = 0;
            while (i > j)
            {
                try
                {
                    using (var adapter = new SqlDataAdapter())
                    {
                        mocom.Connection = mocon;

                        string timenow = DateTime.Now.ToString("HHmmss");
                        mocom.CommandText = "SELECT [FRMQRKANBAN], [KBHROWID]  FROM " + tableName + " where FRMQRKANBAN = @selectFRMQRKANBAN and REMARK3 <> 'Cancel' and REMARK3 <> 'Finish' and CREATEDATE >= '20230727' and  (KBHROWID >= (SELECT MIN(KBHROWID) AS Expr1 FROM TT_KANBAN_H AS TT_KANBAN_H_1 WHERE FRMQRKANBAN = @selectFRMQRKANBAN and ((REMARK3 = 'Printed') or (REMARK3 = 'Packing')) )) ;";

                        adapter.SelectCommand = mocom;
                        adapter.Fill(modt);
                        j = i;
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.ToString());
                    System.Threading.Thread.Sleep(600);
                    i = i - 1;
                    continue;
                }
            }

            return i > 0;
        }
        /// <summary>
        /// Returns today's header rows of one kanban whose REMARK3 is 'PrintedH' or 'PackingH'.
        /// "Today" is taken from the local clock, in yyyyMMdd form, at each attempt.
        /// </summary>
        public static bool GetDataFromTBTT_KANBAN_HSelect_TempH(string dbconLocal, string tableName, ref DataTable modt, string selectFRMQRKANBAN)
        {

            SqlConnection mocon = new SqlConnection();
            SqlCommand mocom = new SqlCommand();
            modt = new DataTable("MoniData");
            mocon.ConnectionString = dbconLocal;
            mocom.Parameters.Add(new SqlParameter("@selectFRMQRKANBAN", selectFRMQRKANBAN ?? string.Empty));

            int i = 10; int j = 0;
            while (i > j)
            {
                try
                {
                    using (var adapter = new SqlDataAdapter())
                    {
                        mocom.Connection = mocon;

                        string timenow = DateTime.Now.ToString("HHmmss");
                        mocom.CommandText = "SELECT [FRMQRKANBAN], [KBHROWID]  FROM " + tableName + " where FRMQRKANBAN = @selectFRMQRKANBAN and (REMARK3 = 'PrintedH' or REMARK3 = 'PackingH') and CREATEDATE = '" + DateTime.Now.ToString("yyyyMMdd") + "' ;";

                        adapter.SelectCommand = mocom;
                        adapter.Fill(modt);
                        j = i;
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.ToString());
                    System.Threading.Thread.Sleep(600);
                    i = i - 1;
                    continue;
                }
            }

            return i > 0;
        }
        /// <summary>
        /// Same half-day split as GetDataFromTBTT_KANBAN_HSelect, but keeps only rows already
        /// marked 'Finish'. The 'Cancel' test adds nothing once REMARK3 must equal 'Finish'.
        /// </summary>
        public static bool GetDataFromTBTT_KANBAN_HSelect_Finish_Half(string dbconLocal, string tableName, ref DataTable modt, string selectFRMQRKANBAN)
        {

            SqlConnection mocon = new SqlConnection();
            SqlCommand mocom = new SqlCommand();
            modt = new DataTable("MoniData");
            mocon.ConnectionString = dbconLocal;
            mocom.Parameters.Add(new SqlParameter("@selectFRMQRKANBAN", selectFRMQRKANBAN ?? string.Empty));

            int i = 10; int j = 0;
            while (i > j)
            {
                try
                {
                    using (var adapter = new SqlDataAdapter())
                    {
                        mocom.Connection = mocon;

                        string timenow = DateTime.Now.ToString("HHmmss");
                        // The noon split works as in GetDataFromTBTT_KANBAN_HSelect: after
                        // 12:00:00 it reads rows with CREATETIME above 120000, otherwise rows at
                        // or below it.
                        if (Convert.ToInt32(timenow) > 120000)
                        {
                            //after noon
                            mocom.CommandText = "SELECT [FRMQRKANBAN], [KBHROWID]  FROM " + tableName + " where FRMQRKANBAN = @selectFRMQRKANBAN and REMARK3 <> 'Cancel' and CREATEDATE = '" + DateTime.Now.ToString("yyyyMMdd") + "' and cast(CREATETIME as int) > 120000 and [REMARK3] = 'Finish';";
                        }
                        else
                        {
                            mocom.CommandText = "SELECT [FRMQRKANBAN], [KBHROWID]  FROM " + tableName + " where FRMQRKANBAN = @selectFRMQRKANBAN and REMARK3 <> 'Cancel' and CREATEDATE = '" + DateTime.Now.ToString("yyyyMMdd") + "' and cast(CREATETIME as int) <= 120000 and [REMARK3] = 'Finish';";

                        }

                        adapter.SelectCommand = mocom;
                        adapter.Fill(modt);
                        j = i;
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.ToString());
                    System.Threading.Thread.Sleep(600);
                    i = i - 1;
                    continue;
                }
            }

            return i > 0;
        }
        /// <summary>
        /// Returns every header row of one kanban that is in either Hold status, with its REMARK3,
        /// so the caller can tell which Hold form each row is in. These are the rows
        /// updatePackingHoldKanban can move back.
        /// </summary>
        public static bool GetDataFromTBTT_KANBAN_HSelectHold(string dbconLocal, string tableName, ref DataTable modt, string selectFRMQRKANBAN)
        {

            SqlConnection mocon = new SqlConnection();
            SqlCommand mocom = new SqlCommand();
            modt = new DataTable("MoniData");
            mocon.ConnectionString = dbconLocal;
            mocom.Parameters.Add(new SqlParameter("@selectFRMQRKANBAN", selectFRMQRKANBAN ?? string.Empty));

            int i = 10; int j = 0;
            while (i > j)
            {
                try
                {
                    using (var adapter = new SqlDataAdapter())
                    {
                        mocom.Connection = mocon;

                        string timenow = DateTime.Now.ToString("HHmmss");
                        // The N prefix makes the literals nvarchar, so the comparison stays in
                        // Unicode when REMARK3 is an nvarchar column.
                        mocom.CommandText = "SELECT [FRMQRKANBAN], [KBHROWID], [REMARK3]  FROM " + tableName + " where FRMQRKANBAN = @selectFRMQRKANBAN and (REMARK3 = N'HoldPacking' or REMARK3 = N'HoldPrinted');";

                        adapter.SelectCommand = mocom;
                        adapter.Fill(modt);
                        j = i;
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.ToString());
                    System.Threading.Thread.Sleep(600);
                    i = i - 1;
                    continue;
                }
            }

            return i > 0;
        }
        /// <summary>
        /// Returns every header row of one kanban that is not 'Cancel', with its id and status,
        /// within a fixed CREATEDATE lower bound. Each returned KBHROWID can be passed to
        /// updateCancelKanban.
        /// </summary>
        public static bool GetDataFromTBTT_KANBAN_HSelect_Cancel(string dbconLocal, string tableName, ref DataTable modt, string selectFRMQRKANBAN, string strCreateDate)
        {

            SqlConnection mocon = new SqlConnection();
            SqlCommand mocom = new SqlCommand();
            modt = new DataTable("MoniData");
            mocon.ConnectionString = dbconLocal;
            mocom.Parameters.Add(new SqlParameter("@selectFRMQRKANBAN", selectFRMQRKANBAN ?? string.Empty));

            int i = 10; int j = 0;
            while (i > j)
            {
                try
                {
                    using (var adapter = new SqlDataAdapter())
                    {
                        mocom.Connection = mocon;

                        string timenow = DateTime.Now.ToString("HHmmss");
                        mocom.CommandText = "SELECT [FRMQRKANBAN], [KBHROWID], [REMARK3]  FROM " + tableName + " where FRMQRKANBAN = @selectFRMQRKANBAN and REMARK3 <> 'Cancel' and  CREATEDATE >= '20230727' ; ";

                        adapter.SelectCommand = mocom;
                        adapter.Fill(modt);
                        j = i;
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.ToString());
                    System.Threading.Thread.Sleep(600);
                    i = i - 1;
                    continue;
                }
            }

            return i > 0;
        }
        /// <summary>
        /// Returns only the header row with the highest KBHROWID for this kanban, whatever its
        /// status, so the caller sees the kanban's latest state. An unknown kanban gives an empty
        /// table.
        /// </summary>
        public static bool GetDataFromTBTT_KANBAN_HSelect_Packing(string dbconLocal, string tableName, ref DataTable modt, string selectFRMQRKANBAN)
        {

            SqlConnection mocon = new SqlConnection();
            SqlCommand mocom = new SqlCommand();
            modt = new DataTable("MoniData");
            mocon.ConnectionString = dbconLocal;
            mocom.Parameters.Add(new SqlParameter("@selectFRMQRKANBAN", selectFRMQRKANBAN ?? string.Empty));

            int i = 10; int j = 0;
            while (i > j)
            {
                try
                {
                    using (var adapter = new SqlDataAdapter())
                    {
                        mocom.Connection = mocon;

                        string timenow = DateTime.Now.ToString("HHmmss");
                        mocom.CommandText = "SELECT TOP (1) [FRMQRKANBAN], [KBHROWID], [REMARK3]  FROM " + tableName + " where FRMQRKANBAN = @selectFRMQRKANBAN Order by [KBHROWID] desc  ; ";

                        adapter.SelectCommand = mocom;
                        adapter.Fill(modt);
                        j = i;
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.ToString());
                    System.Threading.Thread.Sleep(600);
                    i = i - 1;
                    continue;
                }
            }

            return i > 0;
        }
        /// <summary>
        /// Returns the matching QRSERIAL when a line with that serial exists and is neither
        /// 'Cancel' nor 'Delete'. A non-empty result means the scanned code is already in use; an
        /// empty one means it is free or only held by cancelled or deleted lines.
        /// </summary>
        public static bool GetDataFromTBTT_KANBAN_LSelect(string dbconLocal, string tableName, ref DataTable modt, string selectQRScan)
        {

            SqlConnection mocon = new SqlConnection();
            SqlCommand mocom = new SqlCommand();
            modt = new DataTable("MoniData");
            mocon.ConnectionString = dbconLocal;
            mocom.Parameters.Add(new SqlParameter("@selectQRScan", selectQRScan ?? string.Empty));

            int i = 10; int j = 0;
            while (i > j)
            {
                try
                {
                    using (var adapter = new SqlDataAdapter())
                    {
                        mocom.Connection = mocon;

                        mocom.CommandText = "SELECT [QRSERIAL]  FROM " + tableName + " where QRSERIAL = @selectQRScan and REMARK3 <> 'Cancel' and REMARK3 <> 'Delete';";

                        adapter.SelectCommand = mocom;
                        adapter.Fill(modt);
                        j = i;
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.ToString());
                    System.Threading.Thread.Sleep(600);
                    i = i - 1;
                    continue;
                }
            }

            return i > 0;
        }
        /// <summary>
        /// Lists the live lines of one header row, meaning those neither 'Cancel' nor 'Delete'. The
        /// header id arrives as a string and SQL Server converts it for the KBHROWID comparison.
        /// Lines are ordered by KBLROWID, so they come back in the order they were inserted when
        /// that id increases with each insert.
        /// </summary>
        public static bool GetDataFromTBTT_KANBAN_L_ID(string dbconLocal, string tableName, ref DataTable modt, string strID)
        {

            SqlConnection mocon = new SqlConnection();
            SqlCommand mocom = new SqlCommand();
            modt = new DataTable("MoniData");
            mocon.ConnectionString = dbconLocal;
            mocom.Parameters.Add(new SqlParameter("@strID", strID ?? string.Empty));

            int i = 10; int j = 0;
            while (i > j)
            {
                try
                {
                    using (var adapter = new SqlDataAdapter())
                    {
                        mocom.Connection = mocon;

                        mocom.CommandText = "SELECT [QRSERIAL], [DRYTIME], [EXPIREDATE]  FROM " + tableName + " where KBHROWID = @strID and REMARK3 <> 'Cancel' and REMARK3 <> 'Delete' order by KBLROWID;";

                        adapter.SelectCommand = mocom;
                        adapter.Fill(modt);
                        j = i;
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.ToString());
                    System.Threading.Thread.Sleep(600);
                    i = i - 1;
                    continue;
                }
            }

            return i > 0;
        }
        /// <summary>
        /// Returns one row with one unnamed column holding the largest ROWID. On an empty table the
        /// value is DBNull, so the caller must check for it before converting.
        /// </summary>
        public static bool GetDataFromTBSelectMaxID(string dbconLocal, string tableName, ref DataTable modt)
        {

            SqlConnection mocon = new SqlConnection();
            SqlCommand mocom = new SqlCommand();
            modt = new DataTable("MoniData");
            mocon.ConnectionString = dbconLocal;

            int i = 10; int j = 0;
            while (i > j)
            {
                try
                {
                    using (var adapter = new SqlDataAdapter())
                    {
                        mocom.Connection = mocon;
                        mocom.CommandText = "SELECT Max(ROWID) FROM " + tableName + " ;";

                        adapter.SelectCommand = mocom;
                        adapter.Fill(modt);
                        j = i;
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.ToString());
                    System.Threading.Thread.Sleep(600);
                    i = i - 1;
                    continue;
                }
            }

            return i > 0;
        }
        /// <summary>
        /// Same shape as GetDataFromTBSelectMaxID but for KBHROWID: one row, one unnamed column,
        /// DBNull when the table has no header rows.
        /// </summary>
        public static bool GetDataFromTBSelectTT_KANBAN_HMaxID(string dbconLocal, string tableName, ref DataTable modt)
        {

            SqlConnection mocon = new SqlConnection();
            SqlCommand mocom = new SqlCommand();
            modt = new DataTable("MoniData");
            mocon.ConnectionString = dbconLocal;

            int i = 10; int j = 0;
            while (i > j)
            {
                try
                {
                    using (var adapter = new SqlDataAdapter())
                    {
                        mocom.Connection = mocon;
                        mocom.CommandText = "SELECT Max(KBHROWID) FROM " + tableName + " ;";

                        adapter.SelectCommand = mocom;
                        adapter.Fill(modt);
                        j = i;
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.ToString());
                    System.Threading.Thread.Sleep(600);
                    i = i - 1;
                    continue;
                }
            }

            return i > 0;
        }
        /// <summary>
        /// Existence check for a user id: the table has one row when USERID is taken and is empty
        /// when it is free. insertUser does no such check itself.
        /// </summary>
        public static bool GetDataFromTBSelectUser(string dbconLocal, string tableName, ref DataTable modt, string userID)
        {

            SqlConnection mocon = new SqlConnection();
            SqlCommand mocom = new SqlCommand();
            modt = new DataTable("MoniData");
            mocon.ConnectionString = dbconLocal;
            mocom.Parameters.Add(new SqlParameter("@userID", userID ?? string.Empty));

            int i = 10; int j = 0;
            while (i > j)
            {
                try
                {
                    using (var adapter = new SqlDataAdapter())
                    {
                        mocom.Connection = mocon;
                        mocom.CommandText = "SELECT USERID FROM " + tableName + " where USERID = @userID; ";

                        adapter.SelectCommand = mocom;
                        adapter.Fill(modt);
                        j = i;
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.ToString());
                    System.Threading.Thread.Sleep(600);
                    i = i - 1;
                    continue;
                }
            }

            return i > 0;
        }
    }
}
