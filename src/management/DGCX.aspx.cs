/*
 * Adds or edits one trading-fee configuration row in Config_TradingFee from a popup form. On first
 * load, ShowForm reads the query-string id. An id containing "ADD" stores 0 in Session["KeyVal"];
 * any other id loads that row into the controls and stores the id there. Button1_Click reads
 * Session["KeyVal"] back to choose between the update stored procedure and a duplicate check
 * followed by the insert procedure, and both close the popup through script. A client callback
 * turns "kind~code;label,..." strings into quoted code lists, and BindCombo refills the
 * calculate-on choices when the rate type changes.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
public partial class management_TradingTax_DGCX : System.Web.UI.Page, System.Web.UI.ICallbackEventHandler
{
    DataTable DT = new DataTable();
    /// <summary>
    /// One database helper per page instance, built from the "DBConnectionDefault" app setting; the
    /// direct SqlConnection objects in Button1_Click read the same key.
    /// </summary>
    DBEngine oDBEngine = new DBEngine(ConfigurationSettings.AppSettings["DBConnectionDefault"]);
    /// <summary>
    /// Supplies the edit format string applied to both date editors on first load.
    /// </summary>
    Converter objConverter = new Converter();
    /// <summary>
    /// Record id parsed from the query string in ShowForm; stays 0 in add mode.
    /// </summary>
    int ID;
    /// <summary>
    /// Reply text built by RaiseCallbackEvent and returned unchanged by GetCallbackResult.
    /// </summary>
    string data;
    String ar2;
    String ar1;
    String e1;
    /// <summary>
    /// Holds the "Name[Code]" label for the charge group while an existing row is displayed.
    /// </summary>
    String[,] GroupName;
    protected void Page_Load(object sender, EventArgs e)
    {
        // Controls are set up only on the first request; on postbacks their values come back from
        // view state, and resetting them would discard the user's edits.
        if (!IsPostBack)
        {
            // Runs the client-side Page_Load function once the page has rendered.
            Page.ClientScript.RegisterStartupScript(GetType(), "Js", "<script language='JavaScript'>Page_Load();</script>");

            // Starts on the first rate type; ShowForm overwrites this when it loads an existing
            // row.
            ddlRateType.SelectedIndex=0;
            dtFrom.EditFormatString = objConverter.GetDateFormat("Date");
            dtTo.EditFormatString = objConverter.GetDateFormat("Date");
            // New entries default to today for both dates.
            dtFrom.Value = DateTime.Today;
            dtTo.Value = DateTime.Today;

            // ShowForm must run before the segment check below because it reads the query string
            // and sets Session["KeyVal"], which Button1_Click depends on later.
            ShowForm();
            // Each key press in the group box sends an AJAX lookup with the 'GroupHrchyCH' tag and
            // the key event.
            txtGroup.Attributes.Add("onkeyup", "CallAjax(this,'GroupHrchyCH',event)");
            e1 = Session["userlastsegment"].ToString();

            // Requires Session["userlastsegment"] to be set, since ToString on a missing entry
            // throws. Segment "3" disables the group box and its label, so no group code is chosen
            // there.
            if (Session["userlastsegment"].ToString() == "3")
            {
                txtGroup.Enabled = false;
                lbl6.Enabled = false; 
            }
            else
            {
                txtGroup.Enabled = true;
                lbl6.Enabled = true;
            }


        }
        // The callback wiring is registered on every request, not only the first, so CallServer is
        // present in every rendered page. Replies go to the client ReceiveServerData function.
        String cbReference = Page.ClientScript.GetCallbackEventReference(this, "arg", "ReceiveServerData", "context");
        String callbackScript = "function CallServer(arg, context){ " + cbReference + ";}";
        Page.ClientScript.RegisterClientScriptBlock(this.GetType(), "CallServer", callbackScript, true);
        // Exposes the current segment id to client script in a hidden field.
        hdType.Value = Session["userlastsegment"].ToString();

        // If textValidation returns false, the click is cancelled and no postback reaches
        // Button1_Click.
        Button1.Attributes.Add("Onclick", "Javascript:return textValidation();");
    }
    private void ShowForm()
    {
        {
            // Add mode is chosen when the id contains "ADD"; any other id must parse as an
            // integer, or int.Parse below throws.
            if (Request.QueryString["id"].ToString().Contains("ADD"))
            {
                // In add mode, company and segment come from the session and are locked on the
                // client.
                ddlcmpname.Value = Session["LastCompany"].ToString();
                string[,] DName = oDBEngine.GetFieldValue("tbl_master_segment", "seg_name", " seg_id='" + HttpContext.Current.Session["userlastsegment"].ToString() + "'", 1);
                // GetFieldValue's first cell is compared with "n", which is treated as no match,
                // so the segment text is left unset when the lookup finds nothing.
                if (DName[0, 0] != "n")
                {
                    ddlsegment.Text = DName[0, 0];
                }

                ddlcmpname.ClientEnabled = false;
                ddlsegment.ClientEnabled = false;
                // KeyVal 0 tells Button1_Click to take the insert path.
                HttpContext.Current.Session["KeyVal"] = 0;
            }
            else
            {
                // An existing row keeps its start date fixed.
                dtFrom.Enabled = false;
                if (Request.QueryString["id"] != null)
                {
                    ID = int.Parse(Request.QueryString["id"]);
                    // Saving this id in the session lets Button1_Click update the same row on
                    // postback.
                    HttpContext.Current.Session["KeyVal"] = ID;
                }
                string[,] TradingFee;
                if (ID != 0)
                {
                    // The column order fixes the indexes read below: 0 company, 1 segment, 2
                    // group, 3 asset type, 4 product type, 5 product, 6 exchange, 7 trade type, 8
                    // transaction type, 9 rate, 10 rate type, 11 calculate-on, 12 decimals, 13
                    // round-off, 14 min, 15 max, 16 currency, 17 tax flag, 18 date from.
                    TradingFee = oDBEngine.GetFieldValue(" Config_TradingFee ", " [TradingFee_CompanyID],[TradingFee_SegmentID],[TradingFee_GroupCode],[TradingFee_AssetType],[TradingFee_ProductType],[TradingFee_ProductID],[TradingFee_ExchangeID],[TradingFee_TradeType],[TradingFee_TranType],[TradingFee_Rate],[TradingFee_RateType] ,[TradingFee_CalculateOn] ,[TradingFee_Decimals],[TradingFee_RoundOff],[TradingFee_MinPerUnit],[TradingFee_MaxPerUnit],[TradingFee_ChargeCurrency],[TradingFee_STApplicable],[TradingFee_DateFrom] ,[TradingFee_DateTo]", " TradingFee_ID=" + ID + "", 20);

                }
                else
                {
                    TradingFee = oDBEngine.GetFieldValue(" Config_ServTax ", " ServTax_CompanyID, ServTax_ExchangeSegmentID,ServTax_DateFrom,ServTax_Rate,ServTax_EduCess, ServTax_HgrEduCess, ServTax_ChargeTo, ServTax_GnAcCodeRealised, ServTax_SbAcCodeRealised, ServTax_GnAcCodeUnRealised, ServTax_SbAcCodeUnRealised,ServTax_ChargeGroupID,ServTax_SBC,ServTax_KKC ", " TradingFee_ID=" + ID + "", 14);

                }
                ddlsegment.ClientEnabled = false;

                // Only row 0 of the result is used; the filter is on the record id.
                ddlcmpname.Value = TradingFee[0, 0];
                ddlsegment.Value = TradingFee[0, 1].Trim();
                ddlcmpname.ClientEnabled = false;



                // A blank group code leaves the group box empty. Otherwise the code is looked up
                // among charge groups of type '2' and shown as "Name[Code]", with a NULL name
                // becoming empty. For example, name "G" and code "C1" give "G[C1]". The raw code
                // goes into the hidden field, which Button1_Click saves.
                if (TradingFee[0, 2].ToString().Trim() == "")
                {
                    txtGroup.Text = "";
                }
                else
                {
                    GroupName = oDBEngine.GetFieldValue("Master_ChargeGroup", "(isnull(ChargeGroup_Name,''))+'[' + ChargeGroup_Code+']'as d", "ChargeGroup_Type='2'and ChargeGroup_Code='" + TradingFee[0, 2].Replace("'", "''") + "'", 1);
                    txtGroup.Text = GroupName[0, 0];
                    txtGroup_hidden.Text = TradingFee[0, 2];
                }
                ddlAssetType.SelectedValue = TradingFee[0, 3];
                ddlProductType.SelectedValue = TradingFee[0, 4];

                // Product id "0" means all scrips. This matches Button1_Click, which saves "0"
                // when the all-scrips radio is checked or no product is chosen. The Scrip script
                // call with 'a' or 'b' sets the client view to match the radio.
                if (Convert.ToString(TradingFee[0, 5]) != "0")
                {
                    radScripSelected.Checked = true;
                    GetProduct(TradingFee[0, 5].ToString().Trim()); 
                    Page.ClientScript.RegisterStartupScript(GetType(), "JScript21", "<script>Scrip('b');</script>");

                }
                else
                {
                    radScripAll.Checked = true;
                    TxtProduct_hidden.Text = "";
                    Page.ClientScript.RegisterStartupScript(GetType(), "JScript21", "<script>Scrip('a');</script>");
                }

                // Exchange id "0" shows as empty fields, the same value Button1_Click saves when
                // the hidden exchange box is blank.
                if (Convert.ToString(TradingFee[0, 6]).Trim() != "0")
                {
                    GetExchange(Convert.ToString(TradingFee[0, 6]).Trim());
                }
                else
                {
                    TxtExchange.Text = "";
                    TxtExchange_hidden.Text = ""; 
                }
                DdlTradeType.SelectedValue = TradingFee[0, 7];
                ddlTransactionType.SelectedValue = TradingFee[0, 8];
                TxtFeeRate.Text = TradingFee[0, 9];
                ddlRateType.Value=TradingFee[0, 10].ToString();
                // Rate type "2" stores its calculate-on value in ddlcalculatedOn1 and any other
                // rate type uses ddlcalculatedOn, mirroring how Button1_Click reads them. The
                // script call switches the client view to the matching set of fields.
                if (TradingFee[0, 10].ToString() == "2")
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "JScript2199", "<script>OnTaxChangedFromPage('2');</script>");
                    ddlcalculatedOn1.SelectedValue = TradingFee[0, 11].ToString();
                }
                else
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "JScript21999", "<script>OnTaxChangedFromPage('1');</script>");
                    ddlcalculatedOn.SelectedValue = TradingFee[0, 11].ToString();
                }
                DdlDecimalPoint.SelectedValue = TradingFee[0, 12].ToString();
                DdlroundPattern.SelectedValue = TradingFee[0, 13].ToString();
                TxtMinAmount.Text = TradingFee[0, 14].ToString();
                TxtMaxAmount.Text = TradingFee[0, 15].ToString();
                // Currency "0" leaves both currency fields empty, the same value saved when none
                // is chosen.
                if (Convert.ToString(TradingFee[0, 16]).Trim() != "0")
                {
                    GetCurrency(TradingFee[0, 16].ToString().Trim());
                }
                else
                {
                    TxtCurrency.Text = "";
                    TxtCurrency_hidden.Text = ""; 
                }

                ddlTaxApplicable.SelectedValue = TradingFee[0, 17].ToString();

                // An empty stored start date clears the date editor instead of calling
                // Convert.ToDateTime on "".
                if (TradingFee[0, 18] != "")
                {
                    dtFrom.Value = Convert.ToDateTime(TradingFee[0, 18]);
                }
                else
                {
                    dtFrom.Value = null;
                }

            }
        }
    }
    protected void Button1_Click(object sender, EventArgs e)
    {
        // The parsed value is not kept; the call throws FormatException when the session user id
        // is not an integer, before anything is written.
        Convert.ToInt32(HttpContext.Current.Session["userid"].ToString());
        createuser = HttpContext.Current.Session["userid"].ToString();
        // A non-zero KeyVal means an existing row. That case records the current user and the
        // database server's date as last modifier; add mode leaves both empty.
        if (int.Parse(HttpContext.Current.Session["KeyVal"].ToString()) != 0)
        {
            lastmodifyuser = HttpContext.Current.Session["userid"].ToString();
        }
        else
        {
            lastmodifyuser = "";
        }

        if (int.Parse(HttpContext.Current.Session["KeyVal"].ToString()) != 0)
        {
            modifydate = oDBEngine.GetDate().ToString();
        }
        else
        {
            modifydate = "";
        }

        // KeyVal must still be in the session from ShowForm. If it is missing, int.Parse on its
        // string throws before either path runs.
        if (int.Parse(HttpContext.Current.Session["KeyVal"].ToString()) != 0)//Update
        {
            try
            {
                string ALREADYEXISTS = "";

                if (ALREADYEXISTS != "checked")
                {
                    // Enables the segment control on the server before its selected item is read
                    // below.
                    ddlsegment.Enabled = true; 
                    // The using blocks close the connection and dispose the command even if
                    // ExecuteNonQuery throws.
                    using (SqlConnection con1 = new SqlConnection(ConfigurationSettings.AppSettings["DBConnectionDefault"]))
                    {
                        con1.Open();

                        using (SqlCommand cmd2 = new SqlCommand("TradingFeeDG_Update", con1))
                        {
                            cmd2.CommandType = CommandType.StoredProcedure;

                            // Every parameter falls back to a fixed value when its control has no
                            // selection: "" for company, segment, group and product type, "ANY"
                            // for asset type, and "0" or 0 for most others. This way each stored
                            // procedure parameter is always supplied.
                            if (ddlcmpname.SelectedItem != null)
                            {
                                cmd2.Parameters.AddWithValue("@TradingFee_CompanyID", ddlcmpname.SelectedItem.Value);
                            }
                            else
                            {
                                cmd2.Parameters.AddWithValue("@TradingFee_CompanyID", "");
                            }
                            // This check counts items rather than testing SelectedItem; when items
                            // exist, SelectedItem is read directly.
                            if (ddlsegment.Items.Count != 0)
                            {
                                cmd2.Parameters.AddWithValue("@TradingFee_SegmentID", ddlsegment.SelectedItem.Value);
                            }
                            else
                            {
                                cmd2.Parameters.AddWithValue("@TradingFee_SegmentID", "");
                            }

                            if (txtGroup_hidden.Text != "")
                            {
                                cmd2.Parameters.AddWithValue("@TradingFee_GroupCode", txtGroup_hidden.Text);
                            }
                            else
                            {
                                cmd2.Parameters.AddWithValue("@TradingFee_GroupCode", "");
                            }
                            if (ddlAssetType.SelectedItem != null)
                            {
                                cmd2.Parameters.AddWithValue("@TradingFee_AssetType", ddlAssetType.SelectedItem.Value);
                            }
                            else
                            {
                                cmd2.Parameters.AddWithValue("@TradingFee_AssetType", "ANY");
                            }
                            if (ddlProductType.SelectedItem != null)
                            {
                                cmd2.Parameters.AddWithValue("@TradingFee_ProductType", ddlProductType.SelectedItem.Value);
                            }
                            else
                            {
                                cmd2.Parameters.AddWithValue("@TradingFee_ProductType", "");
                            }

                            
                            // The all-scrips radio and an empty product box both save product id
                            // "0", the value ShowForm reads back as all scrips.
                            if (radScripAll.Checked == true)
                            {
                                cmd2.Parameters.AddWithValue("@TradingFee_ProductID", "0");
                            }
                            else
                            {
                                if (TxtProduct_hidden.Text.Trim() != "")
                                    cmd2.Parameters.AddWithValue("@TradingFee_ProductID", TxtProduct_hidden.Text);
                                else
                                    cmd2.Parameters.AddWithValue("@TradingFee_ProductID", "0");
                            }

                            if (TxtExchange_hidden.Text.Trim() != "")
                            {
                                cmd2.Parameters.AddWithValue("@TradingFee_ExchangeID", TxtExchange_hidden.Text.Trim());
                            }
                            else
                            {
                                cmd2.Parameters.AddWithValue("@TradingFee_ExchangeID", "0");
                            }
                            if (DdlTradeType.SelectedItem != null)
                            {
                                cmd2.Parameters.AddWithValue("@TradingFee_TradeType", DdlTradeType.SelectedItem.Value);
                            }
                            else
                            {
                                cmd2.Parameters.AddWithValue("@TradingFee_TradeType", "0");
                            }
                            if (ddlTransactionType.SelectedItem != null)
                            {
                                cmd2.Parameters.AddWithValue("@TradingFee_TranType",ddlTransactionType.SelectedItem.Value);
                            }
                            else
                            {
                                cmd2.Parameters.AddWithValue("@TradingFee_TranType", "0");
                            }
                            if (TxtFeeRate.Text != "")
                            {
                                // Convert.ToDecimal follows the server's current culture.
                                // Non-numeric text throws FormatException, which the catch below
                                // reports in an alert.
                                cmd2.Parameters.AddWithValue("@TradingFee_Rate", Convert.ToDecimal(TxtFeeRate.Text));
                            }
                            else
                            {
                                cmd2.Parameters.AddWithValue("@TradingFee_Rate", 0m);
                            }
                            if (ddlRateType.SelectedItem != null)
                            {
                                cmd2.Parameters.AddWithValue("@TradingFee_RateType", ddlRateType.SelectedItem.Value);

                            }
                            else
                            {
                                cmd2.Parameters.AddWithValue("@TradingFee_RateType", "0");

                            }

                            // Rate type "1" saves only its calculate-on choice and zeros decimals,
                            // round-off, min and max. Any other rate type reads all five from the
                            // second set of controls. For example, rate type "2" with min "5" and
                            // max "20" saves 5m and 20m as per-unit limits.
                            if (ddlRateType.SelectedItem.Value == "1")
                            {
                                if (ddlcalculatedOn.SelectedItem != null)
                                {
                                    cmd2.Parameters.AddWithValue("@TradingFee_CalculateOn", ddlcalculatedOn.SelectedItem.Value);
                                }
                                else
                                {
                                    cmd2.Parameters.AddWithValue("@TradingFee_CalculateOn", "0");
                                }

                                // The decimals and round-off zeros are int here but string "0" in
                                // the fallbacks of the other branch; the provider infers the SQL
                                // type from each value.
                                cmd2.Parameters.AddWithValue("@TradingFee_Decimals", 0);
                                cmd2.Parameters.AddWithValue("@TradingFee_RoundOff", 0);
                                cmd2.Parameters.AddWithValue("@TradingFee_MinPerUnit", 0m);
                                cmd2.Parameters.AddWithValue("@TradingFee_MaxPerUnit",0m);
                            }
                            else
                            {
                                if (ddlcalculatedOn1.SelectedItem != null)
                                {
                                    cmd2.Parameters.AddWithValue("@TradingFee_CalculateOn", ddlcalculatedOn1.SelectedItem.Value);
                                }
                                else
                                {
                                    cmd2.Parameters.AddWithValue("@TradingFee_CalculateOn", "0");
                                }
                                if (DdlDecimalPoint.SelectedItem != null)
                                {
                                    cmd2.Parameters.AddWithValue("@TradingFee_Decimals", DdlDecimalPoint.SelectedItem.Value);
                                }
                                else
                                {
                                    cmd2.Parameters.AddWithValue("@TradingFee_Decimals", "0");
                                }
                                if (DdlroundPattern.SelectedItem != null)
                                {
                                    cmd2.Parameters.AddWithValue("@TradingFee_RoundOff", DdlroundPattern.SelectedItem.Value);
                                }
                                else
                                {
                                    cmd2.Parameters.AddWithValue("@TradingFee_RoundOff", "0");
                                }
                                if (TxtMinAmount.Text.Trim() != "")
                                {
                                    cmd2.Parameters.AddWithValue("@TradingFee_MinPerUnit", Convert.ToDecimal(TxtMinAmount.Text.Trim()));
                                }
                                else
                                {
                                    cmd2.Parameters.AddWithValue("@TradingFee_MinPerUnit", 0m);
                                }
                                if (TxtMaxAmount.Text.Trim() != "")
                                {
                                    cmd2.Parameters.AddWithValue("@TradingFee_MaxPerUnit", Convert.ToDecimal(TxtMaxAmount.Text.Trim()));
                                }
                                else
                                {
                                    cmd2.Parameters.AddWithValue("@TradingFee_MaxPerUnit", 0m);
                                }
                            }
                            if (TxtCurrency_hidden.Text.Trim() != "")
                            {
                                cmd2.Parameters.AddWithValue("@TradingFee_ChargeCurrency",TxtCurrency_hidden.Text.Trim());
                            }
                            else
                            {
                                cmd2.Parameters.AddWithValue("@TradingFee_ChargeCurrency", "0");
                            }
                            if (ddlTaxApplicable.SelectedItem != null)
                            {
                                cmd2.Parameters.AddWithValue("@TradingFee_STApplicable",ddlTaxApplicable.SelectedItem.Value);
                            }
                            else
                            {
                                cmd2.Parameters.AddWithValue("@TradingFee_STApplicable", "0");
                            }
                            // An empty start date is sent as an empty string instead of a date
                            // value.
                            if (dtFrom.Value != null)
                            {
                                cmd2.Parameters.AddWithValue("@TradingFee_DateFrom", dtFrom.Value);
                            }
                            else
                            {
                                cmd2.Parameters.AddWithValue("@TradingFee_DateFrom", "");
                            }
                            // On this path lastmodifyuser was set from the session above, so the
                            // "0" fallback applies only when that session value is empty;
                            // Convert.ToInt32 needs digits either way.
                            if (lastmodifyuser == "")
                            {
                                lastmodifyuser = "0";
                            }
                            cmd2.Parameters.AddWithValue("@TradingFee_ModifyUser",Convert.ToInt32(lastmodifyuser));
                            cmd2.Parameters.AddWithValue("@TradingFee_ModifyDate", modifydate);
                            // The row to update is identified by the id ShowForm saved in
                            // Session["KeyVal"].
                            cmd2.Parameters.AddWithValue("@TradingFee_ID", HttpContext.Current.Session["KeyVal"].ToString());

                            cmd2.ExecuteNonQuery();

                            //Done for executing a javascript function after record update and close popup
                            Page.ClientScript.RegisterStartupScript(GetType(), "JScript2", "<script>winclose();</script>");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // JavaScriptStringEncode escapes quotes and line breaks in the message, so the
                // text cannot end the alert's string literal early.
                Page.ClientScript.RegisterStartupScript(GetType(), "JScriptError", "<script>alert('" + HttpUtility.JavaScriptStringEncode(ex.Message) + "');</script>");
            }
        }
        else
        {
            try
            {
                string ALREADYEXISTS = "";
                DataTable dt;
                string prodid = "";
                // Product id for the duplicate check follows the same rule as the insert
                // parameters: "0" for all scrips or no selection.
                if (radScripAll.Checked == true)
                {
                    prodid = "0";
                }
                else
                {
                    if (TxtProduct_hidden.Text.Trim() != "")
                        prodid = TxtProduct_hidden.Text;
                    else
                        prodid = "0";
                }


                //*********Duplication Check***************
                dt = oDBEngine.GetDataTable("select TradingFee_DateFrom from Config_TradingFee where TradingFee_SegmentID='" + Session["Usersegid"].ToString() + "' and TradingFee_CompanyID='" + Session["LastCompany"].ToString() + "' and TradingFee_GroupCode='" + txtGroup_hidden.Text.Replace("'", "''") + "' and TradingFee_ProductType='" + ddlProductType.SelectedValue.Replace("'", "''") + "' and TradingFee_AssetType='" + ddlAssetType.SelectedValue.Replace("'", "''") + "' and TradingFee_ExchangeID='" + TxtExchange_hidden.Text.Trim().Replace("'", "''") + "' and TradingFee_TradeType ='" + DdlTradeType.SelectedValue.Replace("'", "''") + "' and TradingFee_TranType ='" + ddlTransactionType.SelectedValue.Replace("'", "''") + "' and TradingFee_ProductId ='" + prodid.Replace("'", "''") + "' ");
                // The query above returns existing rows that match the session's segment and
                // company plus this form's group, product type, asset type, exchange, trade type,
                // transaction type and product. A row counts as a duplicate only if its start date
                // text equals the chosen date text, both produced by DateTime.ToString in the same
                // culture. The first match flags the entry, shows the client ALERT, restores the
                // rate-type view and stops the loop.
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    if (dt.Rows[i]["TradingFee_DateFrom"].ToString() == Convert.ToString(dtFrom.Value))
                    {
                        ALREADYEXISTS = "checked";
                        Page.ClientScript.RegisterStartupScript(GetType(), "JScript21", "<script>ALERT('');</script>");
                        // After the postback the client view is re-applied for the selected rate
                        // type, so the visible fields match the form that failed the check.
                        if (ddlRateType.SelectedItem.Value.ToString() == "2")
                        {
                            Page.ClientScript.RegisterStartupScript(GetType(), "JScript2176", "<script>OnTaxChangedFromPage('2');</script>");
                        }
                        else
                        {
                            Page.ClientScript.RegisterStartupScript(GetType(), "JScript2156", "<script>OnTaxChangedFromPage('1');</script>");
                        }
                        break;
                    }
                }
                // The insert runs only when no row with the same key fields and start date was
                // found.
                if (ALREADYEXISTS != "checked")
                {
                    ddlsegment.Enabled = true; 
                    // Creation time comes from the database server's clock. It is also kept in
                    // Session["cdate"].
                    createdate = oDBEngine.GetDate().ToString();
                    Session["cdate"] = createdate;

                    using (SqlConnection con = new SqlConnection(ConfigurationSettings.AppSettings["DBConnectionDefault"]))
                    {
                        con.Open();

                        using (SqlCommand cmd1 = new SqlCommand("TradingFeeDG_Insert", con))
                        {
                            cmd1.CommandType = CommandType.StoredProcedure;

                            // Parameter building follows the same rules and fallbacks as the
                            // update path. This path also adds creator and creation time and does
                            // not send a row id.
                            if (ddlcmpname.SelectedItem != null)
                            {
                                cmd1.Parameters.AddWithValue("@TradingFee_CompanyID", ddlcmpname.SelectedItem.Value);
                            }
                            else
                            {
                                cmd1.Parameters.AddWithValue("@TradingFee_CompanyID", "");
                            }
                             
                            // This check also counts items rather than testing SelectedItem.
                            if (ddlsegment.Items.Count != 0)
                            {
                                cmd1.Parameters.AddWithValue("@TradingFee_SegmentID", ddlsegment.SelectedItem.Value);
                            }
                            else
                            {
                                cmd1.Parameters.AddWithValue("@TradingFee_SegmentID", "");
                            }

                            if (txtGroup_hidden.Text != "")
                            {
                                cmd1.Parameters.AddWithValue("@TradingFee_GroupCode", txtGroup_hidden.Text);
                            }
                            else
                            {
                                cmd1.Parameters.AddWithValue("@TradingFee_GroupCode", "");
                            }
                            if (ddlAssetType.SelectedItem != null)
                            {
                                cmd1.Parameters.AddWithValue("@TradingFee_AssetType", ddlAssetType.SelectedItem.Value);
                            }
                            else
                            {
                                cmd1.Parameters.AddWithValue("@TradingFee_AssetType", "ANY");
                            }


                            if (ddlProductType.SelectedItem != null)
                            {
                                cmd1.Parameters.AddWithValue("@TradingFee_ProductType", ddlProductType.SelectedItem.Value);
                            }
                            else
                            {
                                cmd1.Parameters.AddWithValue("@TradingFee_ProductType", "");
                            }


                            // Product id "0" covers both the all-scrips radio and an empty product
                            // box, matching the duplicate check above.
                            if (radScripAll.Checked == true)
                            {
                                cmd1.Parameters.AddWithValue("@TradingFee_ProductID", "0");
                            }
                            else
                            {
                                if (TxtProduct_hidden.Text.Trim() != "")
                                    cmd1.Parameters.AddWithValue("@TradingFee_ProductID", TxtProduct_hidden.Text);
                                else
                                    cmd1.Parameters.AddWithValue("@TradingFee_ProductID", "0");

                                
                            }
                            if (TxtExchange_hidden.Text.Trim() != "")
                            {
                                cmd1.Parameters.AddWithValue("@TradingFee_ExchangeID", TxtExchange_hidden.Text.Trim());
                            }
                            else
                            {
                                cmd1.Parameters.AddWithValue("@TradingFee_ExchangeID", "0");
                            }
                            if (DdlTradeType.SelectedItem != null)
                            {
                                cmd1.Parameters.AddWithValue("@TradingFee_TradeType", DdlTradeType.SelectedItem.Value);
                            }
                            else
                            {
                                cmd1.Parameters.AddWithValue("@TradingFee_TradeType", "0");
                            }
                            if (ddlTransactionType.SelectedItem != null)
                            {
                                cmd1.Parameters.AddWithValue("@TradingFee_TranType",ddlTransactionType.SelectedItem.Value);
                            }
                            else
                            {
                                cmd1.Parameters.AddWithValue("@TradingFee_TranType", "0");
                            }
                            if (TxtFeeRate.Text != "")
                            {
                                cmd1.Parameters.AddWithValue("@TradingFee_Rate", Convert.ToDecimal(TxtFeeRate.Text));
                            }
                            else
                            {
                                cmd1.Parameters.AddWithValue("@TradingFee_Rate", 0m);
                            }
                            if (ddlRateType.SelectedItem != null)
                            {
                                cmd1.Parameters.AddWithValue("@TradingFee_RateType", ddlRateType.SelectedItem.Value);
                            }
                            else
                            {
                                cmd1.Parameters.AddWithValue("@TradingFee_RateType", "0");
                            }

                            // As in the update path, rate type "1" zeros decimals, round-off, min
                            // and max, while other rate types read them from the form.
                            if (ddlRateType.SelectedItem.Value == "1")
                            {
                                if (ddlcalculatedOn.SelectedItem != null)
                                {
                                    cmd1.Parameters.AddWithValue("@TradingFee_CalculateOn", ddlcalculatedOn.SelectedItem.Value);
                                }
                                else
                                {
                                    cmd1.Parameters.AddWithValue("@TradingFee_CalculateOn", "0");
                                }

                                cmd1.Parameters.AddWithValue("@TradingFee_Decimals", 0);
                                cmd1.Parameters.AddWithValue("@TradingFee_RoundOff", 0);
                                cmd1.Parameters.AddWithValue("@TradingFee_MinPerUnit", 0m);
                                cmd1.Parameters.AddWithValue("@TradingFee_MaxPerUnit", 0m);
                            }
                            else
                            {
                                if (ddlcalculatedOn1.SelectedItem != null)
                                {
                                    cmd1.Parameters.AddWithValue("@TradingFee_CalculateOn", ddlcalculatedOn1.SelectedItem.Value);
                                }
                                else
                                {
                                    cmd1.Parameters.AddWithValue("@TradingFee_CalculateOn", "0");
                                }

                                if (DdlDecimalPoint.SelectedItem != null)
                                {
                                    cmd1.Parameters.AddWithValue("@TradingFee_Decimals", DdlDecimalPoint.SelectedItem.Value);
                                }
                                else
                                {
                                    cmd1.Parameters.AddWithValue("@TradingFee_Decimals", "0");
                                }
                                if (DdlroundPattern.SelectedItem != null)
                                {
                                    cmd1.Parameters.AddWithValue("@TradingFee_RoundOff", DdlroundPattern.SelectedItem.Value);
                                }
                                else
                                {
                                    cmd1.Parameters.AddWithValue("@TradingFee_RoundOff", "0");
                                }
                                if (TxtMinAmount.Text.Trim() != "")
                                {
                                    cmd1.Parameters.AddWithValue("@TradingFee_MinPerUnit", Convert.ToDecimal(TxtMinAmount.Text.Trim()));
                                }
                                else
                                {
                                    cmd1.Parameters.AddWithValue("@TradingFee_MinPerUnit", 0m);
                                }
                                if (TxtMaxAmount.Text.Trim() != "")
                                {
                                    cmd1.Parameters.AddWithValue("@TradingFee_MaxPerUnit", Convert.ToDecimal(TxtMaxAmount.Text.Trim()));
                                }
                                else
                                {
                                    cmd1.Parameters.AddWithValue("@TradingFee_MaxPerUnit", 0m);
                                }
                            }
                            if (TxtCurrency_hidden.Text.Trim() != "")
                            {
                                cmd1.Parameters.AddWithValue("@TradingFee_ChargeCurrency",TxtCurrency_hidden.Text.Trim());
                            }
                            else
                            {
                                cmd1.Parameters.AddWithValue("@TradingFee_ChargeCurrency", "0");
                            }
                            if (ddlTaxApplicable.SelectedItem != null)
                            {
                                cmd1.Parameters.AddWithValue("@TradingFee_STApplicable",ddlTaxApplicable.SelectedItem.Value);
                            }
                            else
                            {
                                cmd1.Parameters.AddWithValue("@TradingFee_STApplicable", "0");
                            }

                            if (dtFrom.Value != null)
                            {
                                cmd1.Parameters.AddWithValue("@TradingFee_DateFrom", dtFrom.Value);
                            }
                            else
                            {
                                cmd1.Parameters.AddWithValue("@TradingFee_DateFrom", "");
                            }
                            // The creator is sent as the raw session string, unlike the modifier,
                            // which is converted to an integer.
                            cmd1.Parameters.AddWithValue("@TradingFee_CreateUser",createuser);
                            cmd1.Parameters.AddWithValue("@TradingFee_CreateTime", createdate);
                            // In add mode lastmodifyuser was set to "" above, so the insert always
                            // sends modifier 0.
                            if (lastmodifyuser == "")
                            {
                                lastmodifyuser = "0";
                            }
                            cmd1.Parameters.AddWithValue("@TradingFee_ModifyUser",Convert.ToInt32(lastmodifyuser));




                            // On success the startup script below closes the popup. On failure,
                            // the catch shows the exception text in an alert instead.
                            cmd1.ExecuteNonQuery();


                            //Done for executing a javascript function after record update and close popup
                            Page.ClientScript.RegisterStartupScript(GetType(), "JScript2", "<script>winclose();</script>");
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                // The message is encoded the same way as on the update path before being placed in
                // the script.
                Page.ClientScript.RegisterStartupScript(GetType(), "JScriptError", "<script>alert('" + HttpUtility.JavaScriptStringEncode(ex.Message) + "');</script>");
            }
        }



    }
    #region ICallbackEventHandler Members

    /// <summary>
    /// The argument looks like "kind~code;label,code;label". For example, "Clients~A1;x,B2;y" gives
    /// a quoted list "'A1','B2'" and the reply "Clients~A1;x,B2;y". An argument without "~", or an
    /// item without ";", throws IndexOutOfRangeException. A kind other than "Clients" or "Scrips"
    /// leaves data unchanged.
    /// </summary>
    void System.Web.UI.ICallbackEventHandler.RaiseCallbackEvent(string eventArgument)
    {
        string FormName = eventArgument;
        string[] Data = FormName.Split('~');
        string[] Name = Data[1].Split(',');


        string FinalClient = "", FinalSearch = "";
        // The first item starts both strings without a leading comma; each later item appends
        // ",'code'" to the quoted list and ",code;label" to the reply.
        for (int i = 0; i < Name.Length; i++)
        {
            string[] Data1 = Name[i].Split(';');
            if (FinalClient == "")
            {
                FinalClient = "'" + Data1[0] + "'";
                FinalSearch = Data1[0] + ";" + Data1[1];
            }
            else
            {
                FinalClient = FinalClient + ",'" + Data1[0] + "'";
                FinalSearch = FinalSearch + "," + Data1[0] + ";" + Data1[1];
            }
        }
        if (Data[0] == "Clients")
        {
            // The quoted list is kept in a static field, so it is shared by every instance of this
            // page class in the application, not tied to one user.
            Clients = FinalClient;
            data = "Clients~" + FinalSearch;
        }
        else if (Data[0] == "Scrips")
        {
            Scrips = FinalClient;
            data = "Scrips~" + FinalSearch;
        }
    }
    /// <summary>
    /// Static storage for the most recent quoted code lists built by the callback.
    /// </summary>
    private static string Clients;
    private static string Scrips;
    /// <summary>
    /// createuser, lastmodifyuser, modifydate and createdate are set in Button1_Click just before
    /// the stored procedure parameters are built.
    /// </summary>
    private string createdate, createuser, lastmodifyuser, modifydate, group, segment;
    private decimal edurate, highedurate, taxrate, swachhbharat, kisanbharat;

    /// <summary>
    /// Returns whatever RaiseCallbackEvent left in data; the client receives it in
    /// ReceiveServerData.
    /// </summary>
    string System.Web.UI.ICallbackEventHandler.GetCallbackResult()
    {
        return data;
    }
    #endregion
    /// <summary>
    /// Each rate type change triggers a postback that rebuilds the calculate-on list.
    /// </summary>
    protected void ddlRateType_SelectedIndexChanged(object sender, EventArgs e)
    {
        BindCombo();

    }
    /// <summary>
    /// Refills ddlcalculatedOn for the current rate type: "1" gives Lots (1) and Price Units (2),
    /// and "2" gives Market-Value (3) and Unit-Price (4). Any other value leaves the list empty.
    /// The list is cleared first so repeated changes do not pile up items. It throws if ddlRateType
    /// has no selection.
    /// </summary>
    public void BindCombo()
    {


        ddlcalculatedOn.Items.Clear();
        switch (ddlRateType.SelectedItem.Value.ToString().Trim())
        {
            case "1":
                this.ddlcalculatedOn.Items.Add(new System.Web.UI.WebControls.ListItem("Lots", "1"));
                this.ddlcalculatedOn.Items.Add(new System.Web.UI.WebControls.ListItem("Price Units", "2"));
                break;
            case "2":
                this.ddlcalculatedOn.Items.Add(new System.Web.UI.WebControls.ListItem("Market-Value", "3"));
                this.ddlcalculatedOn.Items.Add(new System.Web.UI.WebControls.ListItem("Unit-Price", "4"));

                break;

        }
        // ScriptManager adds the script tags itself because the last argument is true;
        // HideAfterReload runs once the page has rendered after the postback.
        ScriptManager.RegisterStartupScript(this, this.GetType(), "jscript47", "HideAfterReload();", true);
    }

    /// <summary>
    /// Shows an exchange as "Name[ShortName]" and stores its id in the hidden box that
    /// Button1_Click saves. The id is placed unquoted in the filter, so it must be numeric text.
    /// Only the first returned row is read.
    /// </summary>
    private void GetExchange(string id)
    {

        string[,] Exchange;
        if (id != "")
        {
            Exchange = oDBEngine.GetFieldValue(" Master_Exchange ", " [Exchange_Name],Exchange_ShortName,Exchange_ID", " Exchange_ID=" + id + "", 3);
            TxtExchange.Text = Exchange[0, 0].ToString() + "[" + Exchange[0, 1].ToString() + "]";
            TxtExchange_hidden.Text = Exchange[0, 2].ToString(); 
        }
        else
        {
            Exchange = oDBEngine.GetFieldValue(" Master_Exchange ", " [Exchange_Name],Exchange_ShortName,Exchange_ID", " Exchange_ID=" + id + "", 3);
            TxtExchange.Text = Exchange[0, 0].ToString() + "[" + Exchange[0, 1].ToString() + "]";
            TxtExchange_hidden.Text = Exchange[0, 2].ToString(); 
        }

    }
    /// <summary>
    /// Shows a currency as "Name[Symbol]" and keeps its id in the hidden box. The id is spliced
    /// unquoted into the filter, so it must be numeric text.
    /// </summary>
    private void GetCurrency(string id)
    {

        string[,] Currency;
        if (id != "")
        {
            Currency = oDBEngine.GetFieldValue(" Master_Currency ", " [Currency_Name],Currency_Symbol,Currency_ID", " Currency_ID=" + id + "", 3);
            TxtCurrency.Text = Currency[0, 0].ToString() + "[" + Currency[0, 1].ToString() + "]";
            TxtCurrency_hidden.Text = Currency[0, 2].ToString(); 
        }

        else
        {
            Currency = oDBEngine.GetFieldValue(" Master_Currency ", " [Currency_Name],Currency_Symbol,Currency_ID", " Currency_ID=" + id + "", 3);
            TxtCurrency.Text = Currency[0, 0].ToString() + "[" + Currency[0, 1].ToString() + "]";
            TxtCurrency_hidden.Text = Currency[0, 2].ToString(); 
        }

    }

    /// <summary>
    /// Shows a product as "Name[ShortName]" with its id in the hidden box. Unlike the exchange and
    /// currency lookups, the id is quoted with single quotes doubled, so it is matched as text.
    /// </summary>
    private void GetProduct(string id)
    {

        string[,] Product ;

        if (id != "")
        {
            Product = oDBEngine.GetFieldValue(" Master_Products ", " [Products_Name],Products_ShortName,Products_ID", " Products_ID='" + id.Replace("'", "''") + "'", 3);
            TxtProduct.Text = Product[0, 0].ToString() + "[" + Product[0, 1].ToString() + "]";
            TxtProduct_hidden.Text = Product[0, 2].ToString();
        }

        else
        {
            Product = oDBEngine.GetFieldValue(" Master_Products ", " [Products_Name],Products_ShortNameCode,Products_ID", " Products_ID='" + id.Replace("'", "''") + "'", 3);
            TxtProduct.Text = Product[0, 0].ToString() + "[" + Product[0, 1].ToString() + "]";
            TxtProduct_hidden.Text = Product[0, 2].ToString();
        }

    }
}
