using System;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Web;

namespace DBOperations
{
    /// <summary>
    /// Reads and changes the database through the connection string it is given (an empty string
    /// means DBConnectionDefault). The table, field and where texts are the callers' own SQL.
    /// </summary>
    public class DBEngine
    {
        readonly string connectionString;

        public DBEngine(string connectionString)
        {
            this.connectionString = string.IsNullOrEmpty(connectionString)
                ? ConfigurationManager.AppSettings["DBConnectionDefault"] : connectionString;
        }

        public DataTable GetDataTable(string table, string fields, string where)
        {
            return GetDataTable("select " + fields + " from " + table + (string.IsNullOrEmpty(where) ? "" : " where " + where));
        }

        public DataTable GetDataTable(string query)
        {
            return Fill(new SqlCommand(query));
        }

        /// <summary>Every matching row's first <paramref name="count"/> fields as text; "n" at [0,0] when none match.</summary>
        public string[,] GetFieldValue(string table, string fields, string where, int count)
        {
            DataTable dt = GetDataTable(table, fields, where);
            if (dt.Rows.Count == 0)
            {
                string[,] none = new string[1, count];
                none[0, 0] = "n";
                return none;
            }
            string[,] values = new string[dt.Rows.Count, count];
            for (int i = 0; i < dt.Rows.Count; i++)
                for (int j = 0; j < count && j < dt.Columns.Count; j++)
                    values[i, j] = dt.Rows[i][j].ToString();
            return values;
        }

        public int SetFieldValue(string table, string setClause, string where)
        {
            return Execute(new SqlCommand("update " + table + " set " + setClause + " where " + where));
        }

        public int DeleteValue(string table, string where)
        {
            return Execute(new SqlCommand("delete from " + table + " where " + where));
        }

        /// <summary>The database clock.</summary>
        public DateTime GetDate()
        {
            return Convert.ToDateTime(Fill(new SqlCommand("select getdate()")).Rows[0][0]);
        }

        /// <summary>The database clock as text in the given convert style (e.g. 113).</summary>
        public string GetDate(int style)
        {
            return Fill(new SqlCommand("select convert(varchar(30), getdate(), " + style + ")")).Rows[0][0].ToString();
        }

        /// <summary>
        /// Sets Session["PageAccess"] from the signed-in user's right to the requested page, and
        /// sends a user without that right to sign-in.
        /// </summary>
        public void Call_CheckPageaccessebility(string url)
        {
            HttpContext context = HttpContext.Current;
            object user = context.Session["userid"];
            DataTable access = new DataTable();
            if (user != null)
            {
                SqlCommand cmd = new SqlCommand("select pa_access from tbl_trans_PageAccess where pa_userId=@user and pa_page=@page");
                cmd.Parameters.AddWithValue("@user", Convert.ToInt32(user));
                cmd.Parameters.AddWithValue("@page", Path.GetFileName(new Uri(url).AbsolutePath));
                access = Fill(cmd);
            }
            if (access.Rows.Count == 0)
            {
                context.Response.Redirect("~/Default.aspx", true);
                return;
            }
            context.Session["PageAccess"] = access.Rows[0][0].ToString();
        }

        /// <summary>The first result set of a command (the caller's SQL and parameters).</summary>
        public DataTable Fill(SqlCommand cmd)
        {
            using (SqlConnection con = new SqlConnection(connectionString))
            {
                cmd.Connection = con;
                DataTable dt = new DataTable();
                new SqlDataAdapter(cmd).Fill(dt);
                return dt;
            }
        }

        int Execute(SqlCommand cmd)
        {
            using (SqlConnection con = new SqlConnection(connectionString))
            {
                cmd.Connection = con;
                con.Open();
                return cmd.ExecuteNonQuery();
            }
        }
    }
}

/// <summary>The same engine for the pages that name no namespace.</summary>
public class DBEngine : DBOperations.DBEngine
{
    public DBEngine(string connectionString) : base(connectionString)
    {
    }
}
