// Stand-in for Microsoft SQL Server: speaks enough TDS 7.4 for Mono's System.Data.SqlClient (PRELOGIN
// without encryption, LOGIN7 with SQL logins, SQL batches, typed result sets, row counts and errors) and
// runs each batch on SQLite (Motor.cs), one in-memory database per folder of the data directory.
// Usage: dotnet SqlServerStandIn.dll <port> [<datadir>]; port 0 takes a free port. It prints
// "listening on 127.0.0.1:<port>" once the data is loaded. Logins are the lines of <datadir>/logins.txt.
using System.Net;
using System.Net.Sockets;
using System.Text;

static class Program
{
    static Dictionary<string, string> logins = new(StringComparer.OrdinalIgnoreCase);

    static void Main(string[] a)
    {
        string dir = a.Length > 1 ? a[1] : Path.Combine(AppContext.BaseDirectory, "../../../data");
        foreach (var l in File.ReadAllLines(Path.Combine(dir, "logins.txt")))
            if (l.Trim().Length > 0 && l[0] != '#') logins[l.Split(' ', 2)[0]] = l.Split(' ', 2)[1].Trim();
        Motor.Cargar(dir);
        var escucha = new TcpListener(IPAddress.Loopback, int.Parse(a[0]));
        escucha.Start();
        Console.WriteLine("listening on 127.0.0.1:" + ((IPEndPoint)escucha.LocalEndpoint).Port);
        while (true)
        {
            var c = escucha.AcceptTcpClient();
            new Thread(() => Atender(c)) { IsBackground = true }.Start();
        }
    }

    // One thread per connection: reads each client message and answers it with one tabular response.
    static void Atender(TcpClient cliente)
    {
        string bd = null;
        using var s = cliente.GetStream();
        try
        {
            while (true)
            {
                var m = Leer(s, out int tipo);
                var t = new Tds();
                bool cerrar = false;
                if (tipo == 0x12)
                    // PRELOGIN: version 12.0, encryption not supported, no instance, no MARS.
                    t.w.Write(new byte[] { 0, 0, 21, 0, 6, 1, 0, 27, 0, 1, 2, 0, 28, 0, 1, 4, 0, 29, 0, 1, 0xFF, 12, 0, 0x0F, 0xA0, 0, 0, 2, 0, 0 });
                else if (tipo == 0x10)
                    cerrar = !Login(m, t, ref bd);
                else if (tipo == 0x01)
                {
                    int cab = BitConverter.ToInt32(m, 0);   // ALL_HEADERS
                    Motor.Ejecutar(bd, Encoding.Unicode.GetString(m, cab, m.Length - cab), t);
                }
                else if (tipo == 0x06)
                    t.Done(0x20, 0, 0);
                else
                    t.Error(50000, "Unsupported TDS request type " + tipo);
                // Request types other than PRELOGIN, LOGIN7, SQL batch and attention get only an
                // error here. That includes RPC, which SqlClient uses for commands with parameters
                // and for stored procedures, and which SQL Server would run.
                Enviar(s, t.Fin());
                if (cerrar) return;
            }
        }
        catch (EndOfStreamException) { }
        catch (IOException) { }
    }

    static bool Login(byte[] m, Tds t, ref string bd)
    {
        string Texto(int at) => Encoding.Unicode.GetString(m, BitConverter.ToUInt16(m, at), BitConverter.ToUInt16(m, at + 2) * 2);
        string usuario = Texto(40), nombreBd = Texto(68);
        var pwd = new byte[BitConverter.ToUInt16(m, 46) * 2];
        for (int i = 0; i < pwd.Length; i++)
        {
            int b = m[BitConverter.ToUInt16(m, 44) + i] ^ 0xA5;
            pwd[i] = (byte)((b >> 4) | (b << 4));
        }
        // Any LOGIN7 with the integrated security flag set is refused, whereas SQL Server can
        // accept Windows logins. Only the names and passwords from logins.txt get in.
        if ((m[25] & 0x80) != 0)
            t.Error(18452, "Login failed. The login is from an untrusted domain and cannot be used with Integrated authentication.", 14);
        else if (!logins.TryGetValue(usuario, out var clave) || clave != Encoding.Unicode.GetString(pwd))
            t.Error(18456, "Login failed for user '" + usuario + "'.", 14);
        else if (!Motor.Existe(nombreBd))
            t.Error(4060, "Cannot open database \"" + nombreBd + "\" requested by the login. The login failed.", 11);
        else
        {
            bd = nombreBd;
            t.Token(0xE3, w => { w.Write((byte)1); Tds.BVar(w, nombreBd); Tds.BVar(w, "master"); });
            t.Token(0xE3, w => { w.Write((byte)7); w.Write((byte)5); w.Write(Tds.Colacion); w.Write((byte)0); });
            // The packet size is always reported as 4096 whatever the client asked for, and Enviar
            // splits responses to match. SQL Server can grant other sizes.
            t.Token(0xE3, w => { w.Write((byte)4); Tds.BVar(w, "4096"); Tds.BVar(w, "4096"); });
            t.Token(0xAD, w =>
            {
                w.Write((byte)1);
                w.Write(new byte[] { 0x74, 0, 0, 4 });
                Tds.BVar(w, "Microsoft SQL Server");
                w.Write(new byte[] { 12, 0, 0x0F, 0xA0 });
            });
            t.Done(0, 0, 0);
            return true;
        }
        t.Done(2, 0, 0);
        return false;
    }

    static byte[] Leer(Stream s, out int tipo)
    {
        var ms = new MemoryStream();
        var h = new byte[8];
        do
        {
            s.ReadExactly(h);
            tipo = h[0];
            var d = new byte[(h[2] << 8 | h[3]) - 8];
            s.ReadExactly(d);
            ms.Write(d);
        } while ((h[1] & 1) == 0);
        return ms.ToArray();
    }

    static void Enviar(Stream s, byte[] d)
    {
        int n = 0;
        byte id = 1;
        do
        {
            int len = Math.Min(4088, d.Length - n);
            s.Write(new byte[] { 4, (byte)(n + len == d.Length ? 1 : 0), (byte)((len + 8) >> 8), (byte)(len + 8), 0, 0, id++, 0 });
            s.Write(d, n, len);
            n += len;
        } while (n < d.Length);
    }
}

// Token stream of one response.
class Tds
{
    public static readonly byte[] Colacion = { 0x09, 0x04, 0xD0, 0x00, 0x34 };   // SQL_Latin1_General_CP1_CI_AS
    static readonly DateTime Base = new(1900, 1, 1);
    MemoryStream ms = new();
    public BinaryWriter w;
    int ultimoDone = -1;
    public List<string> Errores = new();

    public Tds() { w = new BinaryWriter(ms, Encoding.Unicode); }

    public static void BVar(BinaryWriter w, string s) { w.Write((byte)s.Length); w.Write(Encoding.Unicode.GetBytes(s)); }

    public void Token(byte tipo, Action<BinaryWriter> cuerpo)
    {
        var m = new MemoryStream();
        cuerpo(new BinaryWriter(m));
        w.Write(tipo);
        w.Write((ushort)m.Length);
        w.Write(m.ToArray());
    }

    public void Done(ushort estado, ushort cmd, long filas)
    {
        w.Write((byte)0xFD);
        ultimoDone = (int)ms.Position;
        w.Write((ushort)(estado | 1));
        w.Write(cmd);
        w.Write(filas);
    }

    public void Error(int numero, string msg, byte clase = 16)
    {
        Errores.Add(msg);
        Token(0xAA, w =>
        {
            w.Write(numero);
            w.Write((byte)1);
            w.Write(clase);
            w.Write((ushort)msg.Length);
            w.Write(Encoding.Unicode.GetBytes(msg));
            BVar(w, "SqlServerStandIn");
            BVar(w, "");
            w.Write(1);
        });
    }

    // The last DONE loses its "more" bit, so the client knows the response is complete.
    public byte[] Fin()
    {
        if (ultimoDone < 0) Done(0, 0, 0);
        ms.GetBuffer()[ultimoDone] &= 0xFE;
        return ms.ToArray();
    }

    // Column types: i int, l bigint, b bit, f float, d decimal(38,escala), t datetime, s nvarchar(max), x varbinary(max).
    public void Tabla(string[] nombres, char[] tipos, int[] escalas, List<object[]> filas)
    {
        w.Write((byte)0x81);
        w.Write((ushort)nombres.Length);
        for (int i = 0; i < nombres.Length; i++)
        {
            w.Write(0);
            w.Write((ushort)1);
            switch (tipos[i])
            {
                case 'i': w.Write(new byte[] { 0x26, 4 }); break;
                case 'l': w.Write(new byte[] { 0x26, 8 }); break;
                case 'b': w.Write(new byte[] { 0x68, 1 }); break;
                case 'f': w.Write(new byte[] { 0x6D, 8 }); break;
                case 'd': w.Write(new byte[] { 0x6A, 17, 38, (byte)escalas[i] }); break;
                case 't': w.Write(new byte[] { 0x6F, 8 }); break;
                case 'x': w.Write(new byte[] { 0xA5, 0xFF, 0xFF }); break;
                default: w.Write(new byte[] { 0xE7, 0xFF, 0xFF }); w.Write(Colacion); break;
            }
            BVar(w, nombres[i]);
        }
        foreach (var f in filas)
        {
            w.Write((byte)0xD1);
            for (int i = 0; i < f.Length; i++)
                Valor(tipos[i], escalas[i], f[i] is DBNull ? null : f[i]);
        }
        Done(0x10, 0xC1, filas.Count);
    }

    void Valor(char tipo, int escala, object v)
    {
        var inv = System.Globalization.CultureInfo.InvariantCulture;
        DateTime? fecha = tipo == 't' && v != null ? Motor.Fecha(v.ToString()) : null;
        if (v == null || tipo == 't' && fecha == null)
        {
            if (tipo == 's' || tipo == 'x') w.Write(ulong.MaxValue); else w.Write((byte)0);
            return;
        }
        switch (tipo)
        {
            case 'i': w.Write((byte)4); w.Write(Convert.ToInt32(v, inv)); break;
            case 'l': w.Write((byte)8); w.Write(Convert.ToInt64(v, inv)); break;
            case 'b': w.Write((byte)1); w.Write((byte)(v is string sb ? (sb.ToLowerInvariant() is "true" or "1" ? 1 : 0) : Convert.ToDouble(v, inv) != 0 ? 1 : 0)); break;
            case 'f': w.Write((byte)8); w.Write(Convert.ToDouble(v, inv)); break;
            case 'd':
                decimal d = Math.Round(Convert.ToDecimal(v, inv) * (decimal)Math.Pow(10, escala));
                w.Write((byte)17);
                w.Write((byte)(d < 0 ? 0 : 1));
                w.Write((ulong)Math.Abs(d));
                w.Write(0UL);
                break;
            case 't':
                var t = fecha.Value;
                w.Write((byte)8);
                w.Write((t.Date - Base).Days);
                w.Write((uint)Math.Round(t.TimeOfDay.TotalMilliseconds * 0.3));
                break;
            default:
                var b = v as byte[] ?? Encoding.Unicode.GetBytes(Convert.ToString(v, inv));
                w.Write((ulong)b.Length);
                if (b.Length > 0) { w.Write(b.Length); w.Write(b); }
                w.Write(0);
                break;
        }
    }
}
