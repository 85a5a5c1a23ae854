using System;
using System.Data.SqlClient;
using System.IO;
using System.Web;

public class GenericMethod
{
    /// <summary>Calls the scalar database function with the '~'-separated arguments.</summary>
    public int CallGeneric_ScalerFunction_Int(string functionName, string arguments)
    {
        string[] args = arguments.Split('~');
        SqlCommand cmd = new SqlCommand();
        string names = "";
        for (int i = 0; i < args.Length; i++)
        {
            names += (i > 0 ? "," : "") + "@p" + i;
            cmd.Parameters.AddWithValue("@p" + i, args[i]);
        }
        cmd.CommandText = "select dbo." + functionName + "(" + names + ")";
        return Convert.ToInt32(new DBEngine(string.Empty).Fill(cmd).Rows[0][0]);
    }

    /// <summary>Writes the text to a path relative to the page, creating its folder.</summary>
    public void WriteFile(string content, string path, bool append)
    {
        string fullPath = HttpContext.Current.Server.MapPath(path);
        Directory.CreateDirectory(Path.GetDirectoryName(fullPath));
        if (append)
            File.AppendAllText(fullPath, content);
        else
            File.WriteAllText(fullPath, content);
    }
}
