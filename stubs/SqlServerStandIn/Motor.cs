// The SQL side of the SQL Server stand-in: one shared-cache in-memory SQLite database per name (each
// attaches the others, so db..table works), plus tempdb, whose sysobjects view lists its ## tables.
// A T-SQL batch is split into statements and control flow (BEGIN TRAN, IF/ELSE, BEGIN...END, GOTO,
// labels, COMMIT/ROLLBACK); each statement is rewritten to SQLite and run for real. As in SQL Server, a
// failing statement sends its error, sets @@ERROR and the batch goes on.
using System.Globalization;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;

static class Motor
{
    static Dictionary<string, SqliteConnection> bds = new(StringComparer.OrdinalIgnoreCase);
    static object cerrojo = new();
    static CultureInfo inv = CultureInfo.InvariantCulture;

    public static bool Existe(string bd) => bd != null && bds.ContainsKey(bd);

    // Loads every <datadir>/<db>/*.sql in file-name order; errors are printed and loading goes on.
    public static void Cargar(string dir)
    {
        var nombres = Directory.GetDirectories(dir).Select(Path.GetFileName).Append("tempdb").ToList();
        foreach (var n in nombres)
        {
            var c = new SqliteConnection("Data Source=" + n + ";Mode=Memory;Cache=Shared");
            c.Open();
            c.CreateCollation("FECHA", (x, y) => string.CompareOrdinal(Normal(x), Normal(y)));
            c.CreateFunction("tsql_convert", (string t, object v) => Convertir(t, v, 0));
            c.CreateFunction("tsql_convert", (string t, object v, long e) => Convertir(t, v, e));
            // getdate here returns text to the whole second, unlike SQL Server's GETDATE, which
            // returns a datetime that keeps fractions of a second.
            c.CreateFunction("getdate", () => DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            bds[n] = c;
        }
        // This sysobjects has only three columns and lists only the tables of tempdb, each with
        // xtype 'U' and its SQLite rowid as id, unlike SQL Server's sysobjects, which lists every
        // kind of object with many more columns.
        Sql(bds["tempdb"], "CREATE VIEW sysobjects AS SELECT name, rowid AS id, 'U' AS xtype FROM sqlite_master WHERE type = 'table'");
        foreach (var n in nombres)
            foreach (var o in nombres.Where(o => o != n))
                Sql(bds[n], "ATTACH 'file:" + o + "?mode=memory&cache=shared' AS \"" + o + "\"");
        foreach (var n in nombres.Where(n => n != "tempdb"))
            foreach (var f in Directory.GetFiles(Path.Combine(dir, n), "*.sql").OrderBy(f => f, StringComparer.Ordinal))
            {
                var t = new Tds();
                Ejecutar(n, File.ReadAllText(f), t);
                foreach (var e in t.Errores) Console.Error.WriteLine(f + ": " + e);
            }
    }

    static void Sql(SqliteConnection c, string sql)
    {
        using var k = c.CreateCommand();
        k.CommandText = sql;
        k.ExecuteNonQuery();
    }

    // Dates are kept as 'yyyy-MM-dd HH:mm:ss' text; 'yyyyMMdd' and 'yyyy-MM-dd' compare as that day.
    static string Normal(string s)
    {
        var f = s.Length is 8 or 10 ? Fecha(s) : null;
        return f == null ? s : f.Value.ToString("yyyy-MM-dd HH:mm:ss", inv);
    }

    public static DateTime? Fecha(string s, long estilo = 0)
    {
        string[] formatos = estilo == 103 ? new[] { "d/M/yyyy", "d/M/yyyy HH:mm:ss" }
            : new[] { "yyyy-MM-dd HH:mm:ss", "yyyy-MM-dd HH:mm:ss.FFF", "yyyy-MM-ddTHH:mm:ss", "yyyyMMdd", "yyyy-MM-dd", "yyyyMMdd HH:mm:ss" };
        return DateTime.TryParseExact(s.Trim(), formatos, inv, DateTimeStyles.None, out var d) ? d : null;
    }

    // CONVERT(type, value[, style]) and CAST(value AS datetime) of the rewritten statements.
    static object Convertir(string tipo, object v, long estilo)
    {
        if (v == null || v is DBNull) return null;
        tipo = tipo.ToLowerInvariant();
        string s = Convert.ToString(v, inv);
        if (tipo.Contains("date"))
        {
            var f = s.Trim() == "" ? new DateTime(1900, 1, 1) : Fecha(s, estilo) ?? Fecha(s);
            if (f == null) throw new Exception("Conversion failed when converting date and/or time from character string.");
            return f.Value.ToString("yyyy-MM-dd HH:mm:ss", inv);
        }
        if (tipo.Contains("char"))
        {
            var f = estilo != 0 ? Fecha(s) : null;
            if (f != null)
                s = f.Value.ToString(estilo switch { 103 => "dd/MM/yyyy", 112 => "yyyyMMdd", 120 => "yyyy-MM-dd HH:mm:ss", _ => "MMM d yyyy h:mmtt" }, inv);
            var n = Regex.Match(tipo, @"\d+");
            int largo = n.Success ? int.Parse(n.Value) : 30;
            return s.Length > largo ? s[..largo] : s;
        }
        // Converting to an integer rounds to the nearest whole number (2.7 gives 3), and bit keeps
        // any number as it is (5 stays 5), unlike SQL Server, which truncates 2.7 to 2 and turns
        // any nonzero value into 1 for bit.
        if (tipo.Contains("int") || tipo == "bit") return Convert.ToInt64(Convert.ToDecimal(v, inv));
        // Every other target type, decimal and money included, comes back as a double, unlike SQL
        // Server, which keeps exact decimal values.
        return Convert.ToDouble(v, inv);
    }

    // Runs one T-SQL batch on database bd, writing its results and errors to t.
    public static void Ejecutar(string bd, string lote, Tds t)
    {
        lock (cerrojo)
        {
            var c = bds[bd];
            var lits = new List<string>();
            // String literals become \x01n\x01 placeholders, so the rewriting never looks inside them.
            string s = Regex.Replace(lote, @"(?:\bN)?'(?:[^']|'')*'|--[^\n]*|/\*[\s\S]*?\*/", m =>
            {
                if (m.Value[0] is '-' or '/') return " ";
                lits.Add(m.Value.TrimStart('N'));
                return "\x01" + (lits.Count - 1) + "\x01";
            });
            var toks = Regex.Matches(s, @"\x01\d+\x01|\[[^\]]*\]|""[^""]*""|@@?\w+|[\w#$.]+|<>|!=|<=|>=|\S");
            var codigo = new List<(char op, string a, string b)>();
            int i = 0, tran = 0, error = 0;
            long filas = 0;
            string W(int k) => k >= 0 && k < toks.Count ? toks[k].Value.ToUpperInvariant() : "";
            string Texto(int a, int b) => a >= b ? "" : s[toks[a].Index..(toks[b - 1].Index + toks[b - 1].Length)];
            bool Inicio(int k, string primera) =>
                W(k) is "IF" or "ELSE" or "BEGIN" or "END" or "GOTO" or "COMMIT" or "ROLLBACK" or "DROP" or "CREATE" or "ALTER" or "INSERT"
                || W(k) is "UPDATE" or "DELETE" && W(k - 1) != "ON"
                || W(k) == "SELECT" && primera != "INSERT" && W(k - 1) is not ("UNION" or "ALL" or "EXCEPT" or "INTERSECT")
                || W(k + 1) == ":" && Regex.IsMatch(W(k), @"^\w+$");
            // Compiles the batch into a flat list: x statement, c condition (jump to b when false), j jump, l label, t transaction.
            void Sentencia()
            {
                string w = W(i);
                if (w == ";") i++;
                else if (w == "BEGIN" && W(i + 1) is "TRAN" or "TRANSACTION") { codigo.Add(('t', w, null)); i += 2; }
                else if (w is "COMMIT" or "ROLLBACK")
                {
                    codigo.Add(('t', w, null));
                    if (W(++i) is "TRAN" or "TRANSACTION" or "WORK") i++;
                }
                else if (w == "BEGIN")
                {
                    for (i++; i < toks.Count && W(i) != "END";) Sentencia();
                    i++;
                }
                else if (w == "GOTO") { codigo.Add(('j', W(i + 1), null)); i += 2; }
                else if (W(i + 1) == ":") { codigo.Add(('l', w, null)); i += 2; }
                else if (w == "IF")
                {
                    int a = ++i;
                    for (int d = 0; i < toks.Count && (d > 0 || i == a || !Inicio(i, "IF")); i++)
                        d += W(i) == "(" ? 1 : W(i) == ")" ? -1 : 0;
                    string otro = "\x02" + codigo.Count, fin = otro + "f";
                    codigo.Add(('c', Texto(a, i), otro));
                    Sentencia();
                    while (W(i) == ";") i++;
                    if (W(i) == "ELSE")
                    {
                        i++;
                        codigo.Add(('j', fin, null));
                        codigo.Add(('l', otro, null));
                        Sentencia();
                        codigo.Add(('l', fin, null));
                    }
                    else codigo.Add(('l', otro, null));
                }
                else
                {
                    int a = i, d = 0, casos = 0;
                    for (; i < toks.Count; i++)
                    {
                        string x = W(i);
                        if (x == "(") d++;
                        else if (x == ")") d--;
                        else if (d == 0 && i > a)
                        {
                            if (x == ";") break;
                            if (x == "CASE") casos++;
                            else if (x == "END" && casos > 0) casos--;
                            else if (casos == 0 && Inicio(i, W(a))) break;
                        }
                    }
                    codigo.Add(('x', Texto(a, i), null));
                }
            }
            try
            {
                while (i < toks.Count) Sentencia();
                var etiquetas = new Dictionary<string, int>();
                for (int k = 0; k < codigo.Count; k++)
                    if (codigo[k].op == 'l') etiquetas[codigo[k].a] = k;
                foreach (var (op, a, _) in codigo)
                    if (op == 'j' && !etiquetas.ContainsKey(a))
                        throw new Exception("A GOTO statement references the label '" + a + "' but the label has not been declared.");
                for (int pc = 0; pc < codigo.Count; pc++)
                {
                    var (op, a, b) = codigo[pc];
                    string sql = op is 'x' or 'c' ? Traducir(bd, a, lits, error, filas) : null;
                    try
                    {
                        if (op == 'j') pc = etiquetas[a];
                        else if (op == 'c')
                        {
                            using var k = c.CreateCommand();
                            k.CommandText = "SELECT CASE WHEN " + sql + " THEN 1 ELSE 0 END";
                            if ((long)k.ExecuteScalar() == 0) pc = etiquetas[b];
                        }
                        else if (op == 't')
                        {
                            if (a == "BEGIN" && tran++ == 0) Sql(c, "BEGIN");
                            else if (a != "BEGIN" && tran == 0)
                                throw new Exception("The " + a + " TRANSACTION request has no corresponding BEGIN TRANSACTION.");
                            else if (a == "ROLLBACK" || a == "COMMIT" && tran == 1) { Sql(c, a); tran = 0; }
                            else if (a == "COMMIT") tran--;
                        }
                        else if (op == 'x')
                        {
                            error = 0;
                            filas = Correr(c, sql, t);
                        }
                    }
                    catch (Exception e)
                    {
                        error = Falla(e, t);
                    }
                }
            }
            catch (Exception e) { Falla(e, t); }
            // A transaction still open when the batch ends is rolled back here, unlike SQL Server,
            // which leaves it open on the connection for later batches.
            if (tran > 0) Sql(c, "ROLLBACK");
        }
    }

    static int Falla(Exception e, Tds t)
    {
        var m = Regex.Match(e.Message, @"^SQLite Error \d+: '(.*)'\.?$", RegexOptions.Singleline);
        string msg = m.Success ? m.Groups[1].Value : e.Message;
        var u = Regex.Match(msg, @"^UNIQUE constraint failed: ([^.\s]+)\.");
        // Every error other than a unique-constraint failure is reported as number 50000, unlike
        // SQL Server, which gives each error its own number.
        int numero = u.Success ? 2627 : 50000;
        if (u.Success) msg = $"Violation of PRIMARY KEY constraint 'PK_{u.Groups[1].Value}'. Cannot insert duplicate key in object 'dbo.{u.Groups[1].Value}'.";
        t.Error(numero, msg);
        t.Done(2, 0, 0);
        return numero;
    }

    // Runs one rewritten statement; a result set goes out with typed columns, DML with its row count.
    static long Correr(SqliteConnection c, string sql, Tds t)
    {
        using var k = c.CreateCommand();
        k.CommandText = sql;
        using var r = k.ExecuteReader();
        if (r.FieldCount == 0)
        {
            Normalizar(c, sql);
            bool dml = Regex.IsMatch(sql, @"(?i)^\s*(insert|update|delete)\b");
            t.Done((ushort)(dml ? 0x10 : 0), 0xC5, dml ? r.RecordsAffected : 0);
            return dml ? r.RecordsAffected : 0;
        }
        int n = r.FieldCount;
        var nombres = new string[n];
        var decl = new string[n];
        for (int i = 0; i < n; i++) { nombres[i] = r.GetName(i); decl[i] = r.GetDataTypeName(i).ToUpperInvariant(); }
        var lista = new List<object[]>();
        while (r.Read())
        {
            var f = new object[n];
            r.GetValues(f);
            lista.Add(f);
        }
        var tipos = new char[n];
        var escalas = new int[n];
        for (int i = 0; i < n; i++)
        {
            var v = lista.Select(f => f[i]).Where(x => x is not DBNull).ToList();
            string d = decl[i];
            bool fechas = d == "TEXT" && v.Count > 0 && v.All(x => Regex.IsMatch(x.ToString(), @"^\d{4}-\d\d-\d\d \d\d:\d\d:\d\d$"));
            // Where the declared type does not settle a column's type, it is chosen from the
            // returned values, so a plain integer column goes out as int unless a value exceeds
            // the int range, unlike SQL Server, which reports each column's declared type.
            tipos[i] = d.Contains("DATE") || fechas ? 't' : d.Contains("BIT") ? 'b' : d.Contains("CHAR") || d.Contains("TEXT") ? 's'
                : d.Contains("BIN") || d.Contains("IMAGE") || v.Count > 0 && v.All(x => x is byte[]) ? 'x'
                : d.StartsWith("DEC") || d.StartsWith("NUM") || d.Contains("MONEY") ? 'd'
                : v.All(x => x is long) ? (v.Any(x => (long)x is > int.MaxValue or < int.MinValue) || d.Contains("BIGINT") ? 'l' : 'i')
                : v.All(x => x is long or double) ? 'f' : 's';
            if (tipos[i] == 'd')
                escalas[i] = Math.Min(v.Select(x => (int)Convert.ToDecimal(x, inv).Scale).Append(2).Max(), 10);
        }
        t.Tabla(nombres, tipos, escalas, lista);
        return lista.Count;
    }

    // Keeps dates stored as 'yyyy-MM-dd HH:mm:ss': after CREATE or ALTER TABLE, triggers rewrite what an INSERT
    // or UPDATE writes into each date column of that table.
    static void Normalizar(SqliteConnection c, string sql)
    {
        var m = Regex.Match(sql, @"^\s*(?:create|alter)\s+table\s+(?:(\w+)\.)?(\w+|""[^""]+"")", RegexOptions.IgnoreCase);
        if (!m.Success) return;
        string esquema = m.Groups[1].Success ? m.Groups[1].Value : "main", tabla = m.Groups[2].Value;
        var columnas = new List<string>();
        using (var k = c.CreateCommand())
        {
            k.CommandText = "SELECT name FROM pragma_table_info($t, $e) WHERE type LIKE '%DATE%'";
            k.Parameters.AddWithValue("$t", tabla.Trim('"'));
            k.Parameters.AddWithValue("$e", esquema);
            using var r = k.ExecuteReader();
            while (r.Read()) columnas.Add(r.GetString(0));
        }
        foreach (var col in columnas)
            foreach (var ev in new[] { "INSERT", "UPDATE OF " + col })
                Sql(c, $"CREATE TRIGGER IF NOT EXISTS {esquema}.\"{tabla.Trim('"')}_{col}_{ev[0]}\" AFTER {ev} ON {tabla} BEGIN UPDATE {tabla} SET {col} = tsql_convert('datetime', {col}) WHERE rowid = new.rowid AND {col} IS NOT NULL; END");
    }

    // Rewrites the T-SQL forms this project sends into SQLite, then puts the string literals back.
    static string Traducir(string bd, string s, List<string> lits, int error, long filas)
    {
        string Lit(string v) { lits.Add(v); return "\x01" + (lits.Count - 1) + "\x01"; }
        string Valor(Group g) => lits[int.Parse(g.Value)];
        const RegexOptions I = RegexOptions.IgnoreCase;
        s = Regex.Replace(s, @"@@error\b", error.ToString(), I);
        s = Regex.Replace(s, @"@@rowcount\b", filas.ToString(), I);
        s = Regex.Replace(s, @"\bobject_id\s*\(\s*\x01(\d+)\x01\s*\)", m =>
        {
            var p = Regex.Match(Valor(m.Groups[1])[1..^1], @"^(?:\[?(\w+)\]?\.\w*\.)?\[?([^\]]+)\]?$");
            string nombre = p.Groups[2].Value, db = p.Groups[1].Value;
            string esquema = nombre.StartsWith("##") ? "tempdb" : nombre.StartsWith("#") ? "temp" : db == "" || db.Equals(bd, StringComparison.OrdinalIgnoreCase) ? "main" : db;
            return "(SELECT rowid FROM \"" + esquema + "\".sqlite_master WHERE name = " + Lit("'" + nombre.Replace("'", "''") + "'") + " COLLATE NOCASE)";
        }, I);
        s = Regex.Replace(s, @"\b(\w+)\.(dbo)?\.", m => m.Groups[1].Value.Equals(bd, StringComparison.OrdinalIgnoreCase) ? "main." : m.Groups[1].Value + ".", I);
        s = Regex.Replace(s, @"(?<![\w.])dbo\.", "", I);
        s = Regex.Replace(s, @"(?:tempdb\.)?(?:\[(#[^\]]+)\]|(#[\w#$]+))", m =>
        {
            string n = m.Groups[1].Value + m.Groups[2].Value;
            return (n.StartsWith("##") ? "tempdb" : "temp") + ".\"" + n + "\"";
        }, I);
        s = Regex.Replace(s, @"\bwith\s*\(\s*nolock\s*\)", "", I);
        s = Regex.Replace(s, @"\bisnull\s*\(", "ifnull(", I);
        // SQLite's length counts trailing spaces, unlike SQL Server's LEN, which ignores them.
        s = Regex.Replace(s, @"\blen\s*\(", "length(", I);
        s = Regex.Replace(s, @"(=|<>|!=)\s*\x01(\d+)\x01", m => Valor(m.Groups[2]).ToLowerInvariant() switch
        {
            "'true'" => m.Groups[1].Value + " 1",
            "'false'" => m.Groups[1].Value + " 0",
            _ => m.Value
        });
        // A LIKE pattern's [x] (a literal x in T-SQL) becomes \x with ESCAPE '\'.
        s = Regex.Replace(s, @"\blike\s+\x01(\d+)\x01", m => "LIKE " + Lit(Regex.Replace(Valor(m.Groups[1]).Replace("\\", "\\\\"), @"\[(.)\]", @"\$1")) + " ESCAPE '\\'", I);
        s = Regex.Replace(s, @"\bconvert\s*\(\s*(\w+(?:\s*\([\s\d,]*\))?)\s*,", m => "tsql_convert(" + Lit("'" + m.Groups[1].Value + "'") + ",", I);
        s = Regex.Replace(s, @"\bcast\s*\(((?>[^()]|\((?<d>)|\)(?<-d>))*?(?(d)(?!)))\s+as\s+(?:small)?date(?:time2?)?\s*\)", m => "tsql_convert('datetime'," + m.Groups[1].Value + ")", I);
        for (Match m; (m = Regex.Match(s, @"\bselect\s+(distinct\s+)?top\s*\(?\s*(\d+)\s*\)?", I)).Success;)
        {
            int d = 0, k = m.Index + m.Length;
            for (; k < s.Length; k++)
                if (s[k] == '(') d++;
                else if (s[k] == ')' && --d < 0) break;
            s = s[..m.Index] + "select " + m.Groups[1].Value + s[(m.Index + m.Length)..k] + " LIMIT " + m.Groups[2].Value + s[k..];
        }
        if (Regex.IsMatch(s, @"^\s*(create|alter)\s+table", I))
        {
            // Text compares without regard to case, and dates through the FECHA collation, as SQL Server does.
            s = Regex.Replace(s, @"\(\s*max\s*\)", "", I);
            s = Regex.Replace(s, @"(?<=[\w\]""]\s+)(?>n?(?:var)?char|n?text)\b(?>\s*\(\s*\d+\s*\))?(?!\s*collate)", "$0 COLLATE NOCASE", I);
            s = Regex.Replace(s, @"(?<=[\w\]""]\s+)(?>(?:small)?date(?:time2?)?)\b(?!\s*collate)", "${0}_TEXT COLLATE FECHA", I);
        }
        return Regex.Replace(s, @"\x01(\d+)\x01", m => Valor(m.Groups[1]));
    }
}
