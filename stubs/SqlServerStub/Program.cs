// Stand-in for Microsoft SQL Server, for tests and the example only: it is not a database server.
// It speaks the part of the TDS protocol that System.Data.SqlClient under Mono uses, on 127.0.0.1
// and without encryption, and hands every statement to SQLite (Microsoft.Data.Sqlite) after
// translating the T-SQL that SQLite lacks. The schema files named on the command line are run first.
// Usage: SqlServerStub <port> <database file> [schema file]...

using System.Net;
using System.Net.Sockets;
using Microsoft.Data.Sqlite;

namespace SqlServerStub
{
    static class Program
    {
        static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("usage: SqlServerStub <port> <database file> [schema file]...");
                return 2;
            }

            int port = int.Parse(args[0]);
            string connectionString = new SqliteConnectionStringBuilder
            {
                DataSource = args[1],
                DefaultTimeout = 30,
                Pooling = false,
            }.ToString();

            var translator = new TSqlTranslator();
            using (var setup = new SqliteConnection(connectionString))
            {
                setup.Open();
                Execute(setup, "PRAGMA journal_mode=WAL;");
                foreach (string schemaFile in args.Skip(2))
                {
                    Execute(setup, translator.Translate(File.ReadAllText(schemaFile)));
                }
                translator.LoadDateColumns(setup);
            }

            var listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Console.WriteLine("SqlServerStub listening on 127.0.0.1:" + port);
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                var session = new TdsSession(client, connectionString, translator);
                new Thread(session.Run) { IsBackground = true }.Start();
            }
        }

        static void Execute(SqliteConnection connection, string sql)
        {
            using (var command = connection.CreateCommand())
            {
                command.CommandText = sql;
                command.ExecuteNonQuery();
            }
        }
    }
}
