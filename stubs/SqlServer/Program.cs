// Stand-in for Microsoft SQL Server: speaks the TDS that the site's SqlClient speaks and hands each statement to SQLite.
// Usage: SqlServer <address> <port> <data folder> <folder of <Database>.sql seed files>
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;

var listener = new TcpListener(IPAddress.Parse(args[0]), int.Parse(args[1]));
Directory.CreateDirectory(args[2]);
listener.Start();
Console.WriteLine($"SQL Server stand-in on {args[0]}:{args[1]}");
while (true)
{
    var client = listener.AcceptTcpClient();
    new Thread(() => new Tds(client, args[2], args[3]).Run()) { IsBackground = true }.Start();
}

class Tds
{
    static readonly object seedLock = new object();
    static readonly byte[] collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };
    readonly TcpClient client;
    readonly Stream net;
    readonly string dataDir, sqlDir;
    SqliteConnection db;
    int packetSize = 4096;
    bool mars;
    readonly Dictionary<int, MemoryStream> messages = new Dictionary<int, MemoryStream>();
    readonly Dictionary<int, uint> received = new Dictionary<int, uint>(), sent = new Dictionary<int, uint>();

    public Tds(TcpClient c, string dataDir, string sqlDir) { client = c; net = c.GetStream(); this.dataDir = dataDir; this.sqlDir = sqlDir; }

    public void Run()
    {
        try
        {
            while (true)
            {
                byte[] head = ReadExact(1);
                int sid = 0;
                byte[] packet;
                if (head[0] == 0x53) // SMP (MARS) header
                {
                    mars = true;
                    byte[] smp = Concat(head, ReadExact(15));
                    sid = BitConverter.ToUInt16(smp, 2);
                    byte[] payload = ReadExact((int)BitConverter.ToUInt32(smp, 4) - 16);
                    if (smp[1] == 0x01) { received[sid] = 0; sent[sid] = 0; }
                    if (smp[1] != 0x08) continue; // SYN, ACK, FIN carry no data
                    received[sid]++;
                    packet = payload;
                }
                else
                {
                    byte[] h = Concat(head, ReadExact(7));
                    packet = Concat(h, ReadExact((h[2] << 8 | h[3]) - 8));
                }
                if (!messages.TryGetValue(sid, out var msg)) messages[sid] = msg = new MemoryStream();
                msg.Write(packet, 8, packet.Length - 8);
                if ((packet[1] & 0x01) == 0) { if (mars) SendSmp(sid, 0x02, Array.Empty<byte>()); continue; }
                messages.Remove(sid);
                Handle(sid, packet[0], msg.ToArray());
            }
        }
        catch (EndOfStreamException) { }
        catch (IOException) { }
        catch (Exception e) { Console.WriteLine(e); }
        finally { db?.Dispose(); client.Close(); }
    }

    void Handle(int sid, byte type, byte[] m)
    {
        var o = new MemoryStream();
        var w = new BinaryWriter(o, Encoding.Unicode);
        switch (type)
        {
            case 0x12: // pre-login: no encryption, MARS as the client asks
                byte marsAsked = 0;
                for (int i = 0; m[i] != 0xFF; i += 5) if (m[i] == 4) marsAsked = m[m[i + 1] << 8 | m[i + 2]];
                // The reply always sets the encryption option to not supported, so no TLS is
                // negotiated, whereas SQL Server can offer or require encryption.
                w.Write(new byte[] { 0, 0, 21, 0, 6, 1, 0, 27, 0, 1, 2, 0, 28, 0, 1, 4, 0, 29, 0, 1, 0xFF, 16, 0, 0, 0, 0, 0, 2, 0, marsAsked });
                break;
            case 0x10: Login(w, m); break;
            case 0x01: // SQL batch after ALL_HEADERS
                int skip = BitConverter.ToInt32(m, 0);
                Execute(w, Encoding.Unicode.GetString(m, skip, m.Length - skip), new List<SqliteParameter>(), false);
                break;
            case 0x03: Rpc(w, m); break;
            case 0x06: Done(w, 0xFD, 0x20, 0, 0); break; // attention acknowledged
            default: Error(w, 0, $"TDS packet type {type} is not supported by the stand-in"); Done(w, 0xFD, 0x02, 0, 0); break;
        }
        Send(sid, o.ToArray());
    }

    void Login(BinaryWriter w, byte[] m)
    {
        // The user name and password in the login record are never read, so any credentials are
        // accepted, unlike SQL Server, which checks them. A database with a seed file is created
        // on first use.
        packetSize = BitConverter.ToInt32(m, 8);
        string name = Encoding.Unicode.GetString(m, BitConverter.ToUInt16(m, 68), BitConverter.ToUInt16(m, 70) * 2);
        string seed = Path.Combine(sqlDir, name + ".sql"), file = Path.Combine(dataDir, name + ".db");
        if (!Regex.IsMatch(name, @"^\w+$") || !File.Exists(seed))
        {
            Error(w, 4060, $"Cannot open database \"{name}\" requested by the login. The login failed.");
            Done(w, 0xFD, 0x02, 0, 0);
            return;
        }
        lock (seedLock)
        {
            bool create = !File.Exists(file);
            db = new SqliteConnection("Data Source=" + file);
            db.Open();
            if (create)
            {
                using var cmd = db.CreateCommand();
                cmd.CommandText = "PRAGMA journal_mode=WAL; BEGIN; " + File.ReadAllText(seed) + "; COMMIT;";
                cmd.ExecuteNonQuery();
            }
        }
        EnvChange(w, 1, BVarChar(name), BVarChar("master"));
        EnvChange(w, 7, Concat(new byte[] { 5 }, collation), new byte[] { 0 });
        byte[] prog = BVarChar("Microsoft SQL Server");
        w.Write((byte)0xAD); w.Write((ushort)(1 + 4 + prog.Length + 4));
        w.Write(new byte[] { 1, 0x74, 0, 0, 4 }); w.Write(prog); w.Write(new byte[] { 12, 0, 0, 0 });
        EnvChange(w, 4, BVarChar(packetSize.ToString()), BVarChar("4096"));
        Done(w, 0xFD, 0, 0, 0);
    }

    void Rpc(BinaryWriter w, byte[] m)
    {
        var r = new BinaryReader(new MemoryStream(m), Encoding.Unicode);
        r.BaseStream.Position = r.ReadInt32();
        ushort nameLen = r.ReadUInt16();
        string proc = nameLen == 0xFFFF ? "#" + r.ReadUInt16() : Encoding.Unicode.GetString(r.ReadBytes(nameLen * 2));
        r.ReadUInt16(); // option flags
        string sql = null;
        var ps = new List<SqliteParameter>();
        try
        {
            // Only sp_executesql, by name or by id 10, is run. SQL Server accepts any procedure,
            // but here every other RPC gets error 50000.
            if (proc != "#10" && proc != "sp_executesql") throw new NotSupportedException($"Procedure {proc} is not supported by the stand-in");
            for (int i = 0; r.BaseStream.Position < m.Length; i++)
            {
                string name = Encoding.Unicode.GetString(r.ReadBytes(r.ReadByte() * 2));
                r.ReadByte(); // status flags
                object value = ReadValue(r);
                if (i == 0) sql = (string)value;
                else if (i > 1) ps.Add(new SqliteParameter(name, value ?? DBNull.Value));
            }
        }
        catch (Exception e)
        {
            Error(w, 50000, e.Message);
            Done(w, 0xFE, 0x02, 0, 0);
            return;
        }
        Execute(w, sql, ps, true);
    }

    static object ReadValue(BinaryReader r)
    {
        byte type = r.ReadByte();
        switch (type)
        {
            case 0x26: case 0x68: case 0x6D: case 0x6F: // INTN, BITN, FLTN, DATETIMN
                {
                    r.ReadByte();
                    int len = r.ReadByte();
                    if (len == 0) return null;
                    byte[] b = r.ReadBytes(len);
                    if (type == 0x68) return b[0] != 0 ? 1L : 0L;
                    if (type == 0x6D) return len == 4 ? BitConverter.ToSingle(b) : BitConverter.ToDouble(b);
                    if (type == 0x26) return len == 1 ? b[0] : len == 2 ? BitConverter.ToInt16(b) : len == 4 ? BitConverter.ToInt32(b) : BitConverter.ToInt64(b);
                    DateTime d = len == 4 ? new DateTime(1900, 1, 1).AddDays(BitConverter.ToUInt16(b)).AddMinutes(BitConverter.ToUInt16(b, 2))
                        : new DateTime(1900, 1, 1).AddDays(BitConverter.ToInt32(b)).AddMilliseconds(Math.Round(BitConverter.ToUInt32(b, 4) * 10 / 3.0));
                    return d.ToString(d.TimeOfDay == TimeSpan.Zero ? "yyyy-MM-dd" : "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
                }
            case 0x6A: case 0x6C: // DECIMALN, NUMERICN
                {
                    r.ReadByte(); r.ReadByte(); byte scale = r.ReadByte();
                    int len = r.ReadByte();
                    if (len == 0) return null;
                    bool positive = r.ReadByte() == 1;
                    var mag = new System.Numerics.BigInteger(r.ReadBytes(len - 1), isUnsigned: true);
                    return (double)(positive ? mag : -mag) / Math.Pow(10, scale);
                }
            case 0xE7: case 0xA7: case 0xEF: case 0xAF: // NVARCHAR, VARCHAR, NCHAR, CHAR
                {
                    ushort max = r.ReadUInt16();
                    r.ReadBytes(5);
                    Encoding enc = type == 0xE7 || type == 0xEF ? Encoding.Unicode : Encoding.Latin1;
                    byte[] b;
                    if (max == 0xFFFF) // PLP
                    {
                        if (r.ReadUInt64() == ulong.MaxValue) return null;
                        var s = new MemoryStream();
                        for (uint chunk; (chunk = r.ReadUInt32()) != 0;) s.Write(r.ReadBytes((int)chunk));
                        b = s.ToArray();
                    }
                    else
                    {
                        ushort len = r.ReadUInt16();
                        if (len == 0xFFFF) return null;
                        b = r.ReadBytes(len);
                    }
                    return IsoDate(enc.GetString(b));
                }
            default: throw new NotSupportedException($"Parameter type 0x{type:X2} is not supported by the stand-in");
        }
    }

    // SQL Server reads en-GB date strings as dates; SQLite keeps dates as ISO text.
    static string IsoDate(string s) => Regex.Replace(s, @"^(\d{2})/(\d{2})/(\d{4})( \d{2}:\d{2}:\d{2})?$", "$3-$2-$1$4");

    static string Translate(string sql)
    {
        // SQL Server reads date literals according to the session's language and DATEFORMAT. This
        // code rewrites only quoted dd/mm/yyyy literals and a leading SELECT TOP n; all other
        // T-SQL goes to SQLite unchanged.
        sql = Regex.Replace(sql, @"'(\d{2})/(\d{2})/(\d{4})( \d{2}:\d{2}:\d{2})?'", "'$3-$2-$1$4'");
        return Regex.Replace(sql, @"^\s*SELECT\s+TOP\s+(\d+)\s+(.*?)[\s;]*$", "SELECT $2 LIMIT $1", RegexOptions.IgnoreCase | RegexOptions.Singleline);
    }

    void Execute(BinaryWriter w, string sql, List<SqliteParameter> ps, bool rpc)
    {
        byte done = rpc ? (byte)0xFF : (byte)0xFD;
        try
        {
            using var cmd = db.CreateCommand();
            cmd.CommandText = Translate(sql);
            cmd.Parameters.AddRange(ps);
            var sets = new List<(string[] names, string[] decl, List<object[]> rows)>();
            int affected;
            using (var rd = cmd.ExecuteReader())
            {
                do
                {
                    if (rd.FieldCount == 0) continue;
                    var names = new string[rd.FieldCount];
                    var decl = new string[rd.FieldCount];
                    for (int i = 0; i < names.Length; i++)
                    {
                        names[i] = rd.GetName(i);
                        try { decl[i] = rd.GetDataTypeName(i).ToUpperInvariant(); } catch { decl[i] = ""; }
                    }
                    var rows = new List<object[]>();
                    while (rd.Read()) { var row = new object[names.Length]; rd.GetValues(row); rows.Add(row); }
                    sets.Add((names, decl, rows));
                } while (rd.NextResult());
                affected = rd.RecordsAffected;
            }
            foreach (var (names, decl, rows) in sets)
            {
                WriteRows(w, names, decl, rows);
                Done(w, done, 0x10 | 0x01, 0xC1, rows.Count);
            }
            if (sets.Count == 0) Done(w, done, 0x10 | 0x01, 0xC3, Math.Max(affected, 0));
        }
        catch (Exception e)
        {
            // Error numbers are 50000 plus SQLite's code rather than SQL Server's own numbers, and
            // Error always reports severity 16. Code that checks for a particular SQL Server error
            // number will not find it.
            Error(w, e is SqliteException se ? 50000 + se.SqliteErrorCode : 50000, e.Message);
            Done(w, done, 0x02 | 0x01, 0, 0);
        }
        if (rpc) { w.Write((byte)0x79); w.Write(0); }
        Done(w, rpc ? (byte)0xFE : (byte)0xFD, 0, 0xE0, 0);
    }

    // Column types: BIT where declared BIT, INT/BIGINT where every value is an integer, FLOAT where every value is a number, else NVARCHAR(MAX).
    static void WriteRows(BinaryWriter w, string[] names, string[] decl, List<object[]> rows)
    {
        // Types come from the values returned, not from table definitions. Dates stored as text
        // arrive as NVARCHAR(MAX), blobs arrive as base64 strings, and a column with no non-null
        // values is also sent as NVARCHAR(MAX). SQL Server would send datetime or varbinary
        // columns instead.
        var kinds = new char[names.Length];
        w.Write((byte)0x81); w.Write((ushort)names.Length);
        for (int i = 0; i < names.Length; i++)
        {
            var vals = rows.Select(r => r[i]).Where(v => v is not DBNull).ToList();
            kinds[i] = decl[i].Contains("BIT") && vals.All(v => v is long) ? 'b'
                : vals.Count > 0 && vals.All(v => v is long l && l >= int.MinValue && l <= int.MaxValue) ? 'i'
                : vals.Count > 0 && vals.All(v => v is long) ? 'l'
                : vals.Count > 0 && vals.All(v => v is long || v is double) ? 'f' : 's';
            w.Write(0); w.Write((ushort)0x0009);
            switch (kinds[i])
            {
                case 'b': w.Write(new byte[] { 0x68, 1 }); break;
                case 'i': w.Write(new byte[] { 0x26, 4 }); break;
                case 'l': w.Write(new byte[] { 0x26, 8 }); break;
                case 'f': w.Write(new byte[] { 0x6D, 8 }); break;
                default: w.Write(new byte[] { 0xE7, 0xFF, 0xFF }); w.Write(collation); break;
            }
            w.Write(BVarChar(names[i]));
        }
        foreach (var row in rows)
        {
            w.Write((byte)0xD1);
            for (int i = 0; i < row.Length; i++)
            {
                object v = row[i];
                bool isNull = v is DBNull;
                switch (kinds[i])
                {
                    case 'b': if (isNull) w.Write((byte)0); else { w.Write((byte)1); w.Write((byte)((long)v != 0 ? 1 : 0)); } break;
                    case 'i': if (isNull) w.Write((byte)0); else { w.Write((byte)4); w.Write((int)(long)v); } break;
                    case 'l': if (isNull) w.Write((byte)0); else { w.Write((byte)8); w.Write((long)v); } break;
                    case 'f': if (isNull) w.Write((byte)0); else { w.Write((byte)8); w.Write(Convert.ToDouble(v)); } break;
                    default:
                        if (isNull) { w.Write(ulong.MaxValue); break; }
                        byte[] b = Encoding.Unicode.GetBytes(v is byte[] blob ? Convert.ToBase64String(blob) : Convert.ToString(v, CultureInfo.InvariantCulture));
                        w.Write((ulong)b.Length);
                        if (b.Length > 0) { w.Write(b.Length); w.Write(b); }
                        w.Write(0);
                        break;
                }
            }
        }
    }

    static void Done(BinaryWriter w, byte token, ushort status, ushort cmd, long count)
    {
        w.Write(token); w.Write(status); w.Write(cmd); w.Write(count);
    }

    static void Error(BinaryWriter w, int number, string message)
    {
        byte[] msg = Encoding.Unicode.GetBytes(message), server = BVarChar("127.0.0.1");
        w.Write((byte)0xAA); w.Write((ushort)(4 + 1 + 1 + 2 + msg.Length + server.Length + 1 + 4));
        w.Write(number); w.Write((byte)1); w.Write((byte)16);
        w.Write((ushort)message.Length); w.Write(msg); w.Write(server); w.Write((byte)0); w.Write(1);
    }

    static void EnvChange(BinaryWriter w, byte type, byte[] newValue, byte[] oldValue)
    {
        w.Write((byte)0xE3); w.Write((ushort)(1 + newValue.Length + oldValue.Length));
        w.Write(type); w.Write(newValue); w.Write(oldValue);
    }

    static byte[] BVarChar(string s) => Concat(new[] { (byte)s.Length }, Encoding.Unicode.GetBytes(s));

    static byte[] Concat(byte[] a, byte[] b) => a.Concat(b).ToArray();

    // Splits a reply into TDS packets (type 4), each in its own SMP data packet when MARS is on.
    void Send(int sid, byte[] data)
    {
        int room = packetSize - 8, at = 0;
        do
        {
            int n = Math.Min(room, data.Length - at);
            byte[] p = new byte[n + 8];
            p[0] = 4; p[1] = (byte)(at + n == data.Length ? 1 : 0);
            p[2] = (byte)((n + 8) >> 8); p[3] = (byte)(n + 8); p[5] = 0x33; p[6] = 1;
            Array.Copy(data, at, p, 8, n);
            if (mars) SendSmp(sid, 0x08, p); else net.Write(p);
            at += n;
        } while (at < data.Length);
        net.Flush();
    }

    void SendSmp(int sid, byte flags, byte[] payload)
    {
        var h = new byte[16];
        h[0] = 0x53; h[1] = flags;
        BitConverter.GetBytes((ushort)sid).CopyTo(h, 2);
        BitConverter.GetBytes((uint)(16 + payload.Length)).CopyTo(h, 4);
        sent.TryGetValue(sid, out uint seq);
        if (flags == 0x08) sent[sid] = ++seq;
        BitConverter.GetBytes(seq).CopyTo(h, 8);
        BitConverter.GetBytes(received.GetValueOrDefault(sid) + 4).CopyTo(h, 12);
        net.Write(Concat(h, payload));
        net.Flush();
    }

    byte[] ReadExact(int n)
    {
        var b = new byte[n];
        for (int at = 0; at < n;)
        {
            int got = net.Read(b, at, n - at);
            if (got == 0) throw new EndOfStreamException();
            at += got;
        }
        return b;
    }
}
