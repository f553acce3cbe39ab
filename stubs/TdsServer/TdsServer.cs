// Stand-in for SQL Server: a small TDS 7.4 listener on 127.0.0.1 that hands each statement on to SQLite
// (Microsoft.Data.Sqlite) and sends back result sets, row counts and errors. It rewrites only the T-SQL
// forms that the project's statements and Mono's DataContext send and SQLite lacks.
// Usage: TdsServer [--port 1433] [--db data.db] [--schema schema.sql]
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Microsoft.Data.Sqlite;

static class TdsServer
{
    static string connectionString;
    static readonly object gate = new object();

    static void Main(string[] args)
    {
        int port = 1433;
        string db = "data.db", schema = null;
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            if (args[i] == "--port") port = int.Parse(args[i + 1]);
            else if (args[i] == "--db") db = args[i + 1];
            else if (args[i] == "--schema") schema = args[i + 1];
        }
        bool isNew = !File.Exists(db);
        connectionString = new SqliteConnectionStringBuilder { DataSource = db }.ToString();
        if (isNew && schema != null)
            using (var c = Open())
            using (var cmd = c.CreateCommand())
            {
                cmd.CommandText = File.ReadAllText(schema);
                cmd.ExecuteNonQuery();
            }
        var listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        Console.WriteLine("TDS listener on 127.0.0.1:" + port + ", database " + Path.GetFullPath(db));
        while (true)
        {
            TcpClient client = listener.AcceptTcpClient();
            new Thread(() => Serve(client)) { IsBackground = true }.Start();
        }
    }

    static SqliteConnection Open()
    {
        var c = new SqliteConnection(connectionString);
        c.Open();
        return c;
    }

    static void Serve(TcpClient client)
    {
        try
        {
            using (client)
            using (NetworkStream stream = client.GetStream())
            using (SqliteConnection sqlite = Open())
            {
                while (true)
                {
                    byte type;
                    byte[] message = ReadMessage(stream, out type);
                    if (message == null) return;
                    var reply = new MemoryStream();
                    if (type == 0x12) PreLogin(reply);
                    else if (type == 0x10) Login(reply);
                    else if (type == 0x01) Run(sqlite, Encoding.Unicode.GetString(message, HeadersLength(message), message.Length - HeadersLength(message)), null, reply);
                    else if (type == 0x03) Rpc(sqlite, message, reply);
                    else if (type == 0x06) Done(reply, 0x20, 0);
                    else return;
                    WriteMessage(stream, reply.ToArray());
                }
            }
        }
        catch (IOException) { }
        catch (Exception e) { Console.Error.WriteLine(e); }
    }

    // ---- packets ----
    static byte[] ReadMessage(Stream s, out byte type)
    {
        var data = new MemoryStream();
        type = 0;
        while (true)
        {
            byte[] header = ReadExactly(s, 8);
            if (header == null) return null;
            type = header[0];
            int length = (header[2] << 8) | header[3];
            byte[] body = ReadExactly(s, length - 8);
            if (body == null) return null;
            data.Write(body, 0, body.Length);
            if ((header[1] & 1) != 0) return data.ToArray();
        }
    }

    static byte[] ReadExactly(Stream s, int n)
    {
        var buffer = new byte[n];
        for (int got = 0; got < n;)
        {
            int r = s.Read(buffer, got, n - got);
            if (r <= 0) return null;
            got += r;
        }
        return buffer;
    }

    static void WriteMessage(Stream s, byte[] payload)
    {
        const int max = 4096 - 8;
        byte packet = 1;
        for (int offset = 0; ; offset += max)
        {
            int n = Math.Min(max, payload.Length - offset);
            bool last = offset + n >= payload.Length;
            var header = new byte[] { 0x04, (byte)(last ? 1 : 0), (byte)((n + 8) >> 8), (byte)((n + 8) & 0xFF), 0, 0, packet++, 0 };
            s.Write(header, 0, 8);
            s.Write(payload, offset, n);
            if (last) break;
        }
        s.Flush();
    }

    // ---- login ----
    static void PreLogin(MemoryStream r)
    {
        // VERSION, ENCRYPTION (not supported), INSTOPT, THREADID, MARS, terminator
        byte[][] values = { new byte[] { 10, 0, 0, 0, 0, 0 }, new byte[] { 2 }, new byte[] { 0 }, new byte[4], new byte[] { 0 } };
        int offset = values.Length * 5 + 1;
        for (int i = 0; i < values.Length; i++)
        {
            r.WriteByte((byte)i);
            WriteBE16(r, offset);
            WriteBE16(r, values[i].Length);
            offset += values[i].Length;
        }
        r.WriteByte(0xFF);
        foreach (byte[] v in values) r.Write(v, 0, v.Length);
    }

    static void Login(MemoryStream r)
    {
        EnvChange(r, 1, Unicode("master"));
        var collation = new MemoryStream();
        collation.WriteByte(5);
        collation.Write(new byte[] { 0x09, 0x04, 0xD0, 0x00, 0x34 }, 0, 5);
        collation.WriteByte(0);
        Token(r, 0xE3, Concat(new byte[] { 7 }, collation.ToArray()));
        EnvChange(r, 4, Unicode("4096"));
        var ack = new MemoryStream();
        ack.WriteByte(1);
        ack.Write(new byte[] { 0x74, 0x00, 0x00, 0x04 }, 0, 4);
        ack.Write(BVarChar("SQL Server"), 0, BVarChar("SQL Server").Length);
        ack.Write(new byte[] { 10, 50, 0x10, 0x00 }, 0, 4);
        Token(r, 0xAD, ack.ToArray());
        Done(r, 0, 0);
    }

    static void EnvChange(MemoryStream r, byte type, byte[] newValue)
    {
        var m = new MemoryStream();
        m.WriteByte(type);
        m.WriteByte((byte)(newValue.Length / 2));
        m.Write(newValue, 0, newValue.Length);
        m.WriteByte(0);
        Token(r, 0xE3, m.ToArray());
    }

    // ---- requests ----
    // ALL_HEADERS: its total length comes first
    static int HeadersLength(byte[] m)
    {
        return m.Length >= 4 ? BitConverter.ToInt32(m, 0) : 0;
    }

    static void Rpc(SqliteConnection sqlite, byte[] m, MemoryStream reply)
    {
        int at = HeadersLength(m);
        int nameLength = BitConverter.ToUInt16(m, at); at += 2;
        if (nameLength == 0xFFFF) at += 2; else at += nameLength * 2;
        at += 2; // option flags
        var values = new List<KeyValuePair<string, object>>();
        while (at < m.Length)
        {
            string name = Encoding.Unicode.GetString(m, at + 1, m[at] * 2);
            at += 1 + m[at] * 2 + 1; // name, status
            values.Add(new KeyValuePair<string, object>(name, ReadValue(m, ref at)));
        }
        string sql = values.Count > 0 ? values[0].Value as string : "";
        Run(sqlite, sql ?? "", values.Skip(2).ToList(), reply);
    }

    static object ReadValue(byte[] m, ref int at)
    {
        byte type = m[at++];
        switch (type)
        {
            case 0x26: case 0x68: case 0x6D: case 0x6E: case 0x6F: case 0x24:
            {
                at++; // max length
                int n = m[at++];
                if (n == 0) return DBNull.Value;
                object v = type == 0x26 ? (n == 1 ? m[at] : n == 2 ? BitConverter.ToInt16(m, at) : n == 4 ? BitConverter.ToInt32(m, at) : (object)BitConverter.ToInt64(m, at))
                    : type == 0x68 ? m[at] != 0
                    : type == 0x6D ? (n == 4 ? BitConverter.ToSingle(m, at) : BitConverter.ToDouble(m, at))
                    : type == 0x6E ? (n == 4 ? BitConverter.ToInt32(m, at) : ((long)BitConverter.ToInt32(m, at) << 32 | BitConverter.ToUInt32(m, at + 4))) / 10000m
                    : type == 0x24 ? new Guid(m.Skip(at).Take(16).ToArray()).ToString()
                    : (object)ToDateTime(m, at, n);
                at += n;
                return v;
            }
            case 0x6A: case 0x6C:
            {
                at++; byte scale = m[at + 1]; at += 2;
                int n = m[at++];
                if (n == 0) return DBNull.Value;
                var mag = new System.Numerics.BigInteger(m.Skip(at + 1).Take(n - 1).Concat(new byte[] { 0 }).ToArray());
                decimal d = (decimal)mag / (decimal)Math.Pow(10, scale);
                if (m[at] == 0) d = -d;
                at += n;
                return d;
            }
            case 0x28: case 0x2A: case 0x2B:
            {
                byte scale = type == 0x28 ? (byte)0 : m[at++];
                int n = m[at++];
                if (n == 0) return DBNull.Value;
                int dateAt = at + n - (type == 0x2B ? 5 : 3);
                int days = m[dateAt] | m[dateAt + 1] << 8 | m[dateAt + 2] << 16;
                long ticks = 0;
                for (int i = dateAt - at - 1; i >= 0; i--) ticks = ticks << 8 | m[at + i];
                at += n;
                return new DateTime(1, 1, 1).AddDays(days).AddTicks(ticks * (long)Math.Pow(10, 7 - scale));
            }
            case 0xE7: case 0xEF: case 0xA7: case 0xAF: case 0xA5: case 0xAD:
            {
                int max = BitConverter.ToUInt16(m, at); at += 2;
                bool text = type != 0xA5 && type != 0xAD;
                if (text) at += 5; // collation
                byte[] bytes;
                if (max == 0xFFFF)
                {
                    ulong total = BitConverter.ToUInt64(m, at); at += 8;
                    if (total == ulong.MaxValue) return DBNull.Value;
                    var data = new MemoryStream();
                    for (int chunk; (chunk = BitConverter.ToInt32(m, at)) != 0; at += 4 + chunk) data.Write(m, at + 4, chunk);
                    at += 4;
                    bytes = data.ToArray();
                }
                else
                {
                    int n = BitConverter.ToUInt16(m, at); at += 2;
                    if (n == 0xFFFF) return DBNull.Value;
                    bytes = m.Skip(at).Take(n).ToArray();
                    at += n;
                }
                if (!text) return bytes;
                return type == 0xE7 || type == 0xEF ? Encoding.Unicode.GetString(bytes) : Encoding.UTF8.GetString(bytes);
            }
            case 0x63: case 0x23: case 0x22:
            {
                at += 4; if (type != 0x22) at += 5;
                int n = BitConverter.ToInt32(m, at); at += 4;
                if (n == -1) return DBNull.Value;
                var bytes = m.Skip(at).Take(n).ToArray(); at += n;
                return type == 0x63 ? Encoding.Unicode.GetString(bytes) : type == 0x23 ? Encoding.UTF8.GetString(bytes) : (object)bytes;
            }
            default:
                throw new NotSupportedException("parameter type 0x" + type.ToString("X2"));
        }
    }

    static DateTime ToDateTime(byte[] m, int at, int n)
    {
        if (n == 4) return new DateTime(1900, 1, 1).AddDays(BitConverter.ToUInt16(m, at)).AddMinutes(BitConverter.ToUInt16(m, at + 2));
        return new DateTime(1900, 1, 1).AddDays(BitConverter.ToInt32(m, at)).AddMilliseconds(BitConverter.ToInt32(m, at + 4) * 10 / 3.0);
    }

    static void Run(SqliteConnection sqlite, string tsql, List<KeyValuePair<string, object>> parameters, MemoryStream reply)
    {
        string sql = Rewrite(tsql);
        lock (gate)
        {
            try
            {
                using (SqliteCommand cmd = sqlite.CreateCommand())
                {
                    cmd.CommandText = sql;
                    foreach (var p in parameters ?? new List<KeyValuePair<string, object>>())
                    {
                        object v = p.Value is decimal ? (double)(decimal)p.Value : p.Value is DateTime ? ((DateTime)p.Value).ToString("yyyy-MM-dd HH:mm:ss.FFFFFFF", CultureInfo.InvariantCulture).TrimEnd('.') : p.Value;
                        cmd.Parameters.AddWithValue(p.Key, v);
                    }
                    using (SqliteDataReader reader = cmd.ExecuteReader())
                    {
                        bool any = false;
                        do
                        {
                            if (reader.FieldCount == 0) continue;
                            any = true;
                            SendResult(reader, reply);
                        } while (reader.NextResult());
                        if (!any) Done(reply, 0x10, Math.Max(reader.RecordsAffected, 0), 0xC3);
                        else reply.GetBuffer()[reply.Length - 12] &= 0xFE; // the last DONE has no more to follow
                    }
                }
            }
            catch (Exception e) when (e is SqliteException || e is InvalidOperationException || e is FormatException)
            {
                Console.Error.WriteLine("error: " + e.Message + "\n  in: " + sql);
                reply.SetLength(0);
                Error(reply, e.Message);
                Done(reply, 0x02, 0);
            }
        }
    }

    // ---- T-SQL forms that SQLite lacks ----
    static string Rewrite(string sql)
    {
        var parts = new List<string>();
        var text = new StringBuilder();
        for (int i = 0; i < sql.Length; i++)
        {
            if (sql[i] == '\'')
            {
                int end = i + 1;
                while (end < sql.Length && !(sql[end] == '\'' && (end + 1 >= sql.Length || sql[end + 1] != '\''))) end += sql[end] == '\'' ? 2 : 1;
                if (text.Length > 0 && (text[text.Length - 1] == 'N' || text[text.Length - 1] == 'n') && (text.Length == 1 || !char.IsLetterOrDigit(text[text.Length - 2]) && text[text.Length - 2] != '_'))
                    text.Length--;
                parts.Add(text.ToString());
                parts.Add(sql.Substring(i, Math.Min(end + 1, sql.Length) - i));
                text.Clear();
                i = end;
            }
            else text.Append(sql[i]);
        }
        parts.Add(text.ToString());
        for (int i = 0; i < parts.Count; i += 2)
        {
            string s = parts[i];
            s = Regex.Replace(s, @"(\[dbo\]|\bdbo)\s*\.\s*", "", RegexOptions.IgnoreCase);
            s = Regex.Replace(s, @"\bgetdate\s*\(\s*\)", "datetime('now','localtime')", RegexOptions.IgnoreCase);
            s = Regex.Replace(s, @"\bisnull\s*\(", "ifnull(", RegexOptions.IgnoreCase);
            s = Regex.Replace(s, @"\blen\s*\(", "length(", RegexOptions.IgnoreCase);
            s = Regex.Replace(s, @"\b(SCOPE_IDENTITY\s*\(\s*\)|@@IDENTITY)", "last_insert_rowid()", RegexOptions.IgnoreCase);
            s = Regex.Replace(s, @"\bCONVERT\s*\(\s*(\w+)(\s*\(\s*\d+\s*(,\s*\d+\s*)?\))?\s*,", m => "CAST(" + CastMarker + m.Groups[1].Value + ",", RegexOptions.IgnoreCase);
            parts[i] = s;
        }
        string joined = string.Concat(parts);
        joined = MoveConvertTypes(joined);
        return MoveTop(joined);
    }

    const string CastMarker = "\u0001";

    // CONVERT(type, expr) -> CAST(expr AS type)
    static string MoveConvertTypes(string sql)
    {
        int at;
        while ((at = sql.IndexOf("CAST(" + CastMarker, StringComparison.Ordinal)) >= 0)
        {
            int typeStart = at + 6, comma = sql.IndexOf(',', typeStart);
            string type = sql.Substring(typeStart, comma - typeStart);
            int end = Close(sql, comma + 1);
            sql = sql.Substring(0, at) + "CAST(" + sql.Substring(comma + 1, end - comma - 1) + " AS " + type + ")" + sql.Substring(end + 1);
        }
        return sql;
    }

    // SELECT TOP (n) ... -> SELECT ... LIMIT n, at the depth of that SELECT
    static string MoveTop(string sql)
    {
        Match m;
        while ((m = Regex.Match(sql, @"\bSELECT(\s+DISTINCT)?\s+TOP\s*(\(\s*([^()]+?)\s*\)|(\d+))", RegexOptions.IgnoreCase)).Success)
        {
            string count = m.Groups[3].Success ? m.Groups[3].Value : m.Groups[4].Value;
            int end = Close(sql, m.Index + m.Length);
            sql = sql.Substring(0, m.Index) + "SELECT" + m.Groups[1].Value + sql.Substring(m.Index + m.Length, end - m.Index - m.Length).TrimEnd(' ', ';') + " LIMIT " + count + sql.Substring(end);
        }
        return sql;
    }

    // index of the ')' that closes the level at 'from' (or the end of the text)
    static int Close(string sql, int from)
    {
        int depth = 0;
        bool quoted = false;
        for (int i = from; i < sql.Length; i++)
        {
            char c = sql[i];
            if (c == '\'') quoted = !quoted;
            else if (quoted) continue;
            else if (c == '(') depth++;
            else if (c == ')' && depth-- == 0) return i;
        }
        return sql.Length;
    }

    // ---- results ----
    enum Kind { Int, BigInt, Bit, Float, Decimal, DateTime, Text, Binary }

    static Kind KindOf(string declared, object sample)
    {
        string d = (declared ?? "").ToLowerInvariant();
        if (d.StartsWith("bigint")) return Kind.BigInt;
        if (d.Contains("int")) return Kind.Int;
        if (d.StartsWith("bit")) return Kind.Bit;
        if (d.StartsWith("float") || d.StartsWith("real") || d.StartsWith("double")) return Kind.Float;
        if (d.StartsWith("decimal") || d.StartsWith("numeric") || d.Contains("money")) return Kind.Decimal;
        if (d.Contains("date") || d.Contains("time")) return Kind.DateTime;
        if (d.Contains("char") || d.Contains("text")) return Kind.Text;
        if (d.Contains("blob") || d.Contains("binary") || d.Contains("image")) return Kind.Binary;
        if (sample is long) return (long)sample >= int.MinValue && (long)sample <= int.MaxValue ? Kind.Int : Kind.BigInt;
        if (sample is double) return Kind.Float;
        if (sample is byte[]) return Kind.Binary;
        return Kind.Text;
    }

    static void SendResult(SqliteDataReader reader, MemoryStream r)
    {
        int n = reader.FieldCount;
        var declaredTypes = new string[n];
        for (int i = 0; i < n; i++)
        {
            declaredTypes[i] = SafeType(reader, i);
            if (declaredTypes[i] != null && declaredTypes[i].ToUpperInvariant() is "INTEGER" or "REAL" or "TEXT" or "BLOB" or "NULL") declaredTypes[i] = null;
        }
        var rows = new List<object[]>();
        while (reader.Read())
        {
            var row = new object[n];
            reader.GetValues(row);
            rows.Add(row);
        }
        var kinds = new Kind[n];
        r.WriteByte(0x81);
        WriteLE16(r, n);
        for (int i = 0; i < n; i++)
        {
            object sample = rows.Select(x => x[i]).FirstOrDefault(v => v != DBNull.Value);
            string declared = declaredTypes[i];
            kinds[i] = KindOf(declared, sample);
            if (kinds[i] == Kind.Int && rows.Any(x => x[i] is long && ((long)x[i] > int.MaxValue || (long)x[i] < int.MinValue))) kinds[i] = Kind.BigInt;
            r.Write(new byte[] { 0, 0, 0, 0, 0x09, 0x00 }, 0, 6); // user type, flags: nullable, updatable unknown
            switch (kinds[i])
            {
                case Kind.Int: r.Write(new byte[] { 0x26, 4 }, 0, 2); break;
                case Kind.BigInt: r.Write(new byte[] { 0x26, 8 }, 0, 2); break;
                case Kind.Bit: r.Write(new byte[] { 0x68, 1 }, 0, 2); break;
                case Kind.Float: r.Write(new byte[] { 0x6D, 8 }, 0, 2); break;
                case Kind.Decimal: r.Write(new byte[] { 0x6A, 17, 38, (byte)Scale(declared) }, 0, 4); break;
                case Kind.DateTime: r.Write(new byte[] { 0x6F, 8 }, 0, 2); break;
                case Kind.Text: r.Write(new byte[] { 0xE7, 0xFF, 0xFF, 0x09, 0x04, 0xD0, 0x00, 0x34 }, 0, 8); break;
                case Kind.Binary: r.Write(new byte[] { 0xA5, 0xFF, 0xFF }, 0, 3); break;
            }
            byte[] name = BVarChar(reader.GetName(i));
            r.Write(name, 0, name.Length);
        }
        foreach (object[] row in rows)
        {
            r.WriteByte(0xD1);
            for (int i = 0; i < n; i++) WriteValue(r, kinds[i], row[i], Scale(declaredTypes[i]));
        }
        Done(r, 0x10 | 0x01, rows.Count);
    }

    static string SafeType(SqliteDataReader reader, int i)
    {
        try { return reader.GetDataTypeName(i); } catch { return null; }
    }

    static int Scale(string declared)
    {
        Match m = Regex.Match(declared ?? "", @",\s*(\d+)");
        return m.Success ? int.Parse(m.Groups[1].Value) : (declared ?? "").ToLowerInvariant().Contains("money") ? 4 : 2;
    }

    static void WriteValue(MemoryStream r, Kind kind, object v, int scale)
    {
        bool isNull = v == null || v == DBNull.Value;
        switch (kind)
        {
            case Kind.Int:
            case Kind.BigInt:
            case Kind.Bit:
            case Kind.Float:
            case Kind.DateTime:
            case Kind.Decimal:
                if (isNull) { r.WriteByte(0); return; }
                break;
            case Kind.Text:
            case Kind.Binary:
                if (isNull) { r.Write(BitConverter.GetBytes(ulong.MaxValue), 0, 8); return; }
                byte[] data = kind == Kind.Text ? Encoding.Unicode.GetBytes(Convert.ToString(v, CultureInfo.InvariantCulture)) : v as byte[] ?? Encoding.UTF8.GetBytes(v.ToString());
                r.Write(BitConverter.GetBytes((ulong)data.Length), 0, 8);
                if (data.Length > 0) { r.Write(BitConverter.GetBytes(data.Length), 0, 4); r.Write(data, 0, data.Length); }
                r.Write(new byte[4], 0, 4);
                return;
        }
        byte[] bytes;
        switch (kind)
        {
            case Kind.Int: bytes = BitConverter.GetBytes(Convert.ToInt32(Number(v), CultureInfo.InvariantCulture)); break;
            case Kind.BigInt: bytes = BitConverter.GetBytes(Convert.ToInt64(Number(v), CultureInfo.InvariantCulture)); break;
            case Kind.Bit: bytes = new[] { (byte)(Convert.ToDouble(Number(v), CultureInfo.InvariantCulture) != 0 ? 1 : 0) }; break;
            case Kind.Float: bytes = BitConverter.GetBytes(Convert.ToDouble(Number(v), CultureInfo.InvariantCulture)); break;
            case Kind.DateTime:
            {
                DateTime t = v is DateTime ? (DateTime)v : DateTime.Parse(v.ToString(), CultureInfo.InvariantCulture);
                var day = t - new DateTime(1900, 1, 1);
                bytes = BitConverter.GetBytes((int)Math.Floor(day.TotalDays)).Concat(BitConverter.GetBytes((int)Math.Round(t.TimeOfDay.TotalMilliseconds * 3 / 10))).ToArray();
                break;
            }
            default:
            {
                decimal d = Math.Round(Convert.ToDecimal(Number(v), CultureInfo.InvariantCulture), scale);
                var mag = System.Numerics.BigInteger.Abs(new System.Numerics.BigInteger(d * (decimal)Math.Pow(10, scale)));
                byte[] raw = mag.ToByteArray();
                bytes = new byte[17];
                bytes[0] = (byte)(d < 0 ? 0 : 1);
                Array.Copy(raw, 0, bytes, 1, Math.Min(raw.Length, 16));
                break;
            }
        }
        r.WriteByte((byte)bytes.Length);
        r.Write(bytes, 0, bytes.Length);
    }

    static object Number(object v)
    {
        if (v is string s)
        {
            double d;
            return double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? d : 0.0;
        }
        return v;
    }

    // ---- tokens ----
    static void Done(MemoryStream r, int status, long count, int command = 0xC1)
    {
        r.WriteByte(0xFD);
        WriteLE16(r, status);
        WriteLE16(r, command);
        r.Write(BitConverter.GetBytes(count), 0, 8);
    }

    static void Error(MemoryStream r, string message)
    {
        var m = new MemoryStream();
        m.Write(BitConverter.GetBytes(50000), 0, 4);
        m.WriteByte(1);
        m.WriteByte(16);
        WriteLE16(m, message.Length);
        m.Write(Unicode(message), 0, message.Length * 2);
        byte[] server = BVarChar("sqlite");
        m.Write(server, 0, server.Length);
        m.WriteByte(0);
        m.Write(BitConverter.GetBytes(1), 0, 4);
        Token(r, 0xAA, m.ToArray());
    }

    static void Token(MemoryStream r, byte token, byte[] body)
    {
        r.WriteByte(token);
        WriteLE16(r, body.Length);
        r.Write(body, 0, body.Length);
    }

    static byte[] Unicode(string s) { return Encoding.Unicode.GetBytes(s); }
    static byte[] BVarChar(string s) { return Concat(new[] { (byte)s.Length }, Unicode(s)); }
    static byte[] Concat(byte[] a, byte[] b) { return a.Concat(b).ToArray(); }
    static void WriteLE16(Stream s, int v) { s.WriteByte((byte)(v & 0xFF)); s.WriteByte((byte)(v >> 8)); }
    static void WriteBE16(Stream s, int v) { s.WriteByte((byte)(v >> 8)); s.WriteByte((byte)(v & 0xFF)); }
}
