using System.Data;
using System.Data.SqlClient;

public static class SQLProcedures
{
    /// <summary>
    /// Runs the stored procedure with the parameters named in <paramref name="names"/> (up to the
    /// first empty name); type "I" is an int, any other a varchar. Returns its first result set.
    /// </summary>
    public static DataTable SelectProcedureArr(string procedureName, string[] names, string[] types, string[] values)
    {
        SqlCommand cmd = new SqlCommand(procedureName);
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.CommandTimeout = 0;
        for (int i = 0; i < names.Length && !string.IsNullOrEmpty(names[i]); i++)
            cmd.Parameters.Add("@" + names[i], types[i] == "I" ? SqlDbType.Int : SqlDbType.VarChar).Value = values[i];
        return new DBEngine(string.Empty).Fill(cmd);
    }
}
