/*
 * Runs a stored procedure from '|'-separated parameter entries and also writes the same call out
 * as EXEC text. In each entry, part 0 is the name without "@", part 1 must be exactly "Int" or
 * "Varchar" (Enum.Parse is case-sensitive and throws otherwise), part 2 is the size and part 3 is
 * the value. Procedure_DataSet returns every result set with no command timeout.
 */
using System;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Text;

/// <summary>Runs a stored procedure from entries of the form "Name|DBType|Size|Value|ParamType".</summary>
public class GenericStoreProcedure
{
    public enum ParamDBType { Int, Varchar }

    public enum ParamType { Value, NotOutput, RemitanceType }

    /// <summary>Every result set of the procedure.</summary>
    public DataSet Procedure_DataSet(string[] parameters, string procedureName)
    {
        using (SqlConnection con = new SqlConnection(ConfigurationManager.AppSettings["DBConnectionDefault"]))
        {
            SqlCommand cmd = new SqlCommand(procedureName, con);
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.CommandTimeout = 0;
            foreach (string entry in parameters)
            {
                string[] part = entry.Split('|');
                ParamDBType type = (ParamDBType)Enum.Parse(typeof(ParamDBType), part[1]);
                SqlParameter p = cmd.Parameters.Add("@" + part[0], type == ParamDBType.Int ? SqlDbType.Int : SqlDbType.VarChar, int.Parse(part[2]));
                p.Value = part[3];
            }
            DataSet ds = new DataSet();
            new SqlDataAdapter(cmd).Fill(ds);
            return ds;
        }
    }

    /// <summary>The EXEC text of the same call, for the debug file.</summary>
    public string PrepareExecuteSpContent(string[] parameters, string procedureName)
    {
        StringBuilder text = new StringBuilder("EXEC " + procedureName);
        for (int i = 0; i < parameters.Length; i++)
        {
            string[] part = parameters[i].Split('|');
            // For example, "Id|Int|4|5" and "Name|Varchar|50|a'b" give "EXEC p @Id=5,
            // @Name='a''b'": a quote inside text is doubled.
            string value = part[1] == ParamDBType.Int.ToString() ? part[3] : "'" + part[3].Replace("'", "''") + "'";
            text.Append(i == 0 ? " " : ", ").Append("@" + part[0] + "=" + value);
        }
        return text.ToString();
    }
}
