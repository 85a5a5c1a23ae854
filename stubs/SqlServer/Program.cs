// Stands in for SQL Server: listens for TDS on 127.0.0.1 (plain, no TLS) and hands every
// request to PostgreSQL through Npgsql. Only what the project's pages send is understood.
using System.Net;
using System.Net.Sockets;
using System.Text;
using Npgsql;

int port = args.Length > 0 ? int.Parse(args[0]) : 1433;
string pgHost = Environment.GetEnvironmentVariable("PGHOST") ?? "127.0.0.1";
string pgPort = Environment.GetEnvironmentVariable("PGPORT") ?? "5432";
var listener = new TcpListener(IPAddress.Loopback, port);
listener.Start();
Console.WriteLine("SQL Server stand-in listening on 127.0.0.1:" + port);
while (true)
{
    var client = await listener.AcceptTcpClientAsync();
    _ = Task.Run(() => new Session(client, pgHost, pgPort).Run());
}

/// <summary>One client connection: PRELOGIN, LOGIN7, then SQL batches and RPCs.</summary>
class Session
{
    readonly TcpClient client;
    readonly NetworkStream stream;
    readonly string pgHost, pgPort;
    NpgsqlConnection pg;
    int packetSize = 4096;

    public Session(TcpClient client, string pgHost, string pgPort)
    {
        this.client = client;
        stream = client.GetStream();
        this.pgHost = pgHost;
        this.pgPort = pgPort;
    }

    public void Run()
    {
        try
        {
            while (true)
            {
                var (type, payload) = ReadMessage();
                if (payload == null) break;
                switch (type)
                {
                    case 0x12: Send(Tds.PreLoginResponse()); break;
                    // The LOGIN7 credentials and database go straight to PostgreSQL, so a login
                    // succeeds when PostgreSQL accepts them, not when they match SQL Server
                    // logins; a failed login ends the session.
                    case 0x10: if (!Login(payload)) return; break;
                    case 0x01: Batch(payload); break;
                    case 0x03: Rpc(payload); break;
                    // An attention request is read only after the previous request has sent its
                    // reply, so it cancels nothing, unlike SQL Server, which stops the running
                    // batch; the reply is just a DONE with the attention bit.
                    case 0x06: var a = new TdsWriter(); a.Done(0xFD, 0x20, 0, 0); Send(a); break;
                    // Other request types, including the transaction manager requests that
                    // SqlClient sends for BeginTransaction, get an error here instead of being
                    // carried out as SQL Server would.
                    default: var e = new TdsWriter(); e.Error("Request type " + type + " is not supported.", 16); e.Done(0xFD, 2, 0, 0); Send(e); break;
                }
            }
        }
        catch (IOException) { }
        catch (Exception ex) { Console.Error.WriteLine(ex); }
        finally { pg?.Dispose(); client.Dispose(); }
    }

    (byte, byte[]) ReadMessage()
    {
        var body = new MemoryStream();
        byte type = 0;
        var header = new byte[8];
        while (true)
        {
            if (!ReadExactly(header)) return (0, null);
            type = header[0];
            int len = (header[2] << 8) | header[3];
            var part = new byte[len - 8];
            if (!ReadExactly(part)) return (0, null);
            body.Write(part);
            if ((header[1] & 1) != 0) return (type, body.ToArray());
        }
    }

    bool ReadExactly(byte[] buffer)
    {
        int read = 0;
        while (read < buffer.Length)
        {
            int n = stream.Read(buffer, read, buffer.Length - read);
            if (n == 0) return false;
            read += n;
        }
        return true;
    }

    void Send(TdsWriter w) => Send(w.ToArray());

    void Send(byte[] data)
    {
        int max = packetSize - 8, offset = 0;
        byte id = 1;
        do
        {
            int n = Math.Min(max, data.Length - offset);
            bool last = offset + n >= data.Length;
            var header = new byte[] { 0x04, (byte)(last ? 1 : 0), (byte)((n + 8) >> 8), (byte)(n + 8), 0, 0, id++, 0 };
            stream.Write(header);
            stream.Write(data, offset, n);
            offset += n;
        } while (offset < data.Length);
        stream.Flush();
    }

    bool Login(byte[] p)
    {
        string Field(int at) => Encoding.Unicode.GetString(p, BitConverter.ToUInt16(p, at), BitConverter.ToUInt16(p, at + 2) * 2);
        uint version = BitConverter.ToUInt32(p, 4);
        packetSize = Math.Max(512, Math.Min(32767, BitConverter.ToInt32(p, 8)));
        string user = Field(40), database = Field(68);
        int pwAt = BitConverter.ToUInt16(p, 44), pwLen = BitConverter.ToUInt16(p, 46) * 2;
        var pw = new byte[pwLen];
        for (int i = 0; i < pwLen; i++)
        {
            byte b = (byte)(p[pwAt + i] ^ 0xA5);
            pw[i] = (byte)((b << 4) | (b >> 4));
        }
        string password = Encoding.Unicode.GetString(pw);
        var w = new TdsWriter();
        try
        {
            var csb = new NpgsqlConnectionStringBuilder { Host = pgHost, Port = int.Parse(pgPort), Username = user, Password = password, Database = database, Pooling = false };
            pg = new NpgsqlConnection(csb.ConnectionString);
            pg.Open();
        }
        catch (Exception ex)
        {
            w.Error("Login failed for user '" + user + "'. " + ex.Message, 14, 18456);
            w.Done(0xFD, 2, 0, 0);
            Send(w);
            return false;
        }
        w.EnvChange(1, database);
        w.EnvChangeCollation();
        w.EnvChange(4, packetSize.ToString());
        w.LoginAck(version);
        w.Done(0xFD, 0, 0, 0);
        Send(w);
        return true;
    }

    static int SkipHeaders(byte[] p) => BitConverter.ToInt32(p, 0);

    void Batch(byte[] p)
    {
        int at = SkipHeaders(p);
        string sql = Encoding.Unicode.GetString(p, at, p.Length - at);
        var w = new TdsWriter();
        try
        {
            using var cmd = new NpgsqlCommand(TSql.EmptyDates(TSql.Translate(sql), DateColumns), pg);
            Execute(cmd, sql, w, false);
            w.Done(0xFD, 0x10, 0, 0);
        }
        catch (Exception ex) { Fail(w, ex, 0xFD); }
        Send(w);
    }

    /// <summary>The date and timestamp columns of a table, lower case.</summary>
    ICollection<string> DateColumns(string table)
    {
        using var cmd = new NpgsqlCommand("SELECT lower(column_name) FROM information_schema.columns WHERE table_name = lower($1) " +
            "AND (data_type = 'date' OR data_type LIKE 'timestamp%')", pg);
        cmd.Parameters.AddWithValue(table);
        var columns = new HashSet<string>();
        using var reader = cmd.ExecuteReader();
        while (reader.Read()) columns.Add(reader.GetString(0));
        return columns;
    }

    void Rpc(byte[] p)
    {
        var r = new TdsReader(p, SkipHeaders(p));
        int nameLen = r.UShort();
        string proc = nameLen == 0xFFFF ? "#" + r.UShort() : r.Chars(nameLen);
        r.UShort();
        var prms = new List<(string name, object value)>();
        while (!r.End && r.Peek() != 0x80 && r.Peek() != 0xFF)
            prms.Add(r.Param());
        var w = new TdsWriter();
        try
        {
            if (proc == "#10" || proc.Equals("sp_executesql", StringComparison.OrdinalIgnoreCase))
            {
                string sql = (string)prms[0].value;
                using var cmd = new NpgsqlCommand(TSql.Translate(sql), pg);
                // The first two parameters are the statement and its declaration string; the
                // declaration is ignored, so each value keeps the type its TDS encoding gave it,
                // not the declared type SQL Server would apply.
                foreach (var (name, value) in prms.Skip(2))
                    cmd.Parameters.Add(TSql.Untyped(name.TrimStart('@'), value, true));
                Execute(cmd, sql, w, true);
            }
            else
            {
                CallProcedure(TSql.ProcedureName(proc), prms, w);
            }
            // The return status is always 0 and no output parameters come back, whereas SQL Server
            // sends the procedure's RETURN value and its output values.
            w.ReturnStatus(0);
            w.Done(0xFE, 0, 0, 0);
        }
        catch (Exception ex) { Fail(w, ex, 0xFE); }
        Send(w);
    }

    void Fail(TdsWriter w, Exception ex, byte doneToken)
    {
        var message = ex is PostgresException pe ? pe.MessageText : ex.Message;
        if (pg.FullState.HasFlag(System.Data.ConnectionState.Broken))
        {
            pg.Close();
            pg.Open();
        }
        w.Error(message, 16);
        w.Done(doneToken, 2, 0, 0);
    }

    void Execute(NpgsqlCommand cmd, string original, TdsWriter w, bool inProc)
    {
        var names = TSql.ColumnNames(original);
        using var reader = cmd.ExecuteReader();
        do
        {
            if (reader.FieldCount > 0)
                w.ResultSet(reader, names, inProc ? (byte)0xFF : (byte)0xFD);
        } while (reader.NextResult());
        if (reader.RecordsAffected >= 0)
            w.Done(inProc ? (byte)0xFF : (byte)0xFD, 0x11, 0xC3, reader.RecordsAffected);
    }

    void CallProcedure(string name, List<(string name, object value)> prms, TdsWriter w)
    {
        using var tx = pg.BeginTransaction();
        var sql = new StringBuilder("SELECT * FROM " + name + "(");
        using var cmd = new NpgsqlCommand { Connection = pg, Transaction = tx };
        for (int i = 0; i < prms.Count; i++)
        {
            string arg = prms[i].name.TrimStart('@').ToLowerInvariant();
            sql.Append(i > 0 ? ", " : "").Append('"').Append(arg).Append("\" => $").Append(i + 1);
            cmd.Parameters.Add(TSql.Untyped(null, prms[i].value));
        }
        cmd.CommandText = sql.Append(')').ToString();
        var cursors = new List<string>();
        using (var reader = cmd.ExecuteReader())
        {
            if (reader.FieldCount == 1 && reader.GetDataTypeName(0) == "refcursor")
            {
                while (reader.Read()) cursors.Add(reader.GetString(0));
            }
            else if (!(reader.FieldCount == 1 && reader.GetDataTypeName(0) == "void"))
            {
                w.ResultSet(reader, new Dictionary<string, string>(), 0xFF);
            }
        }
        foreach (var cursor in cursors)
        {
            using var fetch = new NpgsqlCommand("FETCH ALL FROM \"" + cursor.Replace("\"", "\"\"") + "\"", pg, tx);
            using var reader = fetch.ExecuteReader();
            w.ResultSet(reader, new Dictionary<string, string>(), 0xFF);
        }
        tx.Commit();
    }
}
