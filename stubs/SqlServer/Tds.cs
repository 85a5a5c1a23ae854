// Stands in for SQL Server: the TDS tokens that the stand-in reads and writes.
using System.Data.Common;
using System.Numerics;
using System.Text;

static class Tds
{
    public static readonly DateTime Epoch = new DateTime(1900, 1, 1);

    /// <summary>VERSION, ENCRYPTION (not supported), INSTOPT, MARS off.</summary>
    public static byte[] PreLoginResponse()
    {
        var w = new TdsWriter();
        // These server version bytes are the same fixed ones that LoginAck sends, whatever
        // PostgreSQL server is behind the connection.
        byte[][] options = { new byte[] { 15, 0, 0x07, 0xD0, 0, 0 }, new byte[] { 2 }, new byte[] { 0 }, new byte[] { 0 } };
        byte[] tokens = { 0, 1, 2, 4 };
        int offset = options.Length * 5 + 1;
        for (int i = 0; i < options.Length; i++)
        {
            w.Byte(tokens[i]); w.UShortBE(offset); w.UShortBE(options[i].Length);
            offset += options[i].Length;
        }
        w.Byte(0xFF);
        foreach (var o in options) w.Bytes(o);
        return w.ToArray();
    }
}

class TdsWriter
{
    readonly MemoryStream ms = new MemoryStream();

    public byte[] ToArray() => ms.ToArray();
    public void Byte(int b) => ms.WriteByte((byte)b);
    public void Bytes(byte[] b) => ms.Write(b);
    public void UShort(int v) { Byte(v); Byte(v >> 8); }
    public void UShortBE(int v) { Byte(v >> 8); Byte(v); }
    public void Int(int v) => Bytes(BitConverter.GetBytes(v));
    public void Long(long v) => Bytes(BitConverter.GetBytes(v));
    public void BVarChar(string s) { Byte(s.Length); Bytes(Encoding.Unicode.GetBytes(s)); }
    public void UsVarChar(string s) { UShort(s.Length); Bytes(Encoding.Unicode.GetBytes(s)); }
    static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };

    /// <summary>A token whose body is written by <paramref name="body"/>, preceded by its length.</summary>
    void Sized(int token, Action<TdsWriter> body)
    {
        var inner = new TdsWriter();
        body(inner);
        var bytes = inner.ToArray();
        Byte(token); UShort(bytes.Length); Bytes(bytes);
    }

    public void EnvChange(int type, string value) => Sized(0xE3, t => { t.Byte(type); t.BVarChar(value); t.Byte(0); });
    public void EnvChangeCollation() => Sized(0xE3, t => { t.Byte(7); t.Byte(5); t.Bytes(Collation); t.Byte(0); });

    public void LoginAck(uint version) => Sized(0xAD, t =>
    {
        t.Byte(1);
        t.Byte((int)(version >> 24)); t.Byte((int)(version >> 16)); t.Byte((int)(version >> 8)); t.Byte((int)version);
        t.BVarChar("Microsoft SQL Server");
        t.Bytes(new byte[] { 15, 0, 0x07, 0xD0 });
    });

    public void Error(string message, int severity, int number = 50000) => Sized(0xAA, t =>
    {
        t.Int(number); t.Byte(1); t.Byte(severity);
        t.UsVarChar(message); t.BVarChar("localhost"); t.BVarChar(""); t.Int(1);
    });

    public void Done(byte token, int status, int curCmd, long rows)
    {
        Byte(token); UShort(status); UShort(curCmd); Long(rows);
    }

    public void ReturnStatus(int value) { Byte(0x79); Int(value); }

    enum Kind { Int, Long, Decimal, Float, DateTime, Bit, Text }

    /// <summary>COLMETADATA, one ROW a record, then DONE (or DONEINPROC) with the row count.</summary>
    public void ResultSet(DbDataReader reader, IDictionary<string, string> names, byte doneToken)
    {
        int n = reader.FieldCount;
        var kinds = new Kind[n];
        for (int i = 0; i < n; i++)
        {
            var t = reader.GetFieldType(i);
            // A smallint widens to a 4-byte int, a real to an 8-byte float and a date to datetime,
            // so clients see other column types than SQL Server would report for the same columns.
            kinds[i] = t == typeof(int) || t == typeof(short) ? Kind.Int : t == typeof(long) ? Kind.Long
                : t == typeof(decimal) ? Kind.Decimal : t == typeof(double) || t == typeof(float) ? Kind.Float
                : t == typeof(DateTime) || t == typeof(DateOnly) ? Kind.DateTime : t == typeof(bool) ? Kind.Bit : Kind.Text;
        }
        // Every row is read into memory before COLMETADATA is written, because decimal scales
        // depend on all the values; SQL Server streams rows instead.
        var rows = new List<object[]>();
        while (reader.Read())
        {
            var values = new object[n];
            for (int i = 0; i < n; i++)
            {
                object v;
                try { v = reader.GetValue(i); if (v is DateOnly day) v = day.ToDateTime(TimeOnly.MinValue); }
                catch (InvalidCastException) { v = reader.GetProviderSpecificValue(i)?.ToString(); }
                values[i] = v is DBNull ? null : kinds[i] == Kind.Text && v != null && !(v is string) ? Convert.ToString(v, System.Globalization.CultureInfo.InvariantCulture) : v;
            }
            rows.Add(values);
        }
        var scales = new int[n];
        for (int i = 0; i < n; i++)
            if (kinds[i] == Kind.Decimal)
                scales[i] = rows.Where(r => r[i] != null).Select(r => (decimal.GetBits((decimal)r[i])[3] >> 16) & 0xFF).DefaultIfEmpty(0).Max();

        Byte(0x81); UShort(n);
        for (int i = 0; i < n; i++)
        {
            Int(0); UShort(1);
            switch (kinds[i])
            {
                case Kind.Int: Byte(0x26); Byte(4); break;
                case Kind.Long: Byte(0x26); Byte(8); break;
                case Kind.Decimal: Byte(0x6A); Byte(17); Byte(38); Byte(scales[i]); break;
                case Kind.Float: Byte(0x6D); Byte(8); break;
                case Kind.DateTime: Byte(0x6F); Byte(8); break;
                case Kind.Bit: Byte(0x68); Byte(1); break;
                // Every remaining type, including text, uuid and PostgreSQL's own types, goes out
                // as nvarchar(max) text, where SQL Server would send the column's own type.
                default: Byte(0xE7); UShort(0xFFFF); Bytes(Collation); break;
            }
            string name = reader.GetName(i);
            BVarChar(names.TryGetValue(name, out var spelt) ? spelt : name);
        }
        foreach (var row in rows)
        {
            Byte(0xD1);
            for (int i = 0; i < n; i++) Value(kinds[i], row[i], scales[i]);
        }
        Done(doneToken, 0x11, 0xC1, rows.Count);
    }

    void Value(Kind kind, object v, int scale)
    {
        if (v == null)
        {
            if (kind == Kind.Text) Long(-1); else Byte(0);
            return;
        }
        switch (kind)
        {
            case Kind.Int: Byte(4); Int(Convert.ToInt32(v)); break;
            case Kind.Long: Byte(8); Long((long)v); break;
            case Kind.Float: Byte(8); Bytes(BitConverter.GetBytes(Convert.ToDouble(v))); break;
            case Kind.Bit: Byte(1); Byte((bool)v ? 1 : 0); break;
            case Kind.DateTime:
                var dt = (DateTime)v;
                int days = (dt.Date - Tds.Epoch).Days;
                long ticks = (long)Math.Round(dt.TimeOfDay.TotalMilliseconds * 0.3);
                if (ticks >= 300L * 86400) { days++; ticks = 0; }
                Byte(8); Int(days); Int((int)ticks);
                break;
            case Kind.Decimal:
                var d = (decimal)v;
                var bits = decimal.GetBits(d);
                int own = (bits[3] >> 16) & 0xFF;
                var mantissa = new BigInteger((uint)bits[0]) | (new BigInteger((uint)bits[1]) << 32) | (new BigInteger((uint)bits[2]) << 64);
                mantissa *= BigInteger.Pow(10, scale - own);
                var raw = mantissa.ToByteArray(isUnsigned: true);
                Byte(17); Byte(d < 0 ? 0 : 1);
                var buf = new byte[16];
                Array.Copy(raw, buf, Math.Min(16, raw.Length));
                Bytes(buf);
                break;
            default:
                var bytes = Encoding.Unicode.GetBytes((string)v);
                Long(bytes.Length);
                if (bytes.Length > 0) { Int(bytes.Length); Bytes(bytes); }
                Int(0);
                break;
        }
    }
}

class TdsReader
{
    readonly byte[] p;
    int at;

    public TdsReader(byte[] p, int at) { this.p = p; this.at = at; }
    public bool End => at >= p.Length;
    public byte Peek() => p[at];
    public byte Byte() => p[at++];
    public int UShort() { int v = BitConverter.ToUInt16(p, at); at += 2; return v; }
    public int Int() { int v = BitConverter.ToInt32(p, at); at += 4; return v; }
    public byte[] Take(int n) { var b = new byte[n]; Array.Copy(p, at, b, 0, n); at += n; return b; }
    public string Chars(int n) => Encoding.Unicode.GetString(Take(n * 2));

    /// <summary>One RPC parameter: name, status, TYPE_INFO and value.</summary>
    public (string, object) Param()
    {
        string name = Chars(Byte());
        Byte();
        byte type = Byte();
        object value;
        switch (type)
        {
            case 0x26: case 0x68: case 0x6D: case 0x6E: case 0x6F: case 0x24:
                Byte();
                value = Fixed(type, Byte());
                break;
            case 0x30: value = Fixed(0x26, 1); break;
            case 0x34: value = Fixed(0x26, 2); break;
            case 0x38: value = Fixed(0x26, 4); break;
            case 0x7F: value = Fixed(0x26, 8); break;
            case 0x6A: case 0x6C:
                Byte(); Byte();
                int scale = Byte();
                int len = Byte();
                if (len == 0) { value = null; break; }
                bool positive = Byte() == 1;
                var mag = new BigInteger(Take(len - 1), isUnsigned: true);
                var dec = decimal.Parse(mag.ToString()) / (decimal)Math.Pow(10, scale);
                value = positive ? dec : -dec;
                break;
            case 0x28:
                int dl = Byte();
                value = dl == 0 ? null : new DateTime(1, 1, 1).AddDays(Take(3).Select((b, i) => b << (8 * i)).Sum());
                break;
            case 0x2A:
                int ts = Byte();
                int l2 = Byte();
                if (l2 == 0) { value = null; break; }
                var tb = Take(l2 - 3);
                long t = 0;
                for (int i = 0; i < tb.Length; i++) t |= (long)tb[i] << (8 * i);
                var date = new DateTime(1, 1, 1).AddDays(Take(3).Select((b, i) => b << (8 * i)).Sum());
                value = date.AddTicks(t * (long)Math.Pow(10, 7 - ts));
                break;
            case 0xE7: case 0xEF: case 0xA7: case 0xAF: case 0xA5: case 0xAD:
                int max = UShort();
                bool unicode = type == 0xE7 || type == 0xEF;
                if (type != 0xA5 && type != 0xAD) Take(5);
                byte[] data;
                if (max == 0xFFFF) data = Plp();
                else { int n = UShort(); data = n == 0xFFFF ? null : Take(n); }
                value = data == null ? null : type == 0xA5 || type == 0xAD ? data
                    : unicode ? Encoding.Unicode.GetString(data) : Encoding.Latin1.GetString(data);
                break;
            case 0x63: case 0x23:
                Int(); Take(5);
                int tl = Int();
                value = tl == -1 ? null : type == 0x63 ? Encoding.Unicode.GetString(Take(tl)) : Encoding.Latin1.GetString(Take(tl));
                break;
            default:
                // Other types, such as time or datetimeoffset, throw here; because Rpc reads its
                // parameters before its try, the exception ends the session, whereas SQL Server
                // accepts these types.
                throw new NotSupportedException("Parameter type 0x" + type.ToString("X2") + " is not supported.");
        }
        return (name, value);
    }

    object Fixed(byte type, int len)
    {
        if (len == 0) return null;
        var b = Take(len);
        switch (type)
        {
            case 0x26: return len == 1 ? b[0] : len == 2 ? BitConverter.ToInt16(b) : len == 4 ? BitConverter.ToInt32(b) : BitConverter.ToInt64(b);
            case 0x68: return b[0] != 0;
            case 0x6D: return len == 4 ? BitConverter.ToSingle(b) : BitConverter.ToDouble(b);
            case 0x6E: return len == 4 ? BitConverter.ToInt32(b) / 10000m : (((long)BitConverter.ToInt32(b, 0) << 32) | BitConverter.ToUInt32(b, 4)) / 10000m;
            case 0x24: return new Guid(b);
            default:
                if (len == 4) return Tds.Epoch.AddDays(BitConverter.ToUInt16(b, 0)).AddMinutes(BitConverter.ToUInt16(b, 2));
                return Tds.Epoch.AddDays(BitConverter.ToInt32(b, 0)).AddMilliseconds(Math.Round(BitConverter.ToUInt32(b, 4) / 0.3));
        }
    }

    byte[] Plp()
    {
        ulong total = BitConverter.ToUInt64(p, at);
        at += 8;
        if (total == ulong.MaxValue) return null;
        var ms = new MemoryStream();
        while (true)
        {
            int n = Int();
            if (n == 0) return ms.ToArray();
            ms.Write(Take(n));
        }
    }
}
