<%@ WebHandler Language="C#" Class="Options" %>
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.Script.Serialization;
using System.Web.SessionState;

/// <summary>
/// The pickers' list: the charge groups, products, exchanges, currencies or IFS groups whose text
/// contains what was typed, as [id, text] pairs. Answers only a signed-in user.
/// </summary>
public class Options : IHttpHandler, IRequiresSessionState
{
    static readonly Dictionary<string, string> Queries = new Dictionary<string, string>
    {
        { "GroupHrchyCH", "select ChargeGroup_Code as id, isnull(ChargeGroup_Name,'')+'['+ChargeGroup_Code+']' as text from Master_ChargeGroup where ChargeGroup_Type='2'" },
        { "Product", "select Products_ID as id, Products_Name+'['+Products_ShortName+']' as text from Master_Products" },
        { "Exchange", "select Exchange_ID as id, Exchange_Name+'['+Exchange_ShortName+']' as text from Master_Exchange" },
        { "Currency", "select Currency_ID as id, Currency_Name+'['+ltrim(rtrim(Currency_AlphaCode))+']' as text from Master_Currency" },
        { "IFSGroup", "select IfsGroup_Code as id, IfsGroup_Name as text from Master_IfsGroup" },
    };

    public bool IsReusable { get { return true; } }

    public void ProcessRequest(HttpContext context)
    {
        string query;
        List<string[]> options = new List<string[]>();
        if (context.Session["userid"] != null && Queries.TryGetValue(context.Request.QueryString["kind"] ?? "", out query))
        {
            using (SqlConnection con = new SqlConnection(ConfigurationManager.AppSettings["DBConnectionDefault"]))
            {
                SqlCommand cmd = new SqlCommand("select id, text from (" + query + ") as o where upper(text) like upper(@typed) order by text", con);
                cmd.Parameters.AddWithValue("@typed", "%" + (context.Request.QueryString["q"] ?? "") + "%");
                DataTable dt = new DataTable();
                new SqlDataAdapter(cmd).Fill(dt);
                foreach (DataRow row in dt.Rows)
                    options.Add(new[] { row[0].ToString(), row[1].ToString() });
            }
        }
        context.Response.ContentType = "application/json";
        context.Response.Write(new JavaScriptSerializer().Serialize(options));
    }
}
