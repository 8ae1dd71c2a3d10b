/*
 * Frames TDS messages over a network stream: ReadMessage joins packets up to the end-of-message
 * bit and notes a reset-connection request, and Send splits a reply into packets of the negotiated
 * size. The static helpers build the pre-login answer and read LOGIN7. TokenWriter builds reply
 * token streams, and RpcReader decodes RPC parameters into ColType values, covering only the types
 * in its switch.
 */
using System.Net.Sockets;
using System.Text;

// TDS 7.4 framing: packets in, token streams out (only what SqlClient needs of this server).
sealed class TdsConnection
{
    readonly NetworkStream net;
    int packetSize = 4096;
    public bool ResetRequested;

    public TdsConnection(NetworkStream net) { this.net = net; }

    // Reads one whole message (all packets to EOM); returns its type, or -1 at end of stream.
    public int ReadMessage(out byte[] data)
    {
        var buf = new MemoryStream();
        int type = -1;
        ResetRequested = false;
        while (true)
        {
            var head = new byte[8];
            if (!ReadExact(head, 8)) { data = null; return -1; }
            type = head[0];
            if ((head[1] & 0x08) != 0) ResetRequested = true;
            int len = (head[2] << 8) | head[3];
            var body = new byte[len - 8];
            if (!ReadExact(body, body.Length)) { data = null; return -1; }
            buf.Write(body);
            if ((head[1] & 0x01) != 0) break;
        }
        data = buf.ToArray();
        return type;
    }

    bool ReadExact(byte[] b, int n)
    {
        int off = 0;
        while (off < n)
        {
            int r = net.Read(b, off, n - off);
            if (r <= 0) return false;
            off += r;
        }
        return true;
    }

    public void Send(byte type, byte[] data)
    {
        int max = packetSize - 8, off = 0;
        byte id = 1;
        do
        {
            int n = Math.Min(max, data.Length - off);
            bool last = off + n >= data.Length;
            var p = new byte[n + 8];
            p[0] = type; p[1] = (byte)(last ? 1 : 0);
            p[2] = (byte)((n + 8) >> 8); p[3] = (byte)(n + 8);
            p[6] = id++;
            Array.Copy(data, off, p, 8, n);
            net.Write(p, 0, p.Length);
            off += n;
        } while (off < data.Length);
    }

    public static byte[] PreLoginResponse()
    {
        // VERSION 11.0, ENCRYPTION = ENCRYPT_NOT_SUP, INSTOPT, THREADID (empty), MARS off
        var opts = new (byte Token, byte[] Data)[]
        {
            (0, new byte[] { 11, 0, 0, 0, 0, 0 }), (1, new byte[] { 2 }), (2, new byte[] { 0 }), (3, new byte[0]), (4, new byte[] { 0 }),
        };
        var ms = new MemoryStream();
        int offset = opts.Length * 5 + 1;
        foreach (var o in opts)
        {
            ms.WriteByte(o.Token); ms.WriteByte((byte)(offset >> 8)); ms.WriteByte((byte)offset);
            ms.WriteByte((byte)(o.Data.Length >> 8)); ms.WriteByte((byte)o.Data.Length);
            offset += o.Data.Length;
        }
        ms.WriteByte(0xFF);
        foreach (var o in opts) ms.Write(o.Data);
        return ms.ToArray();
    }

    public sealed class Login
    {
        public string User, Password, Database;
        public int PacketSize;
    }

    public static Login ParseLogin7(byte[] d)
    {
        string Str(int pos)
        {
            int off = BitConverter.ToUInt16(d, pos), len = BitConverter.ToUInt16(d, pos + 2);
            return Encoding.Unicode.GetString(d, off, len * 2);
        }
        // Only packet size, user, database and password are read; the other LOGIN7 fields, such as
        // the client's TDS version and options, are ignored here.
        var login = new Login { PacketSize = BitConverter.ToInt32(d, 8), User = Str(40), Database = Str(68) };
        int pOff = BitConverter.ToUInt16(d, 44), pLen = BitConverter.ToUInt16(d, 46);
        var pwd = new byte[pLen * 2];
        for (int i = 0; i < pwd.Length; i++)
        {
            int b = d[pOff + i] ^ 0xA5;
            pwd[i] = (byte)(((b & 0x0F) << 4) | (b >> 4));
        }
        login.Password = Encoding.Unicode.GetString(pwd);
        return login;
    }

    public void SetPacketSize(int size) { packetSize = Math.Clamp(size, 512, 32767); }
}

enum ColType { Int, BigInt, Bit, Float, DateTime, NVarChar, VarBinary }

sealed class Column
{
    public string Name;
    public ColType Type;
}

// Builds a server response token stream.
sealed class TokenWriter
{
    // Korean_Wansung_CI_AS: LCID 0x0412, ignore case; its code page (949) decodes varchar parameters.
    public static readonly byte[] Collation = { 0x12, 0x04, 0xD0, 0x00, 0x00 };
    readonly MemoryStream ms = new();

    public byte[] ToArray() => ms.ToArray();
    public long Mark => ms.Length;
    public void Reset(long mark) => ms.SetLength(mark);
    void U8(int v) => ms.WriteByte((byte)v);
    void U16(int v) { U8(v); U8(v >> 8); }
    void U32(long v) { U16((int)(v & 0xFFFF)); U16((int)(v >> 16)); }
    void U64(ulong v) { U32((long)(v & 0xFFFFFFFF)); U32((long)(v >> 32)); }
    void BVarChar(string s) { U8(s.Length); ms.Write(Encoding.Unicode.GetBytes(s)); }
    void USVarChar(string s) { U16(s.Length); ms.Write(Encoding.Unicode.GetBytes(s)); }

    public void LoginAck()
    {
        var body = new TokenWriter();
        // LOGINACK always reports TDS 7.4 and server version 11.0 here, whatever the client asked
        // for.
        body.U8(1); body.U8(0x74); body.U8(0); body.U8(0); body.U8(4);
        body.BVarChar("Microsoft SQL Server"); body.U8(11); body.U8(0); body.U8(0); body.U8(0);
        U8(0xAD); U16((int)body.ms.Length); ms.Write(body.ToArray());
    }

    public void EnvChange(int type, string newValue, string oldValue)
    {
        var body = new TokenWriter();
        body.U8(type); body.BVarChar(newValue); body.BVarChar(oldValue);
        U8(0xE3); U16((int)body.ms.Length); ms.Write(body.ToArray());
    }

    public void EnvCollation()
    {
        U8(0xE3); U16(8); U8(7); U8(5); ms.Write(Collation); U8(0);
    }

    public void Error(int number, string message, int cls = 16, int state = 1)
    {
        var body = new TokenWriter();
        body.U32(number); body.U8(state); body.U8(cls); body.USVarChar(message);
        // The server name, empty procedure name and line number 1 are fixed here, unlike SQL
        // Server, which reports where the error was raised.
        body.BVarChar("SqlServerStandIn"); body.BVarChar(""); body.U32(1);
        U8(0xAA); U16((int)body.ms.Length); ms.Write(body.ToArray());
    }

    public void Done(int token, int status, int curCmd, long count)
    {
        U8(token); U16(status); U16(curCmd); U64((ulong)count);
    }

    public void ReturnStatus(int value) { U8(0x79); U32(value); }

    void TypeInfo(ColType t, bool plp)
    {
        switch (t)
        {
            case ColType.Int: U8(0x26); U8(4); break;
            case ColType.BigInt: U8(0x26); U8(8); break;
            case ColType.Bit: U8(0x68); U8(1); break;
            case ColType.Float: U8(0x6D); U8(8); break;
            case ColType.DateTime: U8(0x6F); U8(8); break;
            case ColType.VarBinary: U8(0xA5); U16(plp ? 0xFFFF : 8000); break;
            default: U8(0xE7); U16(plp ? 0xFFFF : 8000); ms.Write(Collation); break;
        }
    }

    public void ColMetadata(IList<Column> cols)
    {
        U8(0x81); U16(cols.Count);
        foreach (var c in cols)
        {
            // Every column is flagged nullable with user type 0, and string and binary columns go
            // out as max-length PLP types, unlike SQL Server, which sends each column's declared
            // nullability and length.
            U32(0); U16(0x0009);
            TypeInfo(c.Type, true);
            BVarChar(c.Name ?? "");
        }
    }

    public void Row(IList<Column> cols, object[] values)
    {
        U8(0xD1);
        for (int i = 0; i < cols.Count; i++) Value(cols[i].Type, values[i], true);
    }

    public void ReturnValue(int ordinal, string name, ColType type, object value)
    {
        U8(0xAC); U16(ordinal); BVarChar(name); U8(1); U32(0); U16(0x0009);
        TypeInfo(type, false);
        Value(type, value, false);
    }

    void Value(ColType t, object v, bool plp)
    {
        if (v is DBNull) v = null;
        switch (t)
        {
            case ColType.Int:
                if (v == null) U8(0); else { U8(4); U32(Convert.ToInt32(Values.ToNumber(v))); }
                break;
            case ColType.BigInt:
                if (v == null) U8(0); else { U8(8); U64((ulong)Convert.ToInt64(Values.ToNumber(v))); }
                break;
            case ColType.Bit:
                if (v == null) U8(0); else { U8(1); U8(Convert.ToInt64(Values.ToNumber(v)) != 0 ? 1 : 0); }
                break;
            case ColType.Float:
                if (v == null) U8(0); else { U8(8); ms.Write(BitConverter.GetBytes(Convert.ToDouble(Values.ToNumber(v)))); }
                break;
            case ColType.DateTime:
                if (v == null || !Values.TryDate(v, out var dt)) { U8(0); break; }
                U8(8);
                U32((dt.Date - new DateTime(1900, 1, 1)).Days);
                U32((long)Math.Round(dt.TimeOfDay.TotalMilliseconds * 0.3));
                break;
            default:
                byte[] bytes = v == null ? null : t == ColType.VarBinary && v is byte[] b ? b : Encoding.Unicode.GetBytes(Values.ToText(v));
                if (plp)
                {
                    if (bytes == null) { U64(ulong.MaxValue); break; }
                    U64((ulong)bytes.Length);
                    if (bytes.Length > 0) { U32(bytes.Length); ms.Write(bytes); }
                    U32(0);
                }
                else if (bytes == null) U16(0xFFFF);
                else { U16(Math.Min(bytes.Length, 8000)); ms.Write(bytes, 0, Math.Min(bytes.Length, 8000)); }
                break;
        }
    }
}

// Reads an RPC request: the procedure and its parameters.
sealed class RpcReader
{
    readonly byte[] d;
    int p;
    public RpcReader(byte[] data) { d = data; p = BitConverter.ToInt32(d, 0); }

    public sealed class Param
    {
        public string Name;
        public bool Output;
        public ColType Type;
        public object Value;
    }

    public bool More => p < d.Length;

    public string ReadProcName()
    {
        int len = U16();
        if (len == 0xFFFF)
        {
            int id = U16();
            p += 2;
            // Only procedure ID 10 is named; any other well-known ID, such as sp_prepare or
            // sp_execute in the protocol, comes back as '#' and the number.
            return id switch { 10 => "sp_executesql", _ => "#" + id };
        }
        string name = Encoding.Unicode.GetString(d, p, len * 2);
        p += len * 2 + 2;
        return name;
    }

    public Param ReadParam()
    {
        if (d[p] == 0x80 || d[p] == 0xFF) { p++; return null; }
        var prm = new Param();
        int nlen = d[p++];
        prm.Name = Encoding.Unicode.GetString(d, p, nlen * 2);
        p += nlen * 2;
        prm.Output = (d[p++] & 1) != 0;
        int type = d[p++];
        switch (type)
        {
            case 0x26: case 0x68: case 0x6D: case 0x6E: case 0x6F: case 0x24:
                {
                    p++;
                    int len = d[p++];
                    prm.Type = type switch { 0x68 => ColType.Bit, 0x6D or 0x6E => ColType.Float, 0x6F => ColType.DateTime, 0x24 => ColType.NVarChar, _ => ColType.BigInt };
                    prm.Value = len == 0 ? null : FixedValue(type, len);
                    p += len;
                    break;
                }
            case 0x6A: case 0x6C:
                {
                    p++; p++; int scale = d[p++];
                    int len = d[p++];
                    // Decimal and numeric parameters become doubles here, so digits beyond double
                    // precision are lost, where SQL Server keeps them exact.
                    prm.Type = ColType.Float;
                    if (len > 0)
                    {
                        decimal m = 0, f = 1;
                        for (int i = 1; i < len; i++) { m += d[p + i] * f; f *= 256; }
                        for (int i = 0; i < scale; i++) m /= 10;
                        prm.Value = (double)(d[p] == 0 ? -m : m);
                    }
                    p += len;
                    break;
                }
            case 0x28: case 0x29: case 0x2A: case 0x2B:
                {
                    int scale = type == 0x28 ? 0 : d[p++];
                    int len = d[p++];
                    prm.Type = ColType.DateTime;
                    if (len > 0) prm.Value = Values.FormatDate(NewDate(type, scale, len));
                    p += len;
                    break;
                }
            case 0xA5: case 0xA7: case 0xAD: case 0xAF: case 0xE7: case 0xEF:
                {
                    int max = U16();
                    Encoding enc = Encoding.Unicode;
                    if (type == 0xA7 || type == 0xAF) enc = CodePage(d, p);
                    if (type != 0xA5 && type != 0xAD) p += 5;
                    byte[] bytes = max == 0xFFFF ? Plp() : ShortBytes();
                    bool binary = type == 0xA5 || type == 0xAD;
                    prm.Type = binary ? ColType.VarBinary : ColType.NVarChar;
                    prm.Value = bytes == null ? null : binary ? bytes : enc.GetString(bytes);
                    break;
                }
            case 0x22: case 0x23: case 0x63:
                {
                    p += 4;
                    Encoding enc = type == 0x63 ? Encoding.Unicode : CodePage(d, p);
                    if (type != 0x22) p += 5;
                    int len = BitConverter.ToInt32(d, p); p += 4;
                    prm.Type = type == 0x22 ? ColType.VarBinary : ColType.NVarChar;
                    if (len >= 0)
                    {
                        prm.Value = type == 0x22 ? d[p..(p + len)] : enc.GetString(d, p, len);
                        p += len;
                    }
                    break;
                }
            default:
                {
                    int len = type switch { 0x30 or 0x32 => 1, 0x34 => 2, 0x38 or 0x3A or 0x3B or 0x7A => 4, 0x1F => 0, _ => 8 };
                    prm.Type = type switch { 0x3D or 0x3A => ColType.DateTime, 0x3B or 0x3E or 0x3C or 0x7A => ColType.Float, _ => ColType.BigInt };
                    int vt = type switch { 0x30 or 0x34 or 0x38 or 0x7F => 0x26, 0x32 => 0x68, 0x3B or 0x3E => 0x6D, 0x3C or 0x7A => 0x6E, _ => 0x6F };
                    prm.Value = len == 0 ? null : FixedValue(vt, len);
                    p += len;
                    break;
                }
        }
        return prm;
    }

    static Encoding CodePage(byte[] d, int p)
    {
        int lcid = d[p] | (d[p + 1] << 8) | ((d[p + 2] & 0x0F) << 16);
        // Only these four LCIDs map to their code pages; every other collation decodes as code
        // page 1252 here.
        int cp = lcid switch { 0x0412 => 949, 0x0411 => 932, 0x0804 => 936, 0x0404 => 950, _ => 1252 };
        return Encoding.GetEncoding(cp);
    }

    object FixedValue(int type, int len)
    {
        switch (type)
        {
            case 0x68: return (long)d[p];
            case 0x6D: return len == 4 ? (double)BitConverter.ToSingle(d, p) : BitConverter.ToDouble(d, p);
            case 0x6E:
                return len == 4 ? BitConverter.ToInt32(d, p) / 10000.0
                    : (((long)BitConverter.ToInt32(d, p) << 32) | BitConverter.ToUInt32(d, p + 4)) / 10000.0;
            case 0x6F:
                if (len == 4) return Values.FormatDate(new DateTime(1900, 1, 1).AddDays(BitConverter.ToUInt16(d, p)).AddMinutes(BitConverter.ToUInt16(d, p + 2)));
                return Values.FormatDate(new DateTime(1900, 1, 1).AddDays(BitConverter.ToInt32(d, p)).AddMilliseconds(BitConverter.ToUInt32(d, p + 4) / 0.3));
            case 0x24: return new Guid(d[p..(p + 16)]).ToString().ToUpperInvariant();
            default:
                return len switch { 1 => (long)d[p], 2 => (long)BitConverter.ToInt16(d, p), 4 => (long)BitConverter.ToInt32(d, p), _ => BitConverter.ToInt64(d, p) };
        }
    }

    DateTime NewDate(int type, int scale, int len)
    {
        long time = 0; int tlen = type == 0x28 ? 0 : len - 3 - (type == 0x2B ? 2 : 0);
        for (int i = tlen - 1; i >= 0; i--) time = time * 256 + d[p + i];
        int days = d[p + tlen] | (d[p + tlen + 1] << 8) | (d[p + tlen + 2] << 16);
        var dt = new DateTime(1, 1, 1).AddDays(days);
        if (tlen > 0) dt = dt.AddTicks(time * (long)Math.Pow(10, 7 - scale));
        return dt;
    }

    int U16() { int v = d[p] | (d[p + 1] << 8); p += 2; return v; }

    byte[] ShortBytes()
    {
        int len = U16();
        if (len == 0xFFFF) return null;
        var b = d[p..(p + len)]; p += len; return b;
    }

    byte[] Plp()
    {
        ulong total = BitConverter.ToUInt64(d, p); p += 8;
        if (total == ulong.MaxValue) return null;
        var ms = new MemoryStream();
        while (true)
        {
            int len = BitConverter.ToInt32(d, p); p += 4;
            if (len == 0) break;
            ms.Write(d, p, len); p += len;
        }
        return ms.ToArray();
    }
}
