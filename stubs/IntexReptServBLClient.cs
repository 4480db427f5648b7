// Stand-in for the client of the plant's report server, which runs a screen's Oracle SQL on the
// plant's Oracle database. Neither is to be had here: this runs the SQL on PostgreSQL instead
// (stubs/intex.sql), after rewriting the Oracle outer joins that the given SQL holds.
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using Npgsql;

public class IntexReptServBLClient
{
    private string connectionString = Environment.GetEnvironmentVariable("INTEX_DB")
        ?? "Host=localhost;Username=postgres;Password=postgres;Database=intex";

    public DataSet GetData(string sql)
    {
        DataSet result = new DataSet();
        using (NpgsqlConnection connection = new NpgsqlConnection(connectionString))
        using (NpgsqlDataAdapter adapter = new NpgsqlDataAdapter(RewriteOuterJoins(sql), connection))
        {
            adapter.Fill(result);
        }
        foreach (DataTable table in result.Tables)
            foreach (DataColumn column in table.Columns)
                column.ColumnName = column.ColumnName.ToUpperInvariant();
        return result;
    }

    // Each "x = T.C(+)" of the WHERE clause becomes "LEFT JOIN <T's item of the FROM list> ON x = T.C".
    private static string RewriteOuterJoins(string sql)
    {
        int from = TopLevel(sql, "FROM"), where = TopLevel(sql, "WHERE");
        if (from < 0 || where < 0)
            return sql;
        List<string> items = new List<string>();
        string list = sql.Substring(from + 4, where - from - 4);
        for (int i = 0, begin = 0; i <= list.Length; i++)
        {
            if (i == list.Length || list[i] == ',' && Depth(list.Substring(0, i)) == 0)
            {
                items.Add(list.Substring(begin, i - begin).Trim());
                begin = i + 1;
            }
        }
        string joins = "";
        string condition = Regex.Replace(sql.Substring(where), @"\b(WHERE|AND)\s+([\w.|]+)\s*=\s*(\w+)\.(\w+)\(\+\)(\s+AND\b)?", m =>
        {
            string item = items.First(it => Regex.IsMatch(it, @"\s" + m.Groups[3].Value + "$"));
            items.Remove(item);
            joins += " LEFT JOIN " + item + " ON " + m.Groups[2].Value + " = " + m.Groups[3].Value + "." + m.Groups[4].Value;
            return m.Groups[1].Value == "WHERE" ? (m.Groups[5].Success ? "WHERE" : "") : m.Groups[5].Value;
        });
        return sql.Substring(0, from) + "FROM " + string.Join(", ", items) + joins + " " + condition;
    }

    private static int TopLevel(string sql, string word)
    {
        foreach (Match m in Regex.Matches(sql, @"\b" + word + @"\b"))
            if (Depth(sql.Substring(0, m.Index)) == 0)
                return m.Index;
        return -1;
    }

    private static int Depth(string text)
    {
        return text.Count(c => c == '(') - text.Count(c => c == ')');
    }
}
