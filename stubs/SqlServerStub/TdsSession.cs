/*
 * Answers one client of the SQL Server stub. Run reads each TDS message, joining its packets,
 * dispatches on the message type, and sends back what a TokenWriter built, split into packets of
 * PacketSize. Login opens the SQLite connection that Batch, Rpc and TransactionRequest then use.
 * RunSql turns SQLite result sets into column metadata, rows and DONE tokens through Column and
 * TokenWriter, while PayloadReader decodes request headers and RPC parameters.
 */
using System.Buffers.Binary;
using System.Globalization;
using System.Net.Sockets;
using System.Text;
using Microsoft.Data.Sqlite;

namespace SqlServerStub
{
    /// <summary>
    /// One client connection: reads its TDS messages and answers them, with its own SQLite
    /// connection behind it.
    /// </summary>
    class TdsSession
    {
        const int PacketSize = 4096;
        /// <summary>
        /// Every error is sent with this number, unlike SQL Server, which gives each error its own
        /// number.
        /// </summary>
        const int UserError = 50000;
        const ushort CommandSelect = 0xC1;
        const ushort CommandOther = 0xC5;
        const byte Done = 0xFD;
        const byte DoneInProc = 0xFF;
        const ushort DoneMore = 0x01;
        const ushort DoneError = 0x02;
        const ushort DoneCount = 0x10;
        const ushort DoneAttention = 0x20;
        const ushort ExecuteSqlProcedure = 10;

        static long lastTransactionId;

        readonly TcpClient client;
        readonly NetworkStream stream;
        readonly string connectionString;
        readonly TSqlTranslator translator;
        SqliteConnection database;
        long transactionId;

        public TdsSession(TcpClient client, string connectionString, TSqlTranslator translator)
        {
            this.client = client;
            this.stream = client.GetStream();
            this.connectionString = connectionString;
            this.translator = translator;
        }

        public void Run()
        {
            try
            {
                byte type;
                byte status;
                byte[] message;
                while (ReadMessage(out type, out status, out message))
                {
                    // A pooled connection handed out again starts as a new session.
                    if ((status & 0x08) != 0 && transactionId != 0)
                    {
                        // Unlike SQL Server, which resets the whole session state, the stub only
                        // rolls back an open transaction when a connection is reset.
                        Execute("ROLLBACK;");
                        transactionId = 0;
                    }
                    var response = new TokenWriter();
                    switch (type)
                    {
                        case 0x12:
                            PreLogin(response);
                            break;
                        case 0x10:
                            Login(response);
                            break;
                        case 0x01:
                            Batch(message, response);
                            break;
                        case 0x03:
                            Rpc(message, response);
                            break;
                        case 0x0E:
                            TransactionRequest(message, response);
                            break;
                        case 0x06:
                            response.Done(Done, DoneAttention, 0, 0);
                            break;
                        default:
                            // Message types that SQL Server accepts but the stub does not, such as
                            // bulk load, get this error.
                            response.Error(UserError, "Unsupported TDS message type 0x" + type.ToString("X2") + ".");
                            response.Done(Done, DoneError, 0, 0);
                            break;
                    }
                    Send(response.ToArray());
                }
            }
            catch (IOException)
            {
            }
            finally
            {
                database?.Dispose();
                client.Close();
            }
        }

        /// <summary>
        /// Unlike SQL Server, the stub never offers encryption, so a client that requires an
        /// encrypted connection cannot connect.
        /// </summary>
        void PreLogin(TokenWriter response)
        {
            // VERSION, ENCRYPTION (not supported), INSTOPT and MARS (off), then the terminator.
            byte[][] options =
            {
                new byte[] { 15, 0, 0x07, 0xD0, 0, 0 },
                new byte[] { 2 },
                new byte[] { 0 },
                new byte[] { 0 },
            };
            byte[] tokens = { 0, 1, 2, 4 };
            int offset = tokens.Length * 5 + 1;
            for (int i = 0; i < tokens.Length; i++)
            {
                response.Byte(tokens[i]);
                response.BigEndianUShort((ushort)offset);
                response.BigEndianUShort((ushort)options[i].Length);
                offset += options[i].Length;
            }
            response.Byte(0xFF);
            foreach (byte[] option in options)
            {
                response.Bytes(option);
            }
        }

        /// <summary>
        /// Unlike SQL Server, the login message is not read: any user name and password are
        /// accepted and the requested database is ignored, so the reply always names master.
        /// </summary>
        void Login(TokenWriter response)
        {
            database = new SqliteConnection(connectionString);
            database.Open();
            TSqlTranslator.AddFunctions(database);

            response.EnvChange(1, "master", "master");
            response.EnvChange(7, TokenWriter.Collation, new byte[0]);
            response.EnvChange(2, "us_english", "us_english");
            // The packet size is fixed at PacketSize whatever the client asked for, where SQL
            // Server can grant a requested size.
            response.EnvChange(4, PacketSize.ToString(), PacketSize.ToString());
            response.LoginAck("Microsoft SQL Server");
            response.Done(Done, 0, 0, 0);
        }

        void Batch(byte[] message, TokenWriter response)
        {
            var reader = new PayloadReader(message);
            reader.SkipAllHeaders();
            RunSql(reader.Unicode(reader.Remaining / 2), new List<KeyValuePair<string, object>>(), response, Done);
        }

        void Rpc(byte[] message, TokenWriter response)
        {
            var reader = new PayloadReader(message);
            reader.SkipAllHeaders();
            ushort nameLength = reader.UShort();
            bool executeSql = nameLength == 0xFFFF
                ? reader.UShort() == ExecuteSqlProcedure
                : reader.Unicode(nameLength).Equals("sp_executesql", StringComparison.OrdinalIgnoreCase);
            reader.UShort();

            var values = new List<KeyValuePair<string, object>>();
            while (reader.Remaining > 0 && reader.Peek() != 0x80 && reader.Peek() != 0xFF)
            {
                string name = reader.Unicode(reader.Byte());
                reader.Byte();
                values.Add(new KeyValuePair<string, object>(name, reader.ParameterValue()));
            }

            bool ok = false;
            if (!executeSql || values.Count == 0 || !(values[0].Value is string))
            {
                // Unlike SQL Server, only sp_executesql runs; any other procedure call gets this
                // error.
                response.Error(UserError, "Only sp_executesql is supported.");
            }
            else
            {
                // The second parameter, the declaration list, is skipped without being checked
                // against the values, which SQL Server would validate.
                ok = RunSql((string)values[0].Value, values.Skip(2).ToList(), response, DoneInProc);
            }
            response.Byte(0x79);
            response.Int(ok ? 0 : -6);
            response.Done(0xFE, ok ? (ushort)0 : DoneError, 0, 0);
        }

        void TransactionRequest(byte[] message, TokenWriter response)
        {
            var reader = new PayloadReader(message);
            reader.SkipAllHeaders();
            ushort request = reader.UShort();
            try
            {
                switch (request)
                {
                    case 5:
                        // SQLite's immediate transaction takes the write lock for the whole
                        // database, so while it is open every other session's writes wait or fail,
                        // unlike SQL Server's row and page locks.
                        Execute("BEGIN IMMEDIATE;");
                        transactionId = Interlocked.Increment(ref lastTransactionId);
                        response.EnvChange(8, BitConverter.GetBytes(transactionId), new byte[0]);
                        break;
                    case 7:
                    case 8:
                        Execute(request == 7 ? "COMMIT;" : "ROLLBACK;");
                        response.EnvChange(request == 7 ? (byte)9 : (byte)10, new byte[0], BitConverter.GetBytes(transactionId));
                        transactionId = 0;
                        break;
                    default:
                        // Requests that SQL Server handles, such as save points, are rejected
                        // here.
                        throw new NotSupportedException("Unsupported transaction request " + request + ".");
                }
                response.Done(Done, 0, 0, 0);
            }
            catch (Exception e) when (e is SqliteException || e is NotSupportedException)
            {
                response.Clear();
                response.Error(UserError, e.Message);
                response.Done(Done, DoneError, 0, 0);
            }
        }

        /// <summary>
        /// Runs the statement and writes its result sets, or its row count, or its error.
        /// </summary>
        bool RunSql(string sql, List<KeyValuePair<string, object>> parameters, TokenWriter response, byte doneToken)
        {
            int start = response.Length;
            ushort more = doneToken == DoneInProc ? DoneMore : (ushort)0;
            try
            {
                using (var command = database.CreateCommand())
                {
                    // The statement runs in SQLite after translation, so T-SQL that the translator
                    // leaves alone fails or behaves as SQLite does.
                    command.CommandText = translator.Translate(sql);
                    foreach (var parameter in parameters)
                    {
                        command.Parameters.AddWithValue(parameter.Key.ToLowerInvariant(), parameter.Value);
                    }
                    using (var reader = command.ExecuteReader())
                    {
                        var results = new List<KeyValuePair<Column[], List<object[]>>>();
                        do
                        {
                            if (reader.FieldCount > 0)
                            {
                                results.Add(ReadResult(reader));
                            }
                        }
                        while (reader.NextResult());

                        for (int i = 0; i < results.Count; i++)
                        {
                            Column[] columns = results[i].Key;
                            response.ColumnMetadata(columns);
                            foreach (object[] row in results[i].Value)
                            {
                                response.Row(columns, row);
                            }
                            ushort last = i == results.Count - 1 ? more : DoneMore;
                            response.Done(doneToken, (ushort)(DoneCount | last), CommandSelect, results[i].Value.Count);
                        }
                        if (results.Count == 0)
                        {
                            response.Done(doneToken, (ushort)(DoneCount | more), CommandOther, Math.Max(reader.RecordsAffected, 0));
                        }
                    }
                }
                return true;
            }
            catch (Exception e) when (e is SqliteException || e is FormatException || e is InvalidCastException
                                      || e is OverflowException || e is InvalidOperationException)
            {
                // Unlike SQL Server, which still sends the results of statements before the
                // failing one, an error drops everything written for this request.
                response.Truncate(start);
                response.Error(UserError, e.Message);
                response.Done(doneToken, (ushort)(DoneError | more), 0, 0);
                return false;
            }
        }

        static KeyValuePair<Column[], List<object[]>> ReadResult(SqliteDataReader reader)
        {
            var declared = new string[reader.FieldCount];
            for (int i = 0; i < declared.Length; i++)
            {
                declared[i] = reader.GetDataTypeName(i).ToLowerInvariant();
            }
            var rows = new List<object[]>();
            while (reader.Read())
            {
                var row = new object[reader.FieldCount];
                reader.GetValues(row);
                rows.Add(row);
            }
            var columns = new Column[reader.FieldCount];
            for (int i = 0; i < columns.Length; i++)
            {
                // Column types come from SQLite's declared type or from the values, not from the
                // SQL Server types the statement would have.
                columns[i] = Column.Describe(reader.GetName(i), declared[i], rows.Select(row => row[i]).Where(value => value != DBNull.Value).ToList());
            }
            return new KeyValuePair<Column[], List<object[]>>(columns, rows);
        }

        void Execute(string sql)
        {
            using (var command = database.CreateCommand())
            {
                command.CommandText = sql;
                command.ExecuteNonQuery();
            }
        }

        bool ReadMessage(out byte type, out byte status, out byte[] message)
        {
            type = 0;
            status = 0;
            message = null;
            var body = new MemoryStream();
            var header = new byte[8];
            bool first = true;
            while (true)
            {
                if (!ReadExactly(header, first))
                {
                    return false;
                }
                if (first)
                {
                    type = header[0];
                    status = header[1];
                    first = false;
                }
                var payload = new byte[BinaryPrimitives.ReadUInt16BigEndian(header.AsSpan(2)) - 8];
                ReadExactly(payload, false);
                body.Write(payload, 0, payload.Length);
                if ((header[1] & 0x01) != 0)
                {
                    message = body.ToArray();
                    return true;
                }
            }
        }

        bool ReadExactly(byte[] buffer, bool endAllowed)
        {
            int read = 0;
            while (read < buffer.Length)
            {
                int count = stream.Read(buffer, read, buffer.Length - read);
                if (count == 0)
                {
                    if (endAllowed && read == 0)
                    {
                        return false;
                    }
                    throw new IOException("The client closed the connection.");
                }
                read += count;
            }
            return true;
        }

        void Send(byte[] payload)
        {
            int packetId = 1;
            int offset = 0;
            do
            {
                int length = Math.Min(PacketSize - 8, payload.Length - offset);
                bool last = offset + length == payload.Length;
                var packet = new byte[length + 8];
                packet[0] = 0x04;
                packet[1] = last ? (byte)0x01 : (byte)0x00;
                BinaryPrimitives.WriteUInt16BigEndian(packet.AsSpan(2), (ushort)packet.Length);
                packet[6] = (byte)packetId++;
                Array.Copy(payload, offset, packet, 8, length);
                stream.Write(packet, 0, packet.Length);
                offset += length;
            }
            while (offset < payload.Length);
        }
    }

    enum ColumnKind
    {
        Int,
        BigInt,
        Bit,
        Float,
        DateTime,
        NVarChar,
        VarBinary,
    }

    /// <summary>
    /// A result column as SQL Server would describe it, from the schema's declared type or, for an
    /// expression, from the values.
    /// </summary>
    class Column
    {
        public string Name;
        public ColumnKind Kind;
        public bool Long;

        public static Column Describe(string name, string declared, List<object> values)
        {
            ColumnKind kind;
            if (declared == "bigint")
            {
                kind = ColumnKind.BigInt;
            }
            else if (declared.Contains("int"))
            {
                kind = ColumnKind.Int;
            }
            else if (declared == "bit")
            {
                kind = ColumnKind.Bit;
            }
            else if (declared == "float" || declared == "real" || declared == "double")
            {
                kind = ColumnKind.Float;
            }
            else if (declared.StartsWith("date") || declared == "smalldatetime")
            {
                kind = ColumnKind.DateTime;
            }
            else if (declared.Contains("char") || declared.Contains("text"))
            {
                kind = ColumnKind.NVarChar;
            }
            else if (declared.Contains("binary") || values.Any(value => value is byte[]))
            {
                kind = ColumnKind.VarBinary;
            }
            else if (values.Any(value => value is string))
            {
                kind = ColumnKind.NVarChar;
            }
            else if (values.Any(value => value is double))
            {
                kind = ColumnKind.Float;
            }
            else
            {
                kind = ColumnKind.Int;
            }

            if (kind == ColumnKind.Int && values.Any(value => value is long && (long)value != (int)(long)value))
            {
                kind = ColumnKind.BigInt;
            }
            bool isLong = values.Any(value => (value as string)?.Length > 4000 || (value as byte[])?.Length > 8000);
            return new Column { Name = name, Kind = kind, Long = isLong };
        }
    }

    /// <summary>
    /// Reads the fields of a client message.
    /// </summary>
    class PayloadReader
    {
        readonly byte[] data;
        int position;

        public PayloadReader(byte[] data)
        {
            this.data = data;
        }

        public int Remaining
        {
            get { return data.Length - position; }
        }

        public byte Peek()
        {
            return data[position];
        }

        public byte Byte()
        {
            return data[position++];
        }

        public ushort UShort()
        {
            ushort value = BinaryPrimitives.ReadUInt16LittleEndian(data.AsSpan(position));
            position += 2;
            return value;
        }

        public int Int()
        {
            int value = BinaryPrimitives.ReadInt32LittleEndian(data.AsSpan(position));
            position += 4;
            return value;
        }

        public byte[] Bytes(int count)
        {
            byte[] value = data.AsSpan(position, count).ToArray();
            position += count;
            return value;
        }

        public string Unicode(int characters)
        {
            return Encoding.Unicode.GetString(Bytes(characters * 2));
        }

        public void SkipAllHeaders()
        {
            int total = Int();
            position += total - 4;
        }

        /// <summary>
        /// Reads one RPC parameter's TYPE_INFO and value, as SqliteCommand takes it.
        /// </summary>
        public object ParameterValue()
        {
            byte type = Byte();
            switch (type)
            {
                case 0x26:
                case 0x68:
                case 0x6D:
                case 0x6F:
                    {
                        Byte();
                        int length = Byte();
                        if (length == 0)
                        {
                            return DBNull.Value;
                        }
                        byte[] value = Bytes(length);
                        if (type == 0x6D)
                        {
                            return length == 4 ? BitConverter.ToSingle(value, 0) : BitConverter.ToDouble(value, 0);
                        }
                        if (type == 0x6F)
                        {
                            return ToDateTime(value).ToString(TSqlTranslator.DateFormat, CultureInfo.InvariantCulture);
                        }
                        long number = 0;
                        for (int i = length - 1; i >= 0; i--)
                        {
                            number = (number << 8) | value[i];
                        }
                        return length == 1 || length == 8 ? number : length == 2 ? (short)number : (long)(int)number;
                    }
                case 0xE7:
                case 0xEF:
                case 0xA7:
                case 0xAF:
                case 0xA5:
                case 0xAD:
                    {
                        ushort maxLength = UShort();
                        bool text = type != 0xA5 && type != 0xAD;
                        if (text)
                        {
                            Bytes(5);
                        }
                        byte[] value;
                        if (maxLength == 0xFFFF)
                        {
                            value = PartiallyLengthPrefixed();
                        }
                        else
                        {
                            ushort length = UShort();
                            value = length == 0xFFFF ? null : Bytes(length);
                        }
                        return Decode(type, value);
                    }
                case 0x63:
                case 0x23:
                case 0x22:
                    {
                        Int();
                        if (type != 0x22)
                        {
                            Bytes(5);
                        }
                        int length = Int();
                        return Decode(type, length == -1 ? null : Bytes(length));
                    }
                default:
                    throw new NotSupportedException("Unsupported parameter type 0x" + type.ToString("X2") + ".");
            }
        }

        static object Decode(byte type, byte[] value)
        {
            if (value == null)
            {
                return DBNull.Value;
            }
            if (type == 0xE7 || type == 0xEF || type == 0x63)
            {
                return Encoding.Unicode.GetString(value);
            }
            if (type == 0xA7 || type == 0xAF || type == 0x23)
            {
                return Encoding.Latin1.GetString(value);
            }
            return value;
        }

        byte[] PartiallyLengthPrefixed()
        {
            ulong total = BinaryPrimitives.ReadUInt64LittleEndian(data.AsSpan(position));
            position += 8;
            if (total == ulong.MaxValue)
            {
                return null;
            }
            var value = new MemoryStream();
            int chunk;
            while ((chunk = Int()) != 0)
            {
                value.Write(Bytes(chunk));
            }
            return value.ToArray();
        }

        static DateTime ToDateTime(byte[] value)
        {
            int days = BitConverter.ToInt32(value, 0);
            uint ticks = BitConverter.ToUInt32(value, 4);
            return new DateTime(1900, 1, 1).AddDays(days).AddMilliseconds(Math.Round(ticks * 10 / 3.0));
        }
    }

    /// <summary>
    /// Builds the tokens of one server answer.
    /// </summary>
    class TokenWriter
    {
        // SQL_Latin1_General_CP1_CI_AS
        public static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };

        readonly MemoryStream buffer = new MemoryStream();

        public int Length
        {
            get { return (int)buffer.Length; }
        }

        public byte[] ToArray()
        {
            return buffer.ToArray();
        }

        public void Clear()
        {
            buffer.SetLength(0);
        }

        public void Truncate(int length)
        {
            buffer.SetLength(length);
        }

        public void Byte(byte value)
        {
            buffer.WriteByte(value);
        }

        public void Bytes(byte[] value)
        {
            buffer.Write(value, 0, value.Length);
        }

        public void UShort(ushort value)
        {
            Span<byte> bytes = stackalloc byte[2];
            BinaryPrimitives.WriteUInt16LittleEndian(bytes, value);
            buffer.Write(bytes);
        }

        public void BigEndianUShort(ushort value)
        {
            Span<byte> bytes = stackalloc byte[2];
            BinaryPrimitives.WriteUInt16BigEndian(bytes, value);
            buffer.Write(bytes);
        }

        public void Int(int value)
        {
            Bytes(BitConverter.GetBytes(value));
        }

        public void Long(long value)
        {
            Bytes(BitConverter.GetBytes(value));
        }

        void ByteLengthUnicode(string value)
        {
            Byte((byte)value.Length);
            Bytes(Encoding.Unicode.GetBytes(value));
        }

        public void EnvChange(byte type, string newValue, string oldValue)
        {
            Byte(0xE3);
            UShort((ushort)(3 + 2 * (newValue.Length + oldValue.Length)));
            Byte(type);
            ByteLengthUnicode(newValue);
            ByteLengthUnicode(oldValue);
        }

        public void EnvChange(byte type, byte[] newValue, byte[] oldValue)
        {
            Byte(0xE3);
            UShort((ushort)(3 + newValue.Length + oldValue.Length));
            Byte(type);
            Byte((byte)newValue.Length);
            Bytes(newValue);
            Byte((byte)oldValue.Length);
            Bytes(oldValue);
        }

        public void LoginAck(string program)
        {
            Byte(0xAD);
            UShort((ushort)(1 + 4 + 1 + 2 * program.Length + 4));
            Byte(1);
            Bytes(new byte[] { 0x74, 0x00, 0x00, 0x04 });
            ByteLengthUnicode(program);
            Bytes(new byte[] { 15, 0, 0x07, 0xD0 });
        }

        public void Done(byte token, ushort status, ushort command, long count)
        {
            Byte(token);
            UShort(status);
            UShort(command);
            Long(count);
        }

        public void Error(int number, string message)
        {
            const string server = "SqlServerStub";
            if (message.Length > 4000)
            {
                message = message.Substring(0, 4000);
            }
            Byte(0xAA);
            UShort((ushort)(4 + 1 + 1 + 2 + 2 * message.Length + 1 + 2 * server.Length + 1 + 4));
            Int(number);
            Byte(1);
            Byte(16);
            UShort((ushort)message.Length);
            Bytes(Encoding.Unicode.GetBytes(message));
            ByteLengthUnicode(server);
            Byte(0);
            Int(1);
        }

        public void ColumnMetadata(Column[] columns)
        {
            Byte(0x81);
            UShort((ushort)columns.Length);
            foreach (Column column in columns)
            {
                Int(0);
                // Every column is flagged nullable, whatever the schema declares.
                UShort(0x0001);
                switch (column.Kind)
                {
                    case ColumnKind.Int:
                    case ColumnKind.BigInt:
                        Byte(0x26);
                        Byte(column.Kind == ColumnKind.Int ? (byte)4 : (byte)8);
                        break;
                    case ColumnKind.Bit:
                        Byte(0x68);
                        Byte(1);
                        break;
                    case ColumnKind.Float:
                        Byte(0x6D);
                        Byte(8);
                        break;
                    case ColumnKind.DateTime:
                        Byte(0x6F);
                        Byte(8);
                        break;
                    case ColumnKind.NVarChar:
                        Byte(0xE7);
                        // Text columns are reported with a maximum of 8000 bytes or as max, not
                        // with their declared length.
                        UShort(column.Long ? (ushort)0xFFFF : (ushort)8000);
                        Bytes(Collation);
                        break;
                    case ColumnKind.VarBinary:
                        Byte(0xA5);
                        UShort(column.Long ? (ushort)0xFFFF : (ushort)8000);
                        break;
                }
                ByteLengthUnicode(column.Name);
            }
        }

        public void Row(Column[] columns, object[] values)
        {
            Byte(0xD1);
            for (int i = 0; i < columns.Length; i++)
            {
                Value(columns[i], values[i]);
            }
        }

        void Value(Column column, object value)
        {
            bool isNull = value == null || value == DBNull.Value;
            switch (column.Kind)
            {
                case ColumnKind.Int:
                case ColumnKind.BigInt:
                case ColumnKind.Bit:
                case ColumnKind.Float:
                case ColumnKind.DateTime:
                    if (isNull)
                    {
                        Byte(0);
                    }
                    else if (column.Kind == ColumnKind.Int)
                    {
                        Byte(4);
                        Int(checked((int)Convert.ToInt64(value, CultureInfo.InvariantCulture)));
                    }
                    else if (column.Kind == ColumnKind.BigInt)
                    {
                        Byte(8);
                        Long(Convert.ToInt64(value, CultureInfo.InvariantCulture));
                    }
                    else if (column.Kind == ColumnKind.Bit)
                    {
                        Byte(1);
                        Byte(Convert.ToInt64(value, CultureInfo.InvariantCulture) != 0 ? (byte)1 : (byte)0);
                    }
                    else if (column.Kind == ColumnKind.Float)
                    {
                        Byte(8);
                        Bytes(BitConverter.GetBytes(Convert.ToDouble(value, CultureInfo.InvariantCulture)));
                    }
                    else
                    {
                        DateTime date = DateTime.Parse((string)value, CultureInfo.InvariantCulture);
                        Byte(8);
                        Int((date.Date - new DateTime(1900, 1, 1)).Days);
                        Int((int)Math.Round(date.TimeOfDay.Ticks * 3 / (double)TimeSpan.TicksPerMillisecond / 10));
                    }
                    break;
                case ColumnKind.NVarChar:
                case ColumnKind.VarBinary:
                    byte[] bytes = isNull ? null
                        : column.Kind == ColumnKind.VarBinary ? (byte[])value
                        : Encoding.Unicode.GetBytes(Convert.ToString(value, CultureInfo.InvariantCulture));
                    if (!column.Long)
                    {
                        UShort(bytes == null ? (ushort)0xFFFF : (ushort)bytes.Length);
                        if (bytes != null)
                        {
                            Bytes(bytes);
                        }
                    }
                    else if (bytes == null)
                    {
                        Long(-1);
                    }
                    else
                    {
                        Long(bytes.Length);
                        if (bytes.Length > 0)
                        {
                            Int(bytes.Length);
                            Bytes(bytes);
                        }
                        Int(0);
                    }
                    break;
            }
        }
    }
}
