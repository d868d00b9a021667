using System;
using System.IO;
using Microsoft.Data.Sqlite;
using Newtonsoft.Json.Linq;

namespace norlenia.DB;

/// <summary>
/// The local SQLite file beside the program. Each call opens its own connection, so any thread
/// may use it.
/// </summary>
public class Dbop
{
    public static readonly Dbop Instance = new Dbop();

    private readonly string connectionString = "Data Source=" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "norlenia.db");

    public void init()
    {
        SQLitePCL.Batteries.Init();
        // JD category name → gov category
        Execute("CREATE TABLE IF NOT EXISTS jd_cat_map (name TEXT PRIMARY KEY, goodsClassGuid TEXT, goodsClassName TEXT)");
        // Gov accounts seen logged in, for the login page's list
        Execute("CREATE TABLE IF NOT EXISTS accounts (account TEXT PRIMARY KEY, supplierName TEXT, login_time TEXT)");
    }

    /// <summary>Runs a statement; args bind to @p0, @p1, … in order.</summary>
    public int Execute(string sql, params object[] args)
    {
        using var connection = Open();
        using var command = Command(connection, sql, args);
        return command.ExecuteNonQuery();
    }

    /// <summary>Runs a query; each row becomes a JObject keyed by column name.</summary>
    public JArray Query(string sql, params object[] args)
    {
        using var connection = Open();
        using var command = Command(connection, sql, args);
        using var reader = command.ExecuteReader();
        var rows = new JArray();
        while (reader.Read())
        {
            var row = new JObject();
            for (int i = 0; i < reader.FieldCount; i++)
                row[reader.GetName(i)] = reader.IsDBNull(i) ? null : JToken.FromObject(reader.GetValue(i));
            rows.Add(row);
        }
        return rows;
    }

    private SqliteConnection Open()
    {
        var connection = new SqliteConnection(connectionString);
        connection.Open();
        return connection;
    }

    private static SqliteCommand Command(SqliteConnection connection, string sql, object[] args)
    {
        var command = connection.CreateCommand();
        command.CommandText = sql;
        for (int i = 0; i < args.Length; i++)
            command.Parameters.AddWithValue("@p" + i, (args[i] is JValue v ? v.Value : args[i]) ?? DBNull.Value);
        return command;
    }
}
