/*
 * Sets up the charges attached to one Config_BrokerageMain row: which charge sections the client
 * shows, each charge's basis and scheme, and how they are saved through stored procedures.
 * Page_Load emits the section scripts from Session["SegmentName"] and
 * Session["ExchangeSegmentID"], and it calls ShowForm only on a first load. ShowForm either
 * inserts a setup at once for an id containing "ADD" and then redirects, or loads an existing
 * setup into the editors. Each basis editor's callback fills the shared val and CliEna fields, and
 * that editor's CustomJSProperties handler sends them back as "val~CliEna". btnSave_Click updates
 * when Session["KeyVal"] is nonzero and inserts otherwise.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;
using System.Data;
using System.Configuration;
using DevExpress.Web;
using DevExpress.Web.ASPxEditors;
using DevExpress.Web.ASPxGridView;
using DevExpress.Web.ASPxClasses;
using System.Data.OleDb;
using System.Web.SessionState;

public partial class management_BrkCharges_dgcx : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    string createdate;
    string createuser;
    /// <summary>
    /// Set by btnSave_Click: the session user id on update, an empty string on insert.
    /// </summary>
    string lastmodifyuser;
    /// <summary>
    /// Database time text on update and an empty string on insert, both set by btnSave_Click.
    /// </summary>
    string modifydate;
    /// <summary>
    /// The second-to-last '/' part of the id query value in btnSave_Click's insert. It stays null
    /// when the id has no slash, since a new page instance starts without it.
    /// </summary>
    string ar2;
    string ar1;
    /// <summary>
    /// The second-to-last '/' part of the id query value in ShowForm's ADD path; for "ADD/5/1052"
    /// it is "5".
    /// </summary>
    string k2;
    /// <summary>
    /// The last '/' part of the id in ShowForm's ADD path; for "ADD/5/1052" it is "1052". It is the
    /// Config_BrokerageMain key used by the date lookup and by the immediate insert.
    /// </summary>
    string k1;
    /// <summary>
    /// Session["SegmentName"] text, set by Page_Load on every request that has a signed-in user.
    /// ShowForm and btnSave_Click test it with case-sensitive Contains for "COMM" and "CDX", so it
    /// must be set before either runs. Page_Load sets it before calling ShowForm and always runs
    /// before the click handler.
    /// </summary>
    string Segment;
    /// <summary>
    /// Section group name passed to the client's Segmenthideshow script: commcdx, cdx, cm, cmfo,
    /// comminx or commint, as chosen in Page_Load.
    /// </summary>
    string segsplit;
    /// <summary>
    /// Setup key used by ShowForm's edit path, taken from the id query value or from
    /// Session["KeyVal"]. It stays 0, the int default, when neither is read.
    /// </summary>
    int ID;
    /// <summary>
    /// Basis code written by whichever basis callback ran in this request and read by the same
    /// editor's CustomJSProperties handler. It never carries a value over from an earlier request,
    /// because each request builds a new page.
    /// </summary>
    string val;
    /// <summary>
    /// Enable flag paired with val. It is "1" for the rule results that ShowForm leaves editable
    /// ("All But Selected", "Selected"), "2" for the results it locks, and "0" when a main row
    /// exists but no rule row matched.
    /// </summary>
    string CliEna;
    /// <summary>
    /// Runs on every request, postbacks and DevExpress callbacks included. The section scripts
    /// below are therefore emitted each time, while ShowForm runs only on the first load.
    /// Session["SegmentName"] and Session["ExchangeSegmentID"] must both be present for a signed-in
    /// user, or their ToString calls throw a NullReferenceException.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        // Returning here means only the sign-off script is registered and no segment or fee script
        // is emitted for an expired session.
        if (HttpContext.Current.Session["userid"] == null)
        {
            // For a request without a user, the sign-off script is the only output. The script key
            // is used exactly as spelled here, so any code that checks for this registration must
            // use the same text.
            Page.ClientScript.RegisterStartupScript(this.GetType(), "SighOff", "<script>SignOff();</script>");
            return;
        }
        // Read once into Segment for use by ShowForm and btnSave_Click. The chain below reads the
        // session entry again rather than this field, which gives the same text within one
        // request.
        Segment = HttpContext.Current.Session["SegmentName"].ToString();
        // The order of these checks matters. The Contains("CM") test below is a substring match,
        // so the exact commodity and CDX lists must be checked before it.
        if (HttpContext.Current.Session["SegmentName"].ToString() == "MCX-COMM" || HttpContext.Current.Session["SegmentName"].ToString() == "NCDEX-COMM" || HttpContext.Current.Session["SegmentName"].ToString() == "ICEX-COMM" || HttpContext.Current.Session["SegmentName"].ToString() == "UCX-COMM" || HttpContext.Current.Session["SegmentName"].ToString() == "BSE-COMM" || HttpContext.Current.Session["SegmentName"].ToString() == "NSE-COMM")
        {
            // Names must match exactly, case included. "MCX-COMM" lands here, while "mcx-comm"
            // contains none of the tested texts and falls through to the final branch.
            this.segsplit = "commcdx";
        }
        else if (HttpContext.Current.Session["SegmentName"].ToString() == "NSE-CDX" || HttpContext.Current.Session["SegmentName"].ToString() == "BSE-CDX" || HttpContext.Current.Session["SegmentName"].ToString() == "MCXSX-CDX" || HttpContext.Current.Session["SegmentName"].ToString() == "USE-CDX")
        {
            // Only these four CDX names map to "cdx". A CDX name not in this list contains no "CM"
            // and is not in the later lists, so it ends in the final "commint" branch.
            this.segsplit = "cdx";
        }
        else if (HttpContext.Current.Session["SegmentName"].ToString().Contains("CM"))
        {
            // Any remaining name containing "CM" lands here, such as "NSE-CM". The -FO names below
            // contain no "CM", so the order of this test and the next one does not change their
            // result.
            this.segsplit = "cm";
        }
        else if (HttpContext.Current.Session["SegmentName"].ToString() == "NSE-FO" || HttpContext.Current.Session["SegmentName"].ToString() == "BSE-FO" || HttpContext.Current.Session["SegmentName"].ToString() == "MCXSX-FO")
        {
            // Only these three -FO names map to "cmfo". Any other -FO name goes to the final
            // branch.
            this.segsplit = "cmfo";
        }
        else if (HttpContext.Current.Session["SegmentName"].ToString() == "IFSC-COMM" || HttpContext.Current.Session["SegmentName"].ToString() == "IINX-COMM")
        {
            // IFSC-COMM and IINX-COMM end in "COMM" but are not in the first list, and neither
            // contains "CM". They therefore reach this branch and get "comminx".
            this.segsplit = "comminx";
        }
        else
        {
            // Every segment name not matched above, including unknown ones, falls back to
            // "commint".
            this.segsplit = "commint";
        }

        // Startup scripts are not kept across postbacks, so this is registered on every request,
        // not only the first load.
        Page.ClientScript.RegisterStartupScript(this.GetType(), "Segment", "<script>Segmenthideshow('" + segsplit + "');</script>");
        if (HttpContext.Current.Session["SegmentName"].ToString() == "MCX-COMM")
        {
            // MCX-COMM already received the "commcdx" script above. This adds a second script
            // registered after it, so it runs afterwards on the client.
            Page.ClientScript.RegisterStartupScript(this.GetType(), "SegmentMCX", "<script>SegmenShowMCXCOMM();</script>");
        }
        // A new page instance is created for each request, so createuser is set only while
        // handling the first load.
        if (!IsPostBack)
        {
            // Must be set before ShowForm runs, because ShowForm's ADD path sends this value as
            // @ChargeSetup_CreateUser.
            createuser = HttpContext.Current.Session["userid"].ToString();
            // Skipped on postbacks and callbacks, so ShowForm's immediate insert and its lookups
            // run once per visit, not on each save or editor callback.
            ShowForm();
        }
        // This throws if ExchangeSegmentID is missing or not numeric.
        int ExSegId = Convert.ToInt32(Session["ExchangeSegmentID"].ToString());
        // This switch reads Session["ExchangeSegmentID"], while the save code reads
        // Session["userlastsegment"]. The two ID lists are kept separately, so adding an ID to one
        // has no effect on the other.
        switch (ExSegId)
        {
            // Every listed case falls into the same block. An ID that is not listed, for example
            // 11, takes the default branch instead.
            case 10:
            case 18:
            case 21:
            case 22:
            case 23:
            case 25:
            case 26:
            case 27:
            case 29:
            case 30:
            case 31:
            case 32:
            case 33:
            case 34:
            case 35:
            case 36:
            case 37:
            case 38:
            case 39:
            case 40:
            case 41:
            case 42:
            case 43:
            case 44:
            case 45:
            case 46:
            case 47:
            case 48:
            case 49:
            case 52:
            case 53:
            case 54:
            case 55:
            case 56:
                // The segment IDs listed above pass 2 to every fee section script, and all other
                // IDs pass 1. Both branches use the same keys, so only one set is registered per
                // request.
                Page.ClientScript.RegisterStartupScript(this.GetType(), "ExchageFee", "<script>ExchageFeehideshow('" + 2 + "');</script>");
                Page.ClientScript.RegisterStartupScript(this.GetType(), "TradingFee", "<script>TradingFeehideshow('" + 2 + "');</script>");
                Page.ClientScript.RegisterStartupScript(this.GetType(), "ClearingFee", "<script>ClearingFeehideshow('" + 2 + "');</script>");
                Page.ClientScript.RegisterStartupScript(this.GetType(), "SettlementFee", "<script>SettlementFeehideshow('" + 2 + "');</script>");
                Page.ClientScript.RegisterStartupScript(this.GetType(), "TradeIncentive", "<script>TradeIncentivehideshow('" + 2 + "');</script>");
                break;
            // Any ID not listed above, including 0 and negative values, passes 1 to all five
            // scripts.
            default:
                Page.ClientScript.RegisterStartupScript(this.GetType(), "ExchageFee", "<script>ExchageFeehideshow('" + 1 + "');</script>");
                Page.ClientScript.RegisterStartupScript(this.GetType(), "TradingFee", "<script>TradingFeehideshow('" + 1 + "');</script>");
                Page.ClientScript.RegisterStartupScript(this.GetType(), "ClearingFee", "<script>ClearingFeehideshow('" + 1 + "');</script>");
                Page.ClientScript.RegisterStartupScript(this.GetType(), "SettlementFee", "<script>SettlementFeehideshow('" + 1 + "');</script>");
                Page.ClientScript.RegisterStartupScript(this.GetType(), "TradeIncentive", "<script>TradeIncentivehideshow('" + 1 + "');</script>");
                break;

        }
    }

    /// <summary>
    /// Fills the editors on the first load. For an id containing "ADD", it fills defaults, creates
    /// the setup row through BrokerageChargeInsert_dgcx and redirects. Otherwise it loads the
    /// Config_ChargeSetup rows of the setup, or defaults when there are none. It then sets each
    /// basis editor's enabled state from the rate tables in force at the setup's
    /// Config_BrokerageMain from date. Needs Session["LastCompany"] and Session["userlastsegment"];
    /// if either is missing, its ToString call throws.
    /// </summary>
    protected void ShowForm()
    {

        string id;
        // Convert.ToString returns a null string unchanged, so a request without an id leaves id
        // null and fails at the Contains test below.
        id = Convert.ToString(Request.QueryString["id"]);
        string LastCompany;
        // Company filter for the exchange lookup and the rate lookups. It is inserted into the SQL
        // text as read from the session.
        LastCompany = Session["LastCompany"].ToString();
        // Stays null when no exchange row matches. In the string concatenations below, null
        // becomes empty text, so the filters read ExchangeSegmentID=''.
        string ExchSegment = null;
        // Builds a derived table of the company's exchange memberships. Each is named short name,
        // '-' and segment, or by membership type when that text is null, as when no exchange row
        // joins. It keeps the SEGMENTID whose name equals the seg_name of the user's last segment.
        // Only column 0 of the first matching row is used.
        string[,] ExchangeName = oDBEngine.GetFieldValue("(select A.EXCH_INTERNALID AS SEGMENTID ,isnull((TME.EXH_ShortName + '-' + A.EXCH_SEGMENTID),exch_membershipType) AS EXCHANGENAME from (SELECT TMCE.* FROM TBL_MASTER_COMPANYEXCHANGE AS TMCE WHERE  TMCE.EXCH_COMPID='" + LastCompany + "' ) AS A LEFT OUTER JOIN   TBL_MASTER_EXCHANGE AS TME ON TME.EXH_CNTID=A.EXCH_EXCHID) as D ", "SEGMENTID", " EXCHANGENAME in(select seg_name from tbl_master_segment where seg_id='" + System.Web.HttpContext.Current.Session["userlastsegment"].ToString() + "')", 1);
       // GetFieldValue returns the marker "n" at [0,0] when no row matched, so this test tells a
       // real segment id from no match.
       if (ExchangeName[0, 0] != "n")
           {
               ExchSegment = ExchangeName[0, 0].ToString();
        }
        // Contains matches "ADD" anywhere in the id and is case-sensitive. "ADD/5/1052" takes this
        // path, and "add/5/1052" goes to the edit path, where int.Parse then fails.
        if (id.Contains("ADD"))
        {
            string[] split2;
            string id1;
            id1 = Request.QueryString["id"].ToString();
            char[] splitter = { '/' };
            // Splits on '/' only. "ADD/5/1052" gives the three parts "ADD", "5" and "1052".
            split2 = id1.Split(splitter);
            // With no slash, the array has a single element and index Length-2 is -1. An id of
            // just "ADD" therefore throws an IndexOutOfRangeException here.
            k2 = split2[split2.Length - 2];
            // The last part, "1052" in the example, is the Config_BrokerageMain key used from here
            // on.
            k1 = split2[split2.Length - 1];
            // Puts the key into the hidden field, so the rendered page carries it.
            hddf1.Value = k1;
            // Looks up the default group of type 2. Column 0 is "Name[Code]", with a null name
            // shown as empty text, and column 1 is the trimmed code. With no default group, [0,0]
            // is "n" and [0,1] stays null.
            string[,] schemename = oDBEngine.GetFieldValue("Master_ChargeGroup", "(isnull(ChargeGroup_Name,''))+'[' + ChargeGroup_Code+']'as d,ltrim(rtrim(ChargeGroup_Code))", "ChargeGroup_Type='2' and ChargeGroup_IsDefault='yes'", 2);

            // All twelve scheme editors, the five fee schemes included, start on the same default
            // group display text.
            ddlsebischeme.Value = schemename[0, 0];
            ddldematscheme.Value = schemename[0, 0];
            ddlservicetaxscheme.Value = schemename[0, 0];
            ddlstampscheme.Value = schemename[0, 0];
            ddlsttscheme.Value = schemename[0, 0];
            ddlCttScheme.Value = schemename[0, 0];
            ddlrmsScheme.Value = schemename[0, 0];
            ddlExchangeFeeScheme.Value = schemename[0, 0];
            ddlTradingFeeScheme.Value = schemename[0, 0];
            ddlTradeIncentiveScheme.Value = schemename[0, 0];
            ddlClearingFeeScheme.Value = schemename[0, 0];
            ddlSettlementFeeScheme.Value = schemename[0, 0];


            // Zero makes the callbacks look up BrokerageMain_ID='0' and makes btnSave_Click take
            // its insert branch. A later edit-path load replaces it.
            System.Web.HttpContext.Current.Session["KeyVal"] = 0;
            // Here the key's single quotes are doubled before concatenation. The from date comes
            // back as text and is pasted into the date filters below.
            string[,] BrokerageDate = oDBEngine.GetFieldValue("Config_BrokerageMain", "BrokerageMain_FromDate", "BrokerageMain_ID='" + k1.Replace("'", "''") + "'", 1);

            // Without a main row, no rule lookup runs, and every basis editor keeps the value and
            // enabled state from its markup.
            if (BrokerageDate[0, 0] != "n")
            {

                // Picks the rule row whose date range covers the from date. A null DateTo counts
                // as open: isnull replaces it with the from date itself, so the upper test reduces
                // to date >= date and always holds.
                string[,] ServTax = oDBEngine.GetFieldValue("Config_ServTax", "ServTax_ChargeTo ", "ServTax_DateFrom<='" + BrokerageDate[0, 0] + "' and isnull(ServTax_DateTo,'" + BrokerageDate[0, 0] + "')>='" + BrokerageDate[0, 0] + "' and ServTax_CompanyID='" + LastCompany + "' and ServTax_ExchangeSegmentID='" + ExchSegment + "' and ltrim(rtrim(ServTax_ChargeGroupID))='" + schemename[0, 1] + "'", 1);
                // Maps the rule text to a basis. "All But Selected" gives Exclusive and editable,
                // "All" gives Exclusive and locked, "Selected" gives Inclusive and editable, and
                // "None" gives Inclusive and locked. Anything else, including the "n" returned for
                // no match, gives Not Applicable and locked.
                if (ServTax[0, 0] == "All But Selected")
                {
                    ddlsevicetaxbasis.Value = "Exclusive";
                    // Left editable, so the user can change the basis after this default.
                    ddlsevicetaxbasis.ClientEnabled = true;
                }
                else if (ServTax[0, 0] == "All")
                {
                    ddlsevicetaxbasis.Value = "Exclusive";
                    // Locked on the client, so the Exclusive default stays as set.
                    ddlsevicetaxbasis.ClientEnabled = false;
                }
                else if (ServTax[0, 0] == "Selected")
                {
                    ddlsevicetaxbasis.Value = "Inclusive";
                    ddlsevicetaxbasis.ClientEnabled = true;
                }
                else if (ServTax[0, 0] == "None")
                {
                    ddlsevicetaxbasis.Value = "Inclusive";
                    ddlsevicetaxbasis.ClientEnabled = false;
                }
                else
                {
                    // Also reached when no rule row matched, since GetFieldValue then returns "n".
                    ddlsevicetaxbasis.Value = "Not Applicable";
                    ddlsevicetaxbasis.ClientEnabled = false;

                }


                // Same date-range lookup and five-way mapping as for service tax, applied to the
                // SebiFee basis and filtered by the default group code.
                string[,] SebiFee = oDBEngine.GetFieldValue("Config_SebiFee", "SebiFee_ApplicableFor ", "SebiFee_DateFrom<='" + BrokerageDate[0, 0] + "' and isnull(SebiFee_DateTo,'" + BrokerageDate[0, 0] + "')>='" + BrokerageDate[0, 0] + "' and SebiFee_CompanyID='" + LastCompany + "' and SebiFee_ExchangeSegmentID='" + ExchSegment + "' and ltrim(rtrim(SebiFee_ChargeGroupID))='" + schemename[0, 1] + "'", 1);
                if (SebiFee[0, 0] == "All But Selected")
                {
                    ddlsebibasis.ClientEnabled = true;
                    ddlsebibasis.Value = "Exclusive";

                }
                else if (SebiFee[0, 0] == "All")
                {
                    ddlsebibasis.ClientEnabled = false;
                    ddlsebibasis.Value = "Exclusive";

                }
                else if (SebiFee[0, 0] == "Selected")
                {
                    ddlsebibasis.ClientEnabled = true;
                    ddlsebibasis.Value = "Inclusive";
                }
                else if (SebiFee[0, 0] == "None")
                {
                    ddlsebibasis.ClientEnabled = false;
                    ddlsebibasis.Value = "Inclusive";
                }
                else
                {
                    ddlsebibasis.Value = "Not Applicable";
                    ddlsebibasis.ClientEnabled = false;
                }

                // Unlike the other rules here, the demat lookup takes the row whose DateTo is
                // null, the open one, rather than the row covering the from date. A past demat
                // rule that has an end date is therefore never picked on this path.
                string[,] DematCharges = oDBEngine.GetFieldValue("Config_DematCharges", "DematCharges_ApplicableFor", "DematCharges_DateTo is NULL and DematCharges_CompanyID='" + LastCompany + "' and DematCharges_ExchangeSegmentID='" + ExchSegment + "' and ltrim(rtrim(DematCharges_ChargeGroupID))='" + schemename[0, 1] + "'", 1);
                // Only this first comparison trims the returned text. The "All", "Selected" and
                // "None" tests below compare it untrimmed.
                if (DematCharges[0, 0].ToString().Trim() == "All But Selected")
                {

                    ddldematbasis.Value = "Exclusive";
                    ddldematbasis.ClientEnabled = true;
                }
                else if (DematCharges[0, 0] == "All")
                {
                    ddldematbasis.Value = "Exclusive";
                    ddldematbasis.ClientEnabled = false;
                }
                else if (DematCharges[0, 0] == "Selected")
                {

                    ddldematbasis.Value = "Inclusive";
                    ddldematbasis.ClientEnabled = true;
                }
                else if (DematCharges[0, 0] == "None")
                {
                    ddldematbasis.Value = "Inclusive";
                    ddldematbasis.ClientEnabled = false;
                }
                else
                {

                    ddldematbasis.Value = "Not Applicable";
                    ddldematbasis.ClientEnabled = false;
                }

                // Stamp duty rule at the from date, mapped to Exclusive, Inclusive or Not
                // Applicable in the same way.
                string[,] StampDuty = oDBEngine.GetFieldValue("Config_StampDuty", "StampDuty_ApplicableFor", "StampDuty_DateFrom<='" + BrokerageDate[0, 0] + "' and isnull(StampDuty_DateTo,'" + BrokerageDate[0, 0] + "')>='" + BrokerageDate[0, 0] + "' and StampDuty_CompanyID='" + LastCompany + "' and StampDuty_ExchangeSegmentID='" + ExchSegment + "' and ltrim(rtrim(StampDuty_ChargeGroupID))='" + schemename[0, 1] + "'", 1);
                if (StampDuty[0, 0] == "All But Selected")
                {
                    ddlstampbasis.Value = "Exclusive";
                    ddlstampbasis.ClientEnabled = true;
                }
                else if (StampDuty[0, 0] == "All")
                {
                    ddlstampbasis.Value = "Exclusive";
                    ddlstampbasis.ClientEnabled = false;

                }
                else if (StampDuty[0, 0] == "Selected")
                {
                    ddlstampbasis.Value = "Inclusive";
                    ddlstampbasis.ClientEnabled = true;
                }
                else if (StampDuty[0, 0] == "None")
                {
                    ddlstampbasis.Value = "Inclusive";
                    ddlstampbasis.ClientEnabled = false;
                }
                else
                {
                    ddlstampbasis.Value = "Not Applicable";
                    ddlstampbasis.ClientEnabled = false;
                }
                // STT rule at the from date. It is read for every segment, although the insert
                // below sends it only for segment names without COMM or CDX.
                string[,] STT = oDBEngine.GetFieldValue("Config_STTRates", "STTRates_ApplicableFor ", "STTRates_DateFrom<='" + BrokerageDate[0, 0] + "' and isnull(STTRates_DateTo,'" + BrokerageDate[0, 0] + "')>='" + BrokerageDate[0, 0] + "' and STTRates_CompanyID='" + LastCompany + "' and STTRates_ExchangeSegmentID='" + ExchSegment + "' and ltrim(rtrim(STTRates_ChargeGroupID))='" + schemename[0, 1] + "'", 1);
                if (STT[0, 0] == "All But Selected")
                {
                    ddlsttbasis.Value = "Exclusive";
                    ddlsttbasis.ClientEnabled = true;
                }
                else if (STT[0, 0] == "All")
                {
                    ddlsttbasis.Value = "Exclusive";
                    ddlsttbasis.ClientEnabled = false;
                }
                else if (STT[0, 0] == "Selected")
                {
                    ddlsttbasis.Value = "Inclusive";
                    ddlsttbasis.ClientEnabled = true;
                }
                else if (STT[0, 0] == "None")
                {
                    ddlsttbasis.Value = "Inclusive";
                    ddlsttbasis.ClientEnabled = false;
                }
                else
                {
                    ddlsttbasis.Value = "Not Applicable";
                    ddlsttbasis.ClientEnabled = false;
                }
                // Ctt rule at the from date. It is read for every segment, although only COMM and
                // CDX names send it in the insert below.
                string[,] Ctt = oDBEngine.GetFieldValue("config_cttrates", "cttrates_applicablefor ", "cttrates_DateFrom<='" + BrokerageDate[0, 0] + "' and isnull(cttrates_DateTo,'" + BrokerageDate[0, 0] + "')>='" + BrokerageDate[0, 0] + "' and cttrates_CompanyID='" + LastCompany + "' and cttrates_ExchangeSegmentID='" + ExchSegment + "' and ltrim(rtrim(cttrates_ChargeGroupID))='" + schemename[0, 1] + "'", 1);
                if (Ctt[0, 0] == "All But Selected")
                {
                    ddlCttbasis.Value = "Exclusive";
                    ddlCttbasis.ClientEnabled = true;
                }
                else if (Ctt[0, 0] == "All")
                {
                    ddlCttbasis.Value = "Exclusive";
                    ddlCttbasis.ClientEnabled = false;
                }
                else if (Ctt[0, 0] == "Selected")
                {
                    ddlCttbasis.Value = "Inclusive";
                    ddlCttbasis.ClientEnabled = true;
                }
                else if (Ctt[0, 0] == "None")
                {
                    ddlCttbasis.Value = "Inclusive";
                    ddlCttbasis.ClientEnabled = false;
                }
                else
                {
                    ddlCttbasis.Value = "Not Applicable";
                    ddlCttbasis.ClientEnabled = false;
                }
                // The RMS table names its columns RMSFee_SegmentID and RMSFee_ChargeGroup, not the
                // ExchangeSegmentID and ChargeGroupID names used by the other rate tables.
                string[,] Rms = oDBEngine.GetFieldValue("Config_RMSFee", "RMSFee_applicablefor ", "RMSFee_DateFrom<='" + BrokerageDate[0, 0] + "' and isnull(RMSFee_DateTo,'" + BrokerageDate[0, 0] + "')>='" + BrokerageDate[0, 0] + "' and RMSFee_CompanyID='" + LastCompany + "' and RMSFee_SegmentID='" + ExchSegment + "' and ltrim(rtrim(RMSFee_ChargeGroup))='" + schemename[0, 1] + "'", 1);
                if (Rms[0, 0] == "All But Selected")
                {
                    ddlrmsbasic.Value = "Exclusive";
                    ddlrmsbasic.ClientEnabled = true;
                }
                else if (Rms[0, 0] == "All")
                {
                    ddlrmsbasic.Value = "Exclusive";
                    ddlrmsbasic.ClientEnabled = false;
                }
                else if (Rms[0, 0] == "Selected")
                {
                    ddlrmsbasic.Value = "Inclusive";
                    ddlrmsbasic.ClientEnabled = true;
                }
                else if (Rms[0, 0] == "None")
                {
                    ddlrmsbasic.Value = "Inclusive";
                    ddlrmsbasic.ClientEnabled = false;
                }
                else
                {
                    ddlrmsbasic.Value = "Not Applicable";
                    ddlrmsbasic.ClientEnabled = false;
                }

                //for Exchange Fee,TradingFee,Clearing Fee,Settlement Fee and Trade Incentive
                ddlExchangeFeebasic.Value = "Exclusive";
                // The five fee bases have no rule table on this path. Whenever a main row exists,
                // each one is set to Exclusive and left editable.
                ddlExchangeFeebasic.ClientEnabled = true;

                ddlTradingFeebasic.Value = "Exclusive";
                ddlTradingFeebasic.ClientEnabled = true;

                ddlClearingFeebasic.Value = "Exclusive";
                ddlClearingFeebasic.ClientEnabled = true;

                ddlSettlementFeebasic.Value = "Exclusive";
                ddlSettlementFeebasic.ClientEnabled = true;

                ddlTradeIncentivebasic.Value = "Exclusive";
                ddlTradeIncentivebasic.ClientEnabled = true;

            
            }



            // Disables the General tab for the new setup before the insert runs.
            TabVisibility("Off");

            // Database time, so create times follow the database clock rather than the web
            // server's clock.
            createdate = oDBEngine.GetDate().ToString();
            // Kept in the session so that later requests can read the time used for this insert.
            Session["cdate"] = createdate;

            // Same connection-string key that DBEngine falls back to when it is given an empty
            // string.
            string connectionString = ConfigurationSettings.AppSettings["DBConnectionDefault"];
            // This connection is disposed of in the finally block below, whether the insert
            // succeeds or throws.
            SqlConnection myConnection = new SqlConnection(connectionString);

            try
            {
                // For a stored procedure, SqlClient passes parameters by name, so the order of the
                // adds below does not matter to the procedure.
                SqlCommand myCommand = new SqlCommand("BrokerageChargeInsert_dgcx", myConnection);
                myCommand.CommandType = CommandType.StoredProcedure;
                // The key cut from the id, sent as text.
                myCommand.Parameters.AddWithValue("@ChargeSetup_MainID", k1);
                // A selected item sends its Value. With no selection, the text set above becomes a
                // code: "Exclusive" is 2, "Inclusive" is 1, and anything else, "Not Applicable"
                // included, is 3. A null Value makes the ToString call throw.
                if (ddlsevicetaxbasis.SelectedItem != null)
                {
                    myCommand.Parameters.AddWithValue("@ChargeSetup_ServTaxBasis", ddlsevicetaxbasis.Value);

                }
                else
                {
                    if ((ddlsevicetaxbasis.Value).ToString().Trim() == "Exclusive")
                    {
                        myCommand.Parameters.AddWithValue("@ChargeSetup_ServTaxBasis", 2);
                    }
                    else if ((ddlsevicetaxbasis.Value).ToString().Trim() == "Inclusive")
                    {
                        myCommand.Parameters.AddWithValue("@ChargeSetup_ServTaxBasis", 1);
                    }
                    else
                    {
                        myCommand.Parameters.AddWithValue("@ChargeSetup_ServTaxBasis", 3);
                 }


                }
                // Stamp duty basis, with the same selection rule and the same 2, 1 and 3 codes as
                // service tax.
                if (ddlstampbasis.SelectedItem != null)
                {
                    myCommand.Parameters.AddWithValue("@ChargeSetup_StampDutyBasis", ddlstampbasis.Value);

                }
                else
                {
                    if ((ddlstampbasis.Value).ToString().Trim() == "Exclusive")
                    {
                        myCommand.Parameters.AddWithValue("@ChargeSetup_StampDutyBasis", 2);
                    }
                    else if ((ddlstampbasis.Value).ToString().Trim() == "Inclusive")
                    {
                        myCommand.Parameters.AddWithValue("@ChargeSetup_StampDutyBasis", 1);
                    }
                    else
                    {
                        myCommand.Parameters.AddWithValue("@ChargeSetup_StampDutyBasis", 3);
                    }

                    
                }
                // SebiFee basis, with the same selection rule and codes.
                if (ddlsebibasis.SelectedItem != null)
                {
                    myCommand.Parameters.AddWithValue("@ChargeSetup_SEBIFeeBasis", ddlsebibasis.Value);

                }
                else
                {

                    if ((ddlsebibasis.Value).ToString().Trim() == "Exclusive")
                    {
                        myCommand.Parameters.AddWithValue("@ChargeSetup_SEBIFeeBasis", 2);
                    }
                    else if ((ddlsebibasis.Value).ToString().Trim() == "Inclusive")
                    {
                        myCommand.Parameters.AddWithValue("@ChargeSetup_SEBIFeeBasis", 1);
                    }
                    else
                    {
                        myCommand.Parameters.AddWithValue("@ChargeSetup_SEBIFeeBasis", 3);
                    }

                   
                }
                // Demat basis, with the same selection rule and codes.
                if (ddldematbasis.SelectedItem != null)
                {
                    myCommand.Parameters.AddWithValue("@ChargeSetup_DematChargeBasis", ddldematbasis.Value);

                }
                else
                {
                    if ((ddldematbasis.Value).ToString().Trim() == "Exclusive")
                    {
                        myCommand.Parameters.AddWithValue("@ChargeSetup_DematChargeBasis", 2);
                    }
                    else if ((ddldematbasis.Value).ToString().Trim() == "Inclusive")
                    {
                        myCommand.Parameters.AddWithValue("@ChargeSetup_DematChargeBasis", 1);
                    }
                    else
                    {
                        myCommand.Parameters.AddWithValue("@ChargeSetup_DematChargeBasis", 3);
                    }

                   
                }
                // Value was set above to the default display text, so this branch is taken and
                // sends the trimmed default code from schemename, not the editor's text.
                if (ddlservicetaxscheme.Value != null)
                {
                    myCommand.Parameters.AddWithValue("@ChargeSetup_ServTaxGroup", schemename[0, 1]);

                }
                else
                {
                    myCommand.Parameters.AddWithValue("@ChargeSetup_ServTaxGroup", " ");


                }
                // Stamp duty group: the default code again, for the same reason.
                if (ddlstampscheme.Value != null)
                {
                    myCommand.Parameters.AddWithValue("@ChargeSetup_StampDutyGroup", schemename[0, 1]);

                }
                else
                {
                    myCommand.Parameters.AddWithValue("@ChargeSetup_StampDutyGroup", " ");


                }
                // Demat group: the default code.
                if (ddldematscheme.Value != null)
                {
                    myCommand.Parameters.AddWithValue("@ChargeSetup_DematChargeGroup", schemename[0, 1]);

                }
                else
                {
                    myCommand.Parameters.AddWithValue("@ChargeSetup_DematChargeGroup", " ");

                }
                // SebiFee group: the default code.
                if (ddlsebischeme.Value != null)
                {
                    myCommand.Parameters.AddWithValue("@ChargeSetup_SEBIFeeGroup", schemename[0, 1]);

                }
                else
                {
                    myCommand.Parameters.AddWithValue("@ChargeSetup_SEBIFeeGroup", " ");
                }
                // createuser was set by Page_Load just before it called ShowForm.
                myCommand.Parameters.AddWithValue("@ChargeSetup_CreateUser", createuser);
                // The same text that was stored in Session["cdate"] above.
                myCommand.Parameters.AddWithValue("@ChargeSetup_CreateDateTime", createdate);


                // On this path the fee groups are sent for every segment. Only the fee bases below
                // depend on the segment ID list.
                if (ddlTradeIncentiveScheme.Value != null)
                {
                    myCommand.Parameters.AddWithValue("@ChargeSetup_TradeIncentiveGroup", schemename[0, 1]);
                }
                else
                {
                    myCommand.Parameters.AddWithValue("@ChargeSetup_TradeIncentiveGroup", " ");
                }


                if (ddlExchangeFeeScheme.Value != null)
                {
                    myCommand.Parameters.AddWithValue("@ChargeSetup_ExchangeFeeGroup", schemename[0, 1]);
                }
                else
                {
                    myCommand.Parameters.AddWithValue("@ChargeSetup_ExchangeFeeGroup", " ");
                }


                if (ddlTradingFeeScheme.Value != null)
                {
                    myCommand.Parameters.AddWithValue("@ChargeSetup_TradingFeeGroup", schemename[0, 1]);
                }
                else
                {
                    myCommand.Parameters.AddWithValue("@ChargeSetup_TradingFeeGroup", " ");
                }


                if (ddlClearingFeeScheme.Value != null)
                {
                    myCommand.Parameters.AddWithValue("@ChargeSetup_ClearingFeeGroup", schemename[0, 1]);
                }
                else
                {
                    myCommand.Parameters.AddWithValue("@ChargeSetup_ClearingFeeGroup", " ");
                }


                if (ddlSettlementFeeScheme.Value != null)
                {
                    myCommand.Parameters.AddWithValue("@ChargeSetup_SettlementFeeGroup", schemename[0, 1]);
                }
                else
                {
                    myCommand.Parameters.AddWithValue("@ChargeSetup_SettlementFeeGroup", " ");
                }
               
                // Case-sensitive substring tests on the segment text. "MCX-COMM" and "NSE-CDX"
                // both take the Ctt branch, and a name with neither text takes the STT branch.
                if (Segment.Contains("COMM") || Segment.Contains("CDX"))
                {
                    if (ddlCttbasis.SelectedItem != null)
                    {
                        myCommand.Parameters.AddWithValue("@ChargeSetup_CttBasis", ddlCttbasis.Value);

                    }
                    else
                    {
                        if ((ddlCttbasis.Value).ToString().Trim() == "Exclusive")
                        {
                            myCommand.Parameters.AddWithValue("@ChargeSetup_CttBasis", 2);
                        }
                        else if ((ddlCttbasis.Value).ToString().Trim() == "Inclusive")
                        {
                            myCommand.Parameters.AddWithValue("@ChargeSetup_CttBasis", 1);
                        }
                        else
                        {
                            myCommand.Parameters.AddWithValue("@ChargeSetup_CttBasis", 3);
                        }

                       
                    }
                    if (ddlCttScheme.Value != null)
                    {
                        myCommand.Parameters.AddWithValue("@ChargeSetup_CttSchemeGroup", schemename[0, 1]);

                    }
                    else
                    {
                        myCommand.Parameters.AddWithValue("@ChargeSetup_CttSchemeGroup", " ");


                    }
                    // For Ctt segments, the STT group is a single space and the STT basis an empty
                    // string.
                    myCommand.Parameters.AddWithValue("@ChargeSetup_STTGroup", " ");
                    myCommand.Parameters.AddWithValue("@ChargeSetup_STTBasis", "");

                }
                else
                {
                    // STT path, for segment names containing neither COMM nor CDX, with the same
                    // 2, 1 and 3 codes as the other bases.
                    if (ddlsttbasis.SelectedItem != null)
                    {
                        myCommand.Parameters.AddWithValue("@ChargeSetup_STTBasis", ddlsttbasis.Value);

                    }
                    else
                    {
                        if ((ddlsttbasis.Value).ToString().Trim() == "Exclusive")
                        {
                            myCommand.Parameters.AddWithValue("@ChargeSetup_STTBasis", 2);
                        }
                        else if ((ddlsttbasis.Value).ToString().Trim() == "Inclusive")
                        {
                            myCommand.Parameters.AddWithValue("@ChargeSetup_STTBasis", 1);
                        }
                        else
                        {
                            myCommand.Parameters.AddWithValue("@ChargeSetup_STTBasis", 3);
                        }

                       

                    }
                    if (ddlsttscheme.Value != null)
                    {
                        myCommand.Parameters.AddWithValue("@ChargeSetup_STTGroup", schemename[0, 1]);

                    }
                    else
                    {
                        myCommand.Parameters.AddWithValue("@ChargeSetup_STTGroup", " ");

                    }
                    // For STT segments, the Ctt basis is an empty string and the Ctt group a
                    // single space.
                    myCommand.Parameters.AddWithValue("@ChargeSetup_CttBasis","");
                    myCommand.Parameters.AddWithValue("@ChargeSetup_CttSchemeGroup", " ");
                }
                
                // RMS is read only for names containing "COMM". CDX names send a null basis and a
                // single-space group.
                if (Segment.Contains("COMM"))
                {
                    if (ddlrmsbasic.SelectedItem != null)
                    {
                        myCommand.Parameters.AddWithValue("@ChargeSetup_RMSBasis", ddlrmsbasic.Value);

                    }
                    else
                    {
                        // SqlInt16.Null sends a typed SQL null rather than a value.
                        myCommand.Parameters.AddWithValue("@ChargeSetup_RMSBasis", System.Data.SqlTypes.SqlInt16.Null);

                    }
                    if (ddlrmsScheme.SelectedItem != null)
                    {
                        // Only the RMS group is taken from SelectedItem.Value. The other groups on
                        // this path send the default code.
                        myCommand.Parameters.AddWithValue("@ChargeSetup_RMSGroup", ddlrmsScheme.SelectedItem.Value);

                    }
                    else
                    {
                        myCommand.Parameters.AddWithValue("@ChargeSetup_RMSGroup", " ");

                    }

                }
                else
                {
                    myCommand.Parameters.AddWithValue("@ChargeSetup_RMSBasis", System.Data.SqlTypes.SqlInt16.Null);
                    myCommand.Parameters.AddWithValue("@ChargeSetup_RMSGroup"," ");

                }

                // Each comparison parses Session["userlastsegment"] again, so a non-numeric value
                // throws a FormatException at the first one. This list includes 52 and 54, as do
                // the four lists that follow in this method.
                if ((Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 15) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 30) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 33) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 34) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 35) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 38) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 39) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 40) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 42) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 43) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 44) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 45) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 46) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 47) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 48) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 49) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 50) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 51) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 52) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 53) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 54) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 55) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 56) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 57) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 58) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 59) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 60) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 61) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 62) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 65) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 66) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 67) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 68) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 69))  //This array contains the Segment Ids in dgcx.
                {
                 

                    // For a listed segment, a selected item's Value is sent; otherwise the basis
                    // is null.
                    if (ddlExchangeFeebasic.SelectedItem != null)
                        {
                            myCommand.Parameters.AddWithValue("@ChargeSetup_ExchangeFeeBasis", ddlExchangeFeebasic.Value);

                        }
                        else
                        {
                            myCommand.Parameters.AddWithValue("@ChargeSetup_ExchangeFeeBasis", System.Data.SqlTypes.SqlInt16.Null);

                        }


                }
                else
                {
                    // Segments outside the list send a null exchange fee basis.
                    myCommand.Parameters.AddWithValue("@ChargeSetup_ExchangeFeeBasis", System.Data.SqlTypes.SqlInt16.Null);
                }


                // The same ID list, here for the trading fee basis.
                if ((Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 15) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 30) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 33) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 34) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 35) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 38) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 39) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 40) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 42) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 43) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 44) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 45) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 46) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 47) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 48) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 49) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 50) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 51) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 52) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 53) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 54) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 55) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 56) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 57) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 58) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 59) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 60) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 61) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 62) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 65) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 66) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 67) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 68) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 69))  //This array contains the Segment Ids in dgcx.
                {


                    if (ddlTradingFeebasic.SelectedItem != null)
                        {
                            myCommand.Parameters.AddWithValue("@ChargeSetup_TradingFeeBasis", ddlTradingFeebasic.Value);

                        }
                        else
                        {
                            myCommand.Parameters.AddWithValue("@ChargeSetup_TradingFeeBasis", System.Data.SqlTypes.SqlInt16.Null);

                        }

                

                }
                else
                {
                    myCommand.Parameters.AddWithValue("@ChargeSetup_TradingFeeBasis", System.Data.SqlTypes.SqlInt16.Null);
                }

                // The same list again, for the clearing fee basis.
                if ((Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 15) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 30) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 33) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 34) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 35) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 38) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 39) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 40) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 42) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 43) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 44) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 45) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 46) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 47) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 48) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 49) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 50) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 51) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 52) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 53) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 54) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 55) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 56) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 57) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 58) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 59) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 60) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 61) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 62) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 65) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 66) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 67) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 68) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 69))  //This array contains the Segment Ids in dgcx.
                {





                
                        if (ddlClearingFeebasic.SelectedItem != null)
                        {
                            myCommand.Parameters.AddWithValue("@ChargeSetup_ClearingFeeBasis", ddlClearingFeebasic.Value);

                        }
                        else
                        {
                            myCommand.Parameters.AddWithValue("@ChargeSetup_ClearingFeeBasis", System.Data.SqlTypes.SqlInt16.Null);

                        }

                    

                    }
                else
                {
                    myCommand.Parameters.AddWithValue("@ChargeSetup_ClearingFeeBasis", System.Data.SqlTypes.SqlInt16.Null);
                }

                // The same list again, for the settlement fee basis.
                if ((Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 15) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 30) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 33) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 34) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 35) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 38) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 39) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 40) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 42) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 43) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 44) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 45) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 46) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 47) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 48) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 49) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 50) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 51) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 52) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 53) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 54) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 55) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 56) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 57) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 58) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 59) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 60) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 61) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 62) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 65) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 66) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 67) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 68) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 69))  //This array contains the Segment Ids in dgcx.
                {




                    
                        if (ddlSettlementFeebasic.SelectedItem != null)
                        {
                            myCommand.Parameters.AddWithValue("@ChargeSetup_SettlementFeeBasis", ddlSettlementFeebasic.Value);

                        }
                        else
                        {
                            myCommand.Parameters.AddWithValue("@ChargeSetup_SettlementFeeBasis", System.Data.SqlTypes.SqlInt16.Null);

                        }



                    }
                else
                {
                    myCommand.Parameters.AddWithValue("@ChargeSetup_SettlementFeeBasis", System.Data.SqlTypes.SqlInt16.Null);
                }

                // The same list again, for the trade incentive basis.
                if ((Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 15) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 30) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 33) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 34) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 35) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 38) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 39) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 40) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 42) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 43) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 44) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 45) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 46) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 47) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 48) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 49) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 50) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 51) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 52) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 53) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 54) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 55) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 56) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 57) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 58) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 59) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 60) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 61) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 62) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 65) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 66) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 67) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 68) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 69))  //This array contains the Segment Ids in dgcx.
                {


                   
                        if (ddlTradeIncentivebasic.SelectedItem != null)
                        {
                            myCommand.Parameters.AddWithValue("@ChargeSetup_TradeIncentiveBasis", ddlTradeIncentivebasic.Value);

                        }
                        else
                        {
                            myCommand.Parameters.AddWithValue("@ChargeSetup_TradeIncentiveBasis", System.Data.SqlTypes.SqlInt16.Null);

                        }

                        }
                else
                {
                    myCommand.Parameters.AddWithValue("@ChargeSetup_TradeIncentiveBasis", System.Data.SqlTypes.SqlInt16.Null);
                }

               
                // The page segment is parsed from the session once more and sent as an int.
                myCommand.Parameters.AddWithValue("@ChargeSetup_PageSegment", Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()));
                // The segment text is sent alongside the number.
                myCommand.Parameters.AddWithValue("@ChargeSetup_segment", Segment);
                // Opened only after every parameter is in place, so a parse failure above never
                // opens the connection.
                myConnection.Open();
                // The returned row count is not read. The redirect depends only on the absence of
                // an exception.
                myCommand.ExecuteNonQuery();
                myConnection.Close();
                // Passing false lets the rest of the page lifecycle run instead of ending the
                // response, and the browser still follows the redirect. A missing
                // Session["KeyVal1"] turns into empty text, giving "BrkMain_dgcx.aspx?id=".
                Response.Redirect("BrkMain_dgcx.aspx?id=" + System.Web.HttpContext.Current.Session["KeyVal1"], false);
            }
            finally
            {
                // Runs after the redirect call as well, because Redirect with false does not throw
                // to end the request.
                myConnection.Dispose();
            }
        }
        else
        {
            // Edit path, for an id that does not contain "ADD".
            if (Request.QueryString["id"] != null)
            {
                // An empty id reuses the key kept in Session["KeyVal"]. That key must exist and
                // hold a whole number, or ToString or int.Parse throws.
                if (Request.QueryString["id"].ToString() == "")
                {
                    ID = int.Parse(Session["KeyVal"].ToString());
                }
                else
                {
                    // A non-numeric id such as "12a" throws a FormatException here, before any
                    // lookup.
                    ID = int.Parse(Request.QueryString["id"].ToString());
                }
                // Stored so that the callbacks and btnSave_Click on later requests work on this
                // same key.
                System.Web.HttpContext.Current.Session["KeyVal"] = ID;
            }

            // Column 0 is the charge type code, column 1 the stored basis and column 2 the group
            // code. ID is an int, so the quoted comparison only ever holds digits.
            DataTable DT = oDBEngine.GetDataTable("Config_ChargeSetup", "ChargeSetup_ChargeType,ChargeSetup_ChargeBasis,ChargeSetup_ChargeGroup", " ChargeSetup_MainID='" + ID + "'");

            // With no rows, control goes to the default branch at the end of the method.
            if (DT.Rows.Count > 0)
            {

                // Each row fills the editor pair for its type code. A second row with the same
                // code overwrites what the first one set.
                for (int k = 0; k < DT.Rows.Count; k++)
                {
                    
                    // ST rows fill the service tax basis and scheme.
                    if (DT.Rows[k][0].ToString() == "ST")
                    {
                        // The stored basis text goes straight into the editor's Value, unchanged.
                        ddlsevicetaxbasis.Value = DT.Rows[k][1].ToString();

                        // Turns the stored group code into the "Name[Code]" text the scheme editor
                        // shows. An unknown code shows "n".
                        string[,] str = oDBEngine.GetFieldValue("Master_ChargeGroup", "(isnull(ChargeGroup_Name,''))+'[' + ChargeGroup_Code+']'as d", "ChargeGroup_Type='2' and ChargeGroup_Code='" + DT.Rows[k][2] + "'", 1);
                        ddlservicetaxscheme.Value = str[0, 0];
                    }
                    // SX rows fill the STT basis and scheme.
                    if (DT.Rows[k][0].ToString() == "SX")
                    {
                        ddlsttbasis.Value = DT.Rows[k][1].ToString();
                        // Same group-code lookup as above. This local only lives inside the SX
                        // block.
                        string[,] schemename = oDBEngine.GetFieldValue("Master_ChargeGroup", "(isnull(ChargeGroup_Name,''))+'[' + ChargeGroup_Code+']'as d", "ChargeGroup_Type='2' and ChargeGroup_Code='" + DT.Rows[k][2] + "'", 1);
                        ddlsttscheme.Value = schemename[0, 0];

                    }

                    // SD rows fill the stamp duty pair.
                    if (DT.Rows[k][0].ToString() == "SD")
                    {
                        ddlstampbasis.Value = DT.Rows[k][1].ToString();

                        string[,] str1 = oDBEngine.GetFieldValue("Master_ChargeGroup", "(isnull(ChargeGroup_Name,''))+'[' + ChargeGroup_Code+']'as d", "ChargeGroup_Type='2' and ChargeGroup_Code='" + DT.Rows[k][2] + "'", 1);
                        ddlstampscheme.Value = str1[0, 0];

                    }
                    // DM rows fill the demat pair.
                    if (DT.Rows[k][0].ToString() == "DM")
                    {
                        ddldematbasis.Value = DT.Rows[k][1].ToString();

                        string[,] str1 = oDBEngine.GetFieldValue("Master_ChargeGroup", "(isnull(ChargeGroup_Name,''))+'[' + ChargeGroup_Code+']'as d", "ChargeGroup_Type='2' and ChargeGroup_Code='" + DT.Rows[k][2] + "'", 1);
                        ddldematscheme.Value = str1[0, 0];

                    }
                    // SF rows fill the SebiFee pair.
                    if (DT.Rows[k][0].ToString() == "SF")
                    {
                        ddlsebibasis.Value = DT.Rows[k][1].ToString();

                        string[,] str1 = oDBEngine.GetFieldValue("Master_ChargeGroup", "(isnull(ChargeGroup_Name,''))+'[' + ChargeGroup_Code+']'as d", "ChargeGroup_Type='2' and ChargeGroup_Code='" + DT.Rows[k][2] + "'", 1);
                        ddlsebischeme.Value = str1[0, 0];

                    }

                    // CT rows fill the Ctt pair.
                    if (DT.Rows[k][0].ToString() == "CT")
                    {
                        ddlCttbasis.Value = DT.Rows[k][1].ToString();

                        string[,] Ctt = oDBEngine.GetFieldValue("Master_ChargeGroup", "(isnull(ChargeGroup_Name,''))+'[' + ChargeGroup_Code+']'as d", "ChargeGroup_Type='2' and ChargeGroup_Code='" + DT.Rows[k][2] + "'", 1);
                        ddlCttScheme.Value = Ctt[0, 0];
                    }
                    // RM rows fill the RMS basis and scheme.
                    if (DT.Rows[k][0].ToString() == "RM")
                    {
                        ddlrmsbasic.Value = DT.Rows[k][1].ToString();

                        string[,] Ctt = oDBEngine.GetFieldValue("Master_ChargeGroup", "(isnull(ChargeGroup_Name,''))+'[' + ChargeGroup_Code+']'as d", "ChargeGroup_Type='2' and ChargeGroup_Code='" + DT.Rows[k][2] + "'", 1);
                        ddlrmsScheme.Value = Ctt[0, 0];
                    }

                     
                    // EF rows fill the exchange fee pair.
                    if (DT.Rows[k][0].ToString() == "EF")
                    {
                        ddlExchangeFeebasic.Value = DT.Rows[k][1].ToString();

                        string[,] ExchangeFee = oDBEngine.GetFieldValue("Master_ChargeGroup", "(isnull(ChargeGroup_Name,''))+'[' + ChargeGroup_Code+']'as d", "ChargeGroup_Type='2' and ChargeGroup_Code='" + DT.Rows[k][2] + "'", 1);
                        ddlExchangeFeeScheme.Value = ExchangeFee[0, 0];
                    }

                    // TF rows fill the trading fee pair.
                    if (DT.Rows[k][0].ToString() == "TF")
                    {
                        ddlTradingFeebasic.Value = DT.Rows[k][1].ToString();

                        string[,] TradingFee = oDBEngine.GetFieldValue("Master_ChargeGroup", "(isnull(ChargeGroup_Name,''))+'[' + ChargeGroup_Code+']'as d", "ChargeGroup_Type='2' and ChargeGroup_Code='" + DT.Rows[k][2] + "'", 1);
                        ddlTradingFeeScheme.Value = TradingFee[0, 0];
                    }

                    // XC rows fill the clearing fee pair.
                    if (DT.Rows[k][0].ToString() == "XC")
                    {
                        ddlClearingFeebasic.Value = DT.Rows[k][1].ToString();

                        string[,] ClearingFee = oDBEngine.GetFieldValue("Master_ChargeGroup", "(isnull(ChargeGroup_Name,''))+'[' + ChargeGroup_Code+']'as d", "ChargeGroup_Type='2' and ChargeGroup_Code='" + DT.Rows[k][2] + "'", 1);
                        ddlClearingFeeScheme.Value = ClearingFee[0, 0];
                    }

                    // XS rows fill the settlement fee pair.
                    if (DT.Rows[k][0].ToString() == "XS")
                    {
                        ddlSettlementFeebasic.Value = DT.Rows[k][1].ToString();

                        string[,] SettlementFee = oDBEngine.GetFieldValue("Master_ChargeGroup", "(isnull(ChargeGroup_Name,''))+'[' + ChargeGroup_Code+']'as d", "ChargeGroup_Type='2' and ChargeGroup_Code='" + DT.Rows[k][2] + "'", 1);
                        ddlSettlementFeeScheme.Value = SettlementFee[0, 0];
                    }

                    // TI rows fill the trade incentive pair.
                    if (DT.Rows[k][0].ToString() == "TI")
                    {
                        ddlTradeIncentivebasic.Value = DT.Rows[k][1].ToString();

                        string[,] TradeIncentive = oDBEngine.GetFieldValue("Master_ChargeGroup", "(isnull(ChargeGroup_Name,''))+'[' + ChargeGroup_Code+']'as d", "ChargeGroup_Type='2' and ChargeGroup_Code='" + DT.Rows[k][2] + "'", 1);
                        ddlTradeIncentiveScheme.Value = TradeIncentive[0, 0];
                    }


                    }
                
                // After the loop, the Ctt basis defaults to "2" when no CT row set it.
                if (ddlCttbasis.Value == null)
                {
                    ddlCttbasis.Value = "2";
                }
                if (ddlCttScheme.Value == null)
                {
                    // The default scheme text is assigned exactly as written, including the spaces
                    // inside the brackets.
                    ddlCttScheme.Value = "Default Rates[DEFAULT   ]";
                }
                 //For Multiple Exchange Charges

                if (ddlExchangeFeebasic.Value == null)
                {
                    // Exchange fee basis defaults to "2" when no EF row was read.
                    ddlExchangeFeebasic.Value = "2";
                }
                if (ddlExchangeFeeScheme.Value == null)
                {
                    ddlExchangeFeeScheme.Value = "Default Rates[DEFAULT   ]";
                }



                // Trading fee basis defaults to "2" when no TF row was read.
                if (ddlTradingFeebasic.Value == null)
                {
                    ddlTradingFeebasic.Value = "2";
                }
                if (ddlTradingFeeScheme.Value == null)
                {
                    ddlTradingFeeScheme.Value = "Default Rates[DEFAULT   ]";
                }



                // Clearing gets only a scheme default, with no basis default. Settlement below is
                // handled the same way.
                if (ddlClearingFeeScheme.Value == null)
                {
                    ddlClearingFeeScheme.Value = "Default Rates[DEFAULT   ]";
                }



                if (ddlSettlementFeeScheme.Value == null)
                {
                    ddlSettlementFeeScheme.Value = "Default Rates[DEFAULT   ]";
                }


                // Trade incentive basis defaults to "2" when no TI row was read.
                if (ddlTradeIncentivebasic.Value == null)
                {
                    ddlTradeIncentivebasic.Value = "2";
                }
                if (ddlTradeIncentiveScheme.Value == null)
                {
                    ddlTradeIncentiveScheme.Value = "Default Rates[DEFAULT   ]";
                }





                // Uses Session["KeyVal"], which holds ID after the step above when an id was
                // given.
                string[,] BrokerageDate = oDBEngine.GetFieldValue("Config_BrokerageMain", "BrokerageMain_FromDate", "BrokerageMain_ID='" + Session["KeyVal"].ToString() + "'", 1);

                // Without a main row, the editors keep whatever enabled state their markup sets.
                if (BrokerageDate[0, 0] != "n")
                {
                    // Second pass over the same rows. Only the enabled state changes here; the
                    // values loaded above stay as they are.
                    for (int kk = 0; kk < DT.Rows.Count; kk++)
                    {
                        if (DT.Rows[kk][0].ToString() == "ST")
                        {
                            // Matches the row's group code untrimmed, unlike the ltrim/rtrim
                            // comparison used for the default code.
                            string[,] ServTax = oDBEngine.GetFieldValue("Config_ServTax", "ServTax_ChargeTo ", "ServTax_DateFrom<='" + BrokerageDate[0, 0] + "' and isnull(ServTax_DateTo,'" + BrokerageDate[0, 0] + "')>='" + BrokerageDate[0, 0] + "' and ServTax_CompanyID='" + LastCompany + "' and ServTax_ExchangeSegmentID='" + ExchSegment + "' and ServTax_ChargeGroupID='" + DT.Rows[kk][2] + "'", 1);
                            // Editable for "All But Selected" and "Selected". Locked for "All",
                            // "None" and anything else, including the "n" of no match.
                            if (ServTax[0, 0] == "All But Selected")
                            {
                                ddlsevicetaxbasis.ClientEnabled = true;
                            }
                            else if (ServTax[0, 0] == "All")
                            {
                                ddlsevicetaxbasis.ClientEnabled = false;
                            }
                            else if (ServTax[0, 0] == "Selected")
                            {
                                ddlsevicetaxbasis.ClientEnabled = true;
                            }
                            else if (ServTax[0, 0] == "None")
                            {
                                ddlsevicetaxbasis.ClientEnabled = false;
                            }
                            else
                            {
                                ddlsevicetaxbasis.ClientEnabled = false;

                            }
                        }

                        // SebiFee rule for the row's group, with the same editable-or-locked
                        // outcome.
                        if (DT.Rows[kk][0].ToString() == "SF")
                        {
                            string[,] SebiFee = oDBEngine.GetFieldValue("Config_SebiFee", "SebiFee_ApplicableFor ", "SebiFee_DateFrom<='" + BrokerageDate[0, 0] + "' and isnull(SebiFee_DateTo,'" + BrokerageDate[0, 0] + "')>='" + BrokerageDate[0, 0] + "' and SebiFee_CompanyID='" + LastCompany + "' and SebiFee_ExchangeSegmentID='" + ExchSegment + "' and SebiFee_ChargeGroupID='" + DT.Rows[kk][2] + "'", 1);
                            if (SebiFee[0, 0] == "All But Selected")
                            {
                                ddlsebibasis.ClientEnabled = true;
                            }
                            else if (SebiFee[0, 0] == "All")
                            {
                                ddlsebibasis.ClientEnabled = false;
                            }
                            else if (SebiFee[0, 0] == "Selected")
                            {
                                ddlsebibasis.ClientEnabled = true;
                            }
                            else if (SebiFee[0, 0] == "None")
                            {
                                ddlsebibasis.ClientEnabled = false;
                            }
                            else
                            {
                                ddlsebibasis.ClientEnabled = false;
                            }
                        }

                        // On this path the demat rule is the one covering the from date, as for
                        // the other charges.
                        if (DT.Rows[kk][0].ToString() == "DM")
                        {
                            string[,] DematCharges = oDBEngine.GetFieldValue("Config_DematCharges", "DematCharges_ApplicableFor", "DematCharges_DateFrom<='" + BrokerageDate[0, 0] + "' and isnull(DematCharges_DateTo,'" + BrokerageDate[0, 0] + "')>='" + BrokerageDate[0, 0] + "' and DematCharges_CompanyID='" + LastCompany + "' and DematCharges_ExchangeSegmentID='" + ExchSegment + "' and DematCharges_ChargeGroupID='" + DT.Rows[kk][2] + "'", 1);
                            if (DematCharges[0, 0] == "All But Selected")
                            {
                                ddldematbasis.ClientEnabled = true;
                            }
                            else if (DematCharges[0, 0] == "All")
                            {
                                ddldematbasis.ClientEnabled = false;
                            }
                            else if (DematCharges[0, 0] == "Selected")
                            {
                                ddldematbasis.ClientEnabled = true;
                            }
                            else if (DematCharges[0, 0] == "None")
                            {
                                ddldematbasis.ClientEnabled = false;
                            }
                            else
                            {
                                ddldematbasis.ClientEnabled = false;
                            }

                        }
                        // Stamp duty rule for the row's group.
                        if (DT.Rows[kk][0].ToString() == "SD")
                        {

                            string[,] StampDuty = oDBEngine.GetFieldValue("Config_StampDuty", "StampDuty_ApplicableFor", "StampDuty_DateFrom<='" + BrokerageDate[0, 0] + "' and isnull(StampDuty_DateTo,'" + BrokerageDate[0, 0] + "')>='" + BrokerageDate[0, 0] + "' and StampDuty_CompanyID='" + LastCompany + "' and StampDuty_ExchangeSegmentID='" + ExchSegment + "' and StampDuty_ChargeGroupID='" + DT.Rows[kk][2] + "'", 1);
                            if (StampDuty[0, 0] == "All But Selected")
                            {
                                ddlstampbasis.ClientEnabled = true;
                            }
                            else if (StampDuty[0, 0] == "All")
                            {
                                ddlstampbasis.ClientEnabled = false;

                            }
                            else if (StampDuty[0, 0] == "Selected")
                            {
                                ddlstampbasis.ClientEnabled = true;
                            }
                            else if (StampDuty[0, 0] == "None")
                            {
                                ddlstampbasis.ClientEnabled = false;
                            }
                            else
                            {
                                ddlstampbasis.ClientEnabled = false;
                            }

                        }
                        // STT rule for the row's group.
                        if (DT.Rows[kk][0].ToString() == "SX")
                        {
                            string[,] STT = oDBEngine.GetFieldValue("Config_STTRates", "STTRates_ApplicableFor ", "STTRates_DateFrom<='" + BrokerageDate[0, 0] + "' and isnull(STTRates_DateTo,'" + BrokerageDate[0, 0] + "')>='" + BrokerageDate[0, 0] + "' and STTRates_CompanyID='" + LastCompany + "' and STTRates_ExchangeSegmentID='" + ExchSegment + "' and STTRates_ChargeGroupID='" + DT.Rows[kk][2] + "'", 1);
                            if (STT[0, 0] == "All But Selected")
                            {
                                ddlsttbasis.ClientEnabled = true;
                            }
                            else if (STT[0, 0] == "All")
                            {
                                ddlsttbasis.ClientEnabled = false;
                            }
                            else if (STT[0, 0] == "Selected")
                            {
                                ddlsttbasis.ClientEnabled = true;
                            }
                            else if (STT[0, 0] == "None")
                            {
                                ddlsttbasis.ClientEnabled = false;
                            }
                            else
                            {
                                ddlsttbasis.ClientEnabled = false;
                            }

                        }
                        // Ctt rule, read from Config_CTTRates.
                        if (DT.Rows[kk][0].ToString() == "CT")
                        {
                            string[,] Ctt = oDBEngine.GetFieldValue("Config_CTTRates", "CTTRates_ApplicableFor ", "CTTRates_DateFrom<='" + BrokerageDate[0, 0] + "' and isnull(CTTRates_DateTo,'" + BrokerageDate[0, 0] + "')>='" + BrokerageDate[0, 0] + "' and CTTRates_CompanyID='" + LastCompany + "' and CTTRates_ExchangeSegmentID='" + ExchSegment + "' and CTTRates_ChargeGroupID='" + DT.Rows[kk][2] + "'", 1);
                            if (Ctt[0, 0] == "All But Selected")
                            {
                                ddlCttbasis.ClientEnabled = true;
                            }
                            else if (Ctt[0, 0] == "All")
                            {
                                ddlCttbasis.ClientEnabled = false;
                            }
                            else if (Ctt[0, 0] == "Selected")
                            {
                                ddlCttbasis.ClientEnabled = true;
                            }
                            else if (Ctt[0, 0] == "None")
                            {
                                ddlCttbasis.ClientEnabled = false;
                            }
                            else
                            {
                                ddlCttbasis.ClientEnabled = false;
                            }
                        }

                        // RMS rule, using that table's own segment and group column names.
                        if (DT.Rows[kk][0].ToString() == "RM")
                        {
                            string[,] Rms = oDBEngine.GetFieldValue("Config_RMSFee", "RMSFee_ApplicableFor ", "RMSFee_DateFrom<='" + BrokerageDate[0, 0] + "' and isnull(RMSFee_DateTo,'" + BrokerageDate[0, 0] + "')>='" + BrokerageDate[0, 0] + "' and RMSFee_CompanyID='" + LastCompany + "' and RMSFee_SegmentID='" + ExchSegment + "' and RMSFee_ChargeGroup='" + DT.Rows[kk][2] + "'", 1);
                            if (Rms[0, 0] == "All But Selected")
                            {
                                ddlrmsbasic.ClientEnabled = true;
                            }
                            else if (Rms[0, 0] == "All")
                            {
                                ddlrmsbasic.ClientEnabled = false;
                            }
                            else if (Rms[0, 0] == "Selected")
                            {
                                ddlrmsbasic.ClientEnabled = true;
                            }
                            else if (Rms[0, 0] == "None")
                            {
                                ddlrmsbasic.ClientEnabled = false;
                            }
                            else
                            {
                                ddlrmsbasic.ClientEnabled = false;
                            }
                        }

                        // Fee rows have no rule table. A row's presence alone makes its basis
                        // editable.
                        if (DT.Rows[kk][0].ToString() == "EF")
                        {
                            ddlExchangeFeebasic.ClientEnabled = true;
                        }

                        if (DT.Rows[kk][0].ToString() == "TF")
                        {
                            ddlTradingFeebasic.ClientEnabled = true;
                        }

                        if (DT.Rows[kk][0].ToString() == "XC")
                        {
                            ddlClearingFeebasic.ClientEnabled = true;
                        }

                        if (DT.Rows[kk][0].ToString() == "XS")
                        {
                            ddlSettlementFeebasic.ClientEnabled = true;
                        }

                        if (DT.Rows[kk][0].ToString() == "TI")
                        {
                            ddlTradeIncentivebasic.ClientEnabled = true;
                        }
                        

                    }
                    return;
                }

            }
            else
            {

                // No setup rows: only the seven non-fee scheme editors get the default group. The
                // five fee schemes keep their markup values.
                string[,] schemename = oDBEngine.GetFieldValue("Master_ChargeGroup", "(isnull(ChargeGroup_Name,''))+'[' + ChargeGroup_Code+']'as d,ltrim(rtrim(ChargeGroup_Code))", "ChargeGroup_Type='2' and ChargeGroup_IsDefault='yes'", 2);

                ddlsebischeme.Value = schemename[0, 0];
                ddldematscheme.Value = schemename[0, 0];
                ddlservicetaxscheme.Value = schemename[0, 0];
                ddlstampscheme.Value = schemename[0, 0];
                ddlsttscheme.Value = schemename[0, 0];
                ddlCttScheme.Value = schemename[0, 0];
                ddlrmsScheme.Value = schemename[0, 0];

                // Resets the key to 0 even though ID was stored just before. A save from this
                // state therefore takes btnSave_Click's insert branch, and the callbacks look up
                // main row 0.
                System.Web.HttpContext.Current.Session["KeyVal"] = 0;
                // Looks up the main row by ID directly, not by the session key that was just
                // reset.
                string[,] BrokerageDate = oDBEngine.GetFieldValue("Config_BrokerageMain", "BrokerageMain_FromDate", "BrokerageMain_ID='" + ID + "'", 1);
                if (BrokerageDate[0, 0] != "n")
                {

                    // From here, the same rule lookups and mappings as in the ADD path run against
                    // the default group code.
                    string[,] ServTax = oDBEngine.GetFieldValue("Config_ServTax", "ServTax_ChargeTo ", "ServTax_DateFrom<='" + BrokerageDate[0, 0] + "' and isnull(ServTax_DateTo,'" + BrokerageDate[0, 0] + "')>='" + BrokerageDate[0, 0] + "' and ServTax_CompanyID='" + LastCompany + "' and ServTax_ExchangeSegmentID='" + ExchSegment + "' and ltrim(rtrim(ServTax_ChargeGroupID))='" + schemename[0, 1] + "'", 1);
                    if (ServTax[0, 0] == "All But Selected")
                    {
                        ddlsevicetaxbasis.Value = "Exclusive";
                        ddlsevicetaxbasis.ClientEnabled = true;
                    }
                    else if (ServTax[0, 0] == "All")
                    {
                        ddlsevicetaxbasis.Value = "Exclusive";
                        ddlsevicetaxbasis.ClientEnabled = false;
                    }
                    else if (ServTax[0, 0] == "Selected")
                    {
                        ddlsevicetaxbasis.Value = "Inclusive";
                        ddlsevicetaxbasis.ClientEnabled = true;
                    }
                    else if (ServTax[0, 0] == "None")
                    {
                        ddlsevicetaxbasis.Value = "Inclusive";
                        ddlsevicetaxbasis.ClientEnabled = false;
                    }
                    else
                    {
                        ddlsevicetaxbasis.Value = "Not Applicable";
                        ddlsevicetaxbasis.ClientEnabled = false;

                    }


                    string[,] SebiFee = oDBEngine.GetFieldValue("Config_SebiFee", "SebiFee_ApplicableFor ", "SebiFee_DateFrom<='" + BrokerageDate[0, 0] + "' and isnull(SebiFee_DateTo,'" + BrokerageDate[0, 0] + "')>='" + BrokerageDate[0, 0] + "' and SebiFee_CompanyID='" + LastCompany + "' and SebiFee_ExchangeSegmentID='" + ExchSegment + "' and ltrim(rtrim(SebiFee_ChargeGroupID))='" + schemename[0, 1] + "'", 1);
                    if (SebiFee[0, 0] == "All But Selected")
                    {
                        ddlsebibasis.ClientEnabled = true;
                        ddlsebibasis.Value = "Exclusive";

                    }
                    else if (SebiFee[0, 0] == "All")
                    {
                        ddlsebibasis.ClientEnabled = false;
                        ddlsebibasis.Value = "Exclusive";

                    }
                    else if (SebiFee[0, 0] == "Selected")
                    {
                        ddlsebibasis.ClientEnabled = true;
                        ddlsebibasis.Value = "Inclusive";
                    }
                    else if (SebiFee[0, 0] == "None")
                    {
                        ddlsebibasis.Value = "Inclusive";
                        ddlsebibasis.ClientEnabled = false;
                    }
                    else
                    {
                        ddlsebibasis.Value = "Not Applicable";
                        ddlsebibasis.ClientEnabled = false;
                    }

                    // Unlike the ADD path, this demat lookup takes the rule covering the from
                    // date.
                    string[,] DematCharges = oDBEngine.GetFieldValue("Config_DematCharges", "DematCharges_ApplicableFor", "DematCharges_DateFrom<='" + BrokerageDate[0, 0] + "' and isnull(DematCharges_DateTo,'" + BrokerageDate[0, 0] + "')>='" + BrokerageDate[0, 0] + "' and DematCharges_CompanyID='" + LastCompany + "' and DematCharges_ExchangeSegmentID='" + ExchSegment + "' and ltrim(rtrim(DematCharges_ChargeGroupID))='" + schemename[0, 1] + "'", 1);
                    if (DematCharges[0, 0] == "All But Selected")
                    {
                        ddldematbasis.Value = "Exclusive";
                        ddldematbasis.ClientEnabled = true;
                    }
                    else if (DematCharges[0, 0] == "All")
                    {
                        ddldematbasis.Value = "Exclusive";
                        ddldematbasis.ClientEnabled = false;
                    }
                    else if (DematCharges[0, 0] == "Selected")
                    {
                        ddldematbasis.Value = "Inclusive";
                        ddldematbasis.ClientEnabled = true;
                    }
                    else if (DematCharges[0, 0] == "None")
                    {
                        ddldematbasis.Value = "Inclusive";
                        ddldematbasis.ClientEnabled = false;
                    }
                    else
                    {

                        ddldematbasis.Value = "Not Applicable";
                        ddldematbasis.ClientEnabled = false;
                    }

                    string[,] StampDuty = oDBEngine.GetFieldValue("Config_StampDuty", "StampDuty_ApplicableFor", "StampDuty_DateFrom<='" + BrokerageDate[0, 0] + "' and isnull(StampDuty_DateTo,'" + BrokerageDate[0, 0] + "')>='" + BrokerageDate[0, 0] + "' and StampDuty_CompanyID='" + LastCompany + "' and StampDuty_ExchangeSegmentID='" + ExchSegment + "' and ltrim(rtrim(StampDuty_ChargeGroupID))='" + schemename[0, 1] + "'", 1);
                    if (StampDuty[0, 0] == "All But Selected")
                    {
                        ddlstampbasis.Value = "Exclusive";
                        ddlstampbasis.ClientEnabled = true;
                    }
                    else if (StampDuty[0, 0] == "All")
                    {
                        ddlstampbasis.Value = "Exclusive";
                        ddlstampbasis.ClientEnabled = false;

                    }
                    else if (StampDuty[0, 0] == "Selected")
                    {
                        ddlstampbasis.Value = "Inclusive";
                        ddlstampbasis.ClientEnabled = true;
                    }
                    else if (StampDuty[0, 0] == "None")
                    {
                        ddlstampbasis.Value = "Inclusive";
                        ddlstampbasis.ClientEnabled = false;
                    }
                    else
                    {
                        ddlstampbasis.Value = "Not Applicable";
                        ddlstampbasis.ClientEnabled = false;
                    }
                    // STT rule at the from date, mapped the same way.
                    string[,] STT = oDBEngine.GetFieldValue("Config_STTRates", "STTRates_ApplicableFor ", "STTRates_DateFrom<='" + BrokerageDate[0, 0] + "' and isnull(STTRates_DateTo,'" + BrokerageDate[0, 0] + "')>='" + BrokerageDate[0, 0] + "' and STTRates_CompanyID='" + LastCompany + "' and STTRates_ExchangeSegmentID='" + ExchSegment + "' and ltrim(rtrim(STTRates_ChargeGroupID))='" + schemename[0, 1] + "'", 1);
                    if (STT[0, 0] == "All But Selected")
                    {
                        ddlsttbasis.Value = "Exclusive";
                        ddlsttbasis.ClientEnabled = true;
                    }
                    else if (STT[0, 0] == "All")
                    {
                        ddlsttbasis.Value = "Exclusive";
                        ddlsttbasis.ClientEnabled = false;
                    }
                    else if (STT[0, 0] == "Selected")
                    {
                        ddlsttbasis.Value = "Inclusive";
                        ddlsttbasis.ClientEnabled = true;
                    }
                    else if (STT[0, 0] == "None")
                    {
                        ddlsttbasis.Value = "Inclusive";
                        ddlsttbasis.ClientEnabled = false;
                    }
                    else
                    {
                        ddlsttbasis.Value = "Not Applicable";
                        ddlsttbasis.ClientEnabled = false;
                    }
                    // Ctt rule at the from date, from Config_CTTRates.
                    string[,] Ctt = oDBEngine.GetFieldValue("Config_CTTRates", "CTTRates_ApplicableFor ", "CTTRates_DateFrom<='" + BrokerageDate[0, 0] + "' and isnull(CTTRates_DateTo,'" + BrokerageDate[0, 0] + "')>='" + BrokerageDate[0, 0] + "' and CTTRates_CompanyID='" + LastCompany + "' and CTTRates_ExchangeSegmentID='" + ExchSegment + "' and ltrim(rtrim(CTTRates_ChargeGroupID))='" + schemename[0, 1] + "'", 1);
                    if (Ctt[0, 0] == "All But Selected")
                    {
                        ddlCttbasis.Value = "Exclusive";
                        ddlCttbasis.ClientEnabled = true;
                    }
                    else if (Ctt[0, 0] == "All")
                    {
                        ddlCttbasis.Value = "Exclusive";
                        ddlCttbasis.ClientEnabled = false;
                    }
                    else if (Ctt[0, 0] == "Selected")
                    {
                        ddlCttbasis.Value = "Inclusive";
                        ddlCttbasis.ClientEnabled = true;
                    }
                    else if (Ctt[0, 0] == "None")
                    {
                        ddlCttbasis.Value = "Inclusive";
                        ddlCttbasis.ClientEnabled = false;
                    }
                    else
                    {
                        ddlCttbasis.Value = "Not Applicable";
                        ddlCttbasis.ClientEnabled = false;
                    }
                    // RMS rule at the from date, with the RMS table's own column names.
                    string[,] Rms = oDBEngine.GetFieldValue("Config_RMSFee", "RMSFee_ApplicableFor ", "RMSFee_DateFrom<='" + BrokerageDate[0, 0] + "' and isnull(RMSFee_DateTo,'" + BrokerageDate[0, 0] + "')>='" + BrokerageDate[0, 0] + "' and RMSFee_CompanyID='" + LastCompany + "' and RMSFee_SegmentID='" + ExchSegment + "' and ltrim(rtrim(RMSFee_ChargeGroup))='" + schemename[0, 1] + "'", 1);
                    if (Rms[0, 0] == "All But Selected")
                    {
                        ddlrmsbasic.Value = "Exclusive";
                        ddlrmsbasic.ClientEnabled = true;
                    }
                    else if (Rms[0, 0] == "All")
                    {
                        ddlrmsbasic.Value = "Exclusive";
                        ddlrmsbasic.ClientEnabled = false;
                    }
                    else if (Rms[0, 0] == "Selected")
                    {
                        ddlrmsbasic.Value = "Inclusive";
                        ddlrmsbasic.ClientEnabled = true;
                    }
                    else if (Rms[0, 0] == "None")
                    {
                        ddlrmsbasic.Value = "Inclusive";
                        ddlrmsbasic.ClientEnabled = false;
                    }
                    else
                    {
                        ddlrmsbasic.Value = "Not Applicable";
                        ddlrmsbasic.ClientEnabled = false;
                    }


                    //for Exchange Fee,Trading Fee,Clearing Fee,Settlement Fee and Trade Incentive

                    ddlExchangeFeebasic.Value = "Exclusive";
                    // As in the ADD path, each fee basis is Exclusive and editable without a
                    // lookup.
                    ddlExchangeFeebasic.ClientEnabled = true;

                    ddlTradingFeebasic.Value = "Exclusive";
                    ddlTradingFeebasic.ClientEnabled = true;

                    ddlClearingFeebasic.Value = "Exclusive";
                    ddlClearingFeebasic.ClientEnabled = true;

                    ddlSettlementFeebasic.Value = "Exclusive";
                    ddlSettlementFeebasic.ClientEnabled = true;

                    ddlTradeIncentivebasic.Value = "Exclusive";
                    ddlTradeIncentivebasic.ClientEnabled = true;


                }



              
                // Only this no-rows path disables the General tab. An existing setup with rows
                // leaves the tab as it is.
                TabVisibility("Off");
            }
        }
    }

 /// <summary>
 /// Comparison is case-sensitive: only exactly "Off" disables and only exactly "on" enables the
 /// General tab; any other value leaves it unchanged.
 /// </summary>
 private void TabVisibility(string onoff) {
        if (onoff == "Off") {
            // Throws NullReferenceException if no tab is named "General".
            DevExpress.Web.ASPxTabControl.TabPage myTabPage = this.ASPxPageControl1.TabPages.FindByName("General");
            myTabPage.Enabled = false;
        }
        // Lowercase "on" here and capitalized "Off" above, matching what the callers pass.
        if (onoff == "on") {
            DevExpress.Web.ASPxTabControl.TabPage myTabPage = this.ASPxPageControl1.TabPages.FindByName("General");
            myTabPage.Enabled = true;
        }
    }

    /// <summary>
    /// A field initializer, so it exists before Page_Load runs. It uses the DBEngine subclass
    /// outside any namespace, and a missing setting gives null, which that constructor also maps to
    /// DBConnectionDefault.
    /// </summary>
    DBEngine oDBEngine = new DBEngine(System.Configuration.ConfigurationSettings.AppSettings["DBConnectionDefault"]);

    /// <summary>
    /// Callback for the service tax basis. e.Parameter carries the scheme group code picked on the
    /// client. The handler finds the rule for that group at the setup's from date and stores the
    /// result in val and CliEna for ddlsevicetaxbasis_CustomJSProperties. For example, a rule text
    /// of "All" gives "2" and "2", sent as "2~2".
    /// </summary>
    protected void ddlsevicetaxbasis_Callback(object source, DevExpress.Web.ASPxClasses.CallbackEventArgsBase e)
    {
        // e.Parameter must not be null, or ToString throws.
        string grpkey = e.Parameter.ToString();
        // Quotes are doubled here, so a company id that contains ' stays inside its SQL literal.
        string compname = Session["LastCompany"].ToString().Replace("'", "''");
        string ExchSegmentID = null;
        // The same exchange lookup as in ShowForm, built from the escaped session values.
        string[,] ExchangeName = oDBEngine.GetFieldValue("(select A.EXCH_INTERNALID AS SEGMENTID ,isnull((TME.EXH_ShortName + '-' + A.EXCH_SEGMENTID),exch_membershipType) AS EXCHANGENAME from (SELECT TMCE.* FROM TBL_MASTER_COMPANYEXCHANGE AS TMCE WHERE  TMCE.EXCH_COMPID='" + compname + "' ) AS A LEFT OUTER JOIN   TBL_MASTER_EXCHANGE AS TME ON TME.EXH_CNTID=A.EXCH_EXCHID) as D ", "SEGMENTID", " EXCHANGENAME in(select seg_name from tbl_master_segment where seg_id='" + System.Web.HttpContext.Current.Session["userlastsegment"].ToString().Replace("'", "''") + "')", 1);
        if (ExchangeName[0, 0] != "n")
        {
            // The found id is escaped too, before it is pasted into the rule filter.
            ExchSegmentID = ExchangeName[0, 0].ToString().Replace("'", "''");
        }
        // Session["KeyVal"] is 0 after the ADD path or a setup with no rows, so the lookup then
        // asks for main row 0.
        string[,] BrokerageDate = oDBEngine.GetFieldValue("Config_BrokerageMain", "BrokerageMain_FromDate", "BrokerageMain_ID='" + Session["KeyVal"].ToString().Replace("'", "''") + "'", 1);
        // With no main row, val and CliEna stay null and the client property becomes "~".
        if (BrokerageDate[0, 0] != "n")
        {
            // grpkey is trimmed and quote-escaped, and it is compared against the trimmed group
            // column.
            string[,] strData = oDBEngine.GetFieldValue("Config_ServTax", "ServTax_ChargeTo ", "ServTax_DateFrom<='" + BrokerageDate[0, 0] + "' and isnull(ServTax_DateTo,'" + BrokerageDate[0, 0] + "')>='" + BrokerageDate[0, 0] + "' and ltrim(rtrim(ServTax_ChargeGroupID))='" + grpkey.Trim().Replace("'", "''") + "' and ServTax_CompanyID='" + compname + "' and ServTax_ExchangeSegmentID='" + ExchSegmentID + "'", 1);
            // A matching rule maps to a pair of codes; no matching rule gives "0" and "0".
            if (strData[0, 0] != "n")
            {
                if (strData[0, 0] == "All But Selected")
                {
                    // val uses the codes ShowForm sends for a basis with nothing selected: 2 where
                    // its mapping says Exclusive, 1 for Inclusive, 3 otherwise.
                    val = "2";
                    CliEna = "1";
                }
                else if (strData[0, 0] == "All")
                {
                    val = "2";
                    CliEna = "2";
                }
                else if (strData[0, 0] == "Selected")
                {
                    val = "1";
                    CliEna = "1";
                }
                else if (strData[0, 0] == "None")
                {
                    val = "1";
                    CliEna = "2";
                }
                else
                {
                    // Any other rule text gives 3 and locked, matching ShowForm's Not Applicable
                    // case.
                    val = "3";
                    CliEna = "2";
                }
            }
            else
            {
                // Both are "0" when the main row exists but no rule row covers the date for this
                // group.
                val = "0";
                CliEna = "0";
            }
        }
    }

    /// <summary>
    /// Sends the pair as one string in the client property cpSerTax. "2" + '~' + "1" gives "2~1".
    /// When no callback set the fields in this request, both are null and the result is "~".
    /// </summary>
    protected void ddlsevicetaxbasis_CustomJSProperties(object sender, DevExpress.Web.ASPxClasses.CustomJSPropertiesEventArgs e)
    {
        e.Properties["cpSerTax"] = val + '~' + CliEna;
    }

    /// <summary>
    /// STT basis callback: the same steps as for service tax, against Config_STTRates, with the
    /// result sent in cpSTTTax.
    /// </summary>
    protected void ddlsttbasis_Callback(object source, DevExpress.Web.ASPxClasses.CallbackEventArgsBase e)
    {
        string grpkey = e.Parameter.ToString();
        string compname = Session["LastCompany"].ToString().Replace("'", "''");
        string ExchSegmentID = null;
        string[,] ExchangeName = oDBEngine.GetFieldValue("(select A.EXCH_INTERNALID AS SEGMENTID ,isnull((TME.EXH_ShortName + '-' + A.EXCH_SEGMENTID),exch_membershipType) AS EXCHANGENAME from (SELECT TMCE.* FROM TBL_MASTER_COMPANYEXCHANGE AS TMCE WHERE  TMCE.EXCH_COMPID='" + compname + "' ) AS A LEFT OUTER JOIN   TBL_MASTER_EXCHANGE AS TME ON TME.EXH_CNTID=A.EXCH_EXCHID) as D ", "SEGMENTID", " EXCHANGENAME in(select seg_name from tbl_master_segment where seg_id='" + System.Web.HttpContext.Current.Session["userlastsegment"].ToString().Replace("'", "''") + "')", 1);
        if (ExchangeName[0, 0] != "n")
        {
            ExchSegmentID = ExchangeName[0, 0].ToString().Replace("'", "''");
        }
        string[,] BrokerageDate = oDBEngine.GetFieldValue("Config_BrokerageMain", "BrokerageMain_FromDate", "BrokerageMain_ID='" + Session["KeyVal"].ToString().Replace("'", "''") + "'", 1);
        if (BrokerageDate[0, 0] != "n")
        {
            // STT rule for the client's group at the from date.
            string[,] strData = oDBEngine.GetFieldValue("Config_STTRates", "STTRates_ApplicableFor ", "STTRates_DateFrom<='" + BrokerageDate[0, 0] + "' and isnull(STTRates_DateTo,'" + BrokerageDate[0, 0] + "')>='" + BrokerageDate[0, 0] + "' and ltrim(rtrim(STTRates_ChargeGroupID))='" + grpkey.Trim().Replace("'", "''") + "' and STTRates_CompanyID='" + compname + "' and STTRates_ExchangeSegmentID='" + ExchSegmentID + "'", 1);
            if (strData[0, 0] != "n")
            {
                // Same mapping as for service tax: "All But Selected" gives "2" and "1".
                if (strData[0, 0] == "All But Selected")
                {
                    val = "2";
                    CliEna = "1";
                }
                else if (strData[0, 0] == "All")
                {
                    val = "2";
                    CliEna = "2";
                }
                else if (strData[0, 0] == "Selected")
                {
                    val = "1";
                    CliEna = "1";
                }
                else if (strData[0, 0] == "None")
                {
                    val = "1";
                    CliEna = "2";
                }
                else
                {
                    val = "3";
                    CliEna = "2";
                }
            }
            else
            {
                // No STT rule for this group gives "0~0".
                val = "0";
                CliEna = "0";
            }
        }

    }
    /// <summary>
    /// Sends the STT pair as "val~CliEna".
    /// </summary>
    protected void ddlsttbasis_CustomJSProperties(object sender, DevExpress.Web.ASPxClasses.CustomJSPropertiesEventArgs e)
    {
        e.Properties["cpSTTTax"] = val + '~' + CliEna;
    }

    /// <summary>
    /// Stamp duty callback, against Config_StampDuty, with the result sent in cpSDuty.
    /// </summary>
    protected void ddlstampbasis_Callback(object source, DevExpress.Web.ASPxClasses.CallbackEventArgsBase e)
    {
        string grpkey = e.Parameter.ToString();
        string compname = Session["LastCompany"].ToString().Replace("'", "''");
        string ExchSegmentID = null;
        string[,] ExchangeName = oDBEngine.GetFieldValue("(select A.EXCH_INTERNALID AS SEGMENTID ,isnull((TME.EXH_ShortName + '-' + A.EXCH_SEGMENTID),exch_membershipType) AS EXCHANGENAME from (SELECT TMCE.* FROM TBL_MASTER_COMPANYEXCHANGE AS TMCE WHERE  TMCE.EXCH_COMPID='" + compname + "' ) AS A LEFT OUTER JOIN   TBL_MASTER_EXCHANGE AS TME ON TME.EXH_CNTID=A.EXCH_EXCHID) as D ", "SEGMENTID", " EXCHANGENAME in(select seg_name from tbl_master_segment where seg_id='" + System.Web.HttpContext.Current.Session["userlastsegment"].ToString().Replace("'", "''") + "')", 1);
        if (ExchangeName[0, 0] != "n")
        {
            ExchSegmentID = ExchangeName[0, 0].ToString().Replace("'", "''");
        }
        string[,] BrokerageDate = oDBEngine.GetFieldValue("Config_BrokerageMain", "BrokerageMain_FromDate", "BrokerageMain_ID='" + Session["KeyVal"].ToString().Replace("'", "''") + "'", 1);
        if (BrokerageDate[0, 0] != "n")
        {
            // Stamp duty rule for the client's group at the from date.
            string[,] strData = oDBEngine.GetFieldValue("Config_StampDuty", "StampDuty_ApplicableFor", "StampDuty_DateFrom<='" + BrokerageDate[0, 0] + "' and isnull(StampDuty_DateTo,'" + BrokerageDate[0, 0] + "')>='" + BrokerageDate[0, 0] + "' and ltrim(rtrim(StampDuty_ChargeGroupID))='" + grpkey.Trim().Replace("'", "''") + "' and StampDuty_CompanyID='" + compname + "' and StampDuty_ExchangeSegmentID='" + ExchSegmentID + "'", 1);
            if (strData[0, 0] != "n")
            {
                // "Selected", for example, gives "1" and "1", sent as "1~1".
                if (strData[0, 0] == "All But Selected")
                {
                    val = "2";
                    CliEna = "1";
                }
                else if (strData[0, 0] == "All")
                {
                    val = "2";
                    CliEna = "2";
                }
                else if (strData[0, 0] == "Selected")
                {
                    val = "1";
                    CliEna = "1";
                }
                else if (strData[0, 0] == "None")
                {
                    val = "1";
                    CliEna = "2";
                }
                else
                {
                    val = "3";
                    CliEna = "2";
                }
            }
            else
            {
                val = "0";
                CliEna = "0";
            }
        }
    }
    /// <summary>
    /// Sends the stamp duty pair.
    /// </summary>
    protected void ddlstampbasis_CustomJSProperties(object sender, DevExpress.Web.ASPxClasses.CustomJSPropertiesEventArgs e)
    {
        e.Properties["cpSDuty"] = val + '~' + CliEna;
    }
    /// <summary>
    /// Demat callback, with the result sent in cpDCharge. It looks up the rule covering the from
    /// date, as ShowForm's edit paths do.
    /// </summary>
    protected void ddldematbasis_Callback(object source, DevExpress.Web.ASPxClasses.CallbackEventArgsBase e)
    {
        string grpkey = e.Parameter.ToString();
        string compname = Session["LastCompany"].ToString().Replace("'", "''");
        string ExchSegmentID = null;
        string[,] ExchangeName = oDBEngine.GetFieldValue("(select A.EXCH_INTERNALID AS SEGMENTID ,isnull((TME.EXH_ShortName + '-' + A.EXCH_SEGMENTID),exch_membershipType) AS EXCHANGENAME from (SELECT TMCE.* FROM TBL_MASTER_COMPANYEXCHANGE AS TMCE WHERE  TMCE.EXCH_COMPID='" + compname + "' ) AS A LEFT OUTER JOIN   TBL_MASTER_EXCHANGE AS TME ON TME.EXH_CNTID=A.EXCH_EXCHID) as D ", "SEGMENTID", " EXCHANGENAME in(select seg_name from tbl_master_segment where seg_id='" + System.Web.HttpContext.Current.Session["userlastsegment"].ToString().Replace("'", "''") + "')", 1);
        if (ExchangeName[0, 0] != "n")
        {
            ExchSegmentID = ExchangeName[0, 0].ToString().Replace("'", "''");
        }
        string[,] BrokerageDate = oDBEngine.GetFieldValue("Config_BrokerageMain", "BrokerageMain_FromDate", "BrokerageMain_ID='" + Session["KeyVal"].ToString().Replace("'", "''") + "'", 1);
        if (BrokerageDate[0, 0] != "n")
        {
            // Demat rule for the client's group at the from date.
            string[,] strData = oDBEngine.GetFieldValue("Config_DematCharges", "DematCharges_ApplicableFor", "DematCharges_DateFrom<='" + BrokerageDate[0, 0] + "' and isnull(DematCharges_DateTo,'" + BrokerageDate[0, 0] + "')>='" + BrokerageDate[0, 0] + "' and ltrim(rtrim(DematCharges_ChargeGroupID))='" + grpkey.Trim().Replace("'", "''") + "' and DematCharges_CompanyID='" + compname + "' and DematCharges_ExchangeSegmentID='" + ExchSegmentID + "'", 1);
            if (strData[0, 0] != "n")
            {
                // "None", for example, gives "1" and "2", sent as "1~2".
                if (strData[0, 0] == "All But Selected")
                {
                    val = "2";
                    CliEna = "1";
                }
                else if (strData[0, 0] == "All")
                {
                    val = "2";
                    CliEna = "2";
                }
                else if (strData[0, 0] == "Selected")
                {
                    val = "1";
                    CliEna = "1";
                }
                else if (strData[0, 0] == "None")
                {
                    val = "1";
                    CliEna = "2";
                }
                else
                {
                    val = "3";
                    CliEna = "2";
                }
            }
            else
            {
                val = "0";
                CliEna = "0";
            }
        }
    }
    /// <summary>
    /// Sends the demat pair.
    /// </summary>
    protected void ddldematbasis_CustomJSProperties(object sender, DevExpress.Web.ASPxClasses.CustomJSPropertiesEventArgs e)
    {
        e.Properties["cpDCharge"] = val + '~' + CliEna;
    }
    /// <summary>
    /// SebiFee callback, with the result sent in cpSebiFee.
    /// </summary>
    protected void ddlsebibasis_Callback(object source, DevExpress.Web.ASPxClasses.CallbackEventArgsBase e)
    {
        string grpkey = e.Parameter.ToString();
        string compname = Session["LastCompany"].ToString().Replace("'", "''");
        string ExchSegmentID = null;
        string[,] ExchangeName = oDBEngine.GetFieldValue("(select A.EXCH_INTERNALID AS SEGMENTID ,isnull((TME.EXH_ShortName + '-' + A.EXCH_SEGMENTID),exch_membershipType) AS EXCHANGENAME from (SELECT TMCE.* FROM TBL_MASTER_COMPANYEXCHANGE AS TMCE WHERE  TMCE.EXCH_COMPID='" + compname + "' ) AS A LEFT OUTER JOIN   TBL_MASTER_EXCHANGE AS TME ON TME.EXH_CNTID=A.EXCH_EXCHID) as D ", "SEGMENTID", " EXCHANGENAME in(select seg_name from tbl_master_segment where seg_id='" + System.Web.HttpContext.Current.Session["userlastsegment"].ToString().Replace("'", "''") + "')", 1);
        if (ExchangeName[0, 0] != "n")
        {
            ExchSegmentID = ExchangeName[0, 0].ToString().Replace("'", "''");
        }
        string[,] BrokerageDate = oDBEngine.GetFieldValue("Config_BrokerageMain", "BrokerageMain_FromDate", "BrokerageMain_ID='" + Session["KeyVal"].ToString().Replace("'", "''") + "'", 1);
        if (BrokerageDate[0, 0] != "n")
        {
            // SebiFee rule for the client's group at the from date.
            string[,] strData = oDBEngine.GetFieldValue("Config_SebiFee", "SebiFee_ApplicableFor ", "SebiFee_DateFrom<='" + BrokerageDate[0, 0] + "' and isnull(SebiFee_DateTo,'" + BrokerageDate[0, 0] + "')>='" + BrokerageDate[0, 0] + "' and ltrim(rtrim(SebiFee_ChargeGroupID))='" + grpkey.Trim().Replace("'", "''") + "' and SebiFee_CompanyID='" + compname + "' and SebiFee_ExchangeSegmentID='" + ExchSegmentID + "'", 1);
            if (strData[0, 0] != "n")
            {
                // An unknown rule text gives "3" and "2".
                if (strData[0, 0] == "All But Selected")
                {
                    val = "2";
                    CliEna = "1";
                }
                else if (strData[0, 0] == "All")
                {
                    val = "2";
                    CliEna = "2";
                }
                else if (strData[0, 0] == "Selected")
                {
                    val = "1";
                    CliEna = "1";
                }
                else if (strData[0, 0] == "None")
                {
                    val = "1";
                    CliEna = "2";
                }
                else
                {
                    val = "3";
                    CliEna = "2";
                }
            }
            else
            {
                val = "0";
                CliEna = "0";
            }
        }
    }
    /// <summary>
    /// Sends the SebiFee pair.
    /// </summary>
    protected void ddlsebibasis_CustomJSProperties(object sender, DevExpress.Web.ASPxClasses.CustomJSPropertiesEventArgs e)
    {
        e.Properties["cpSebiFee"] = val + '~' + CliEna;
    }
    /// <summary>
    /// Ctt callback, against Config_CTTRates, with the result sent in cpCttCharge.
    /// </summary>
    protected void ddlCttbasis_Callback(object source, DevExpress.Web.ASPxClasses.CallbackEventArgsBase e)
    {
        string grpkey = e.Parameter.ToString();
        string compname = Session["LastCompany"].ToString().Replace("'", "''");
        string ExchSegmentID = null;
        string[,] ExchangeName = oDBEngine.GetFieldValue("(select A.EXCH_INTERNALID AS SEGMENTID ,isnull((TME.EXH_ShortName + '-' + A.EXCH_SEGMENTID),exch_membershipType) AS EXCHANGENAME from (SELECT TMCE.* FROM TBL_MASTER_COMPANYEXCHANGE AS TMCE WHERE  TMCE.EXCH_COMPID='" + compname + "' ) AS A LEFT OUTER JOIN   TBL_MASTER_EXCHANGE AS TME ON TME.EXH_CNTID=A.EXCH_EXCHID) as D ", "SEGMENTID", " EXCHANGENAME in(select seg_name from tbl_master_segment where seg_id='" + System.Web.HttpContext.Current.Session["userlastsegment"].ToString().Replace("'", "''") + "')", 1);
        if (ExchangeName[0, 0] != "n")
        {
            ExchSegmentID = ExchangeName[0, 0].ToString().Replace("'", "''");
        }
        string[,] BrokerageDate = oDBEngine.GetFieldValue("Config_BrokerageMain", "BrokerageMain_FromDate", "BrokerageMain_ID='" + Session["KeyVal"].ToString().Replace("'", "''") + "'", 1);
        if (BrokerageDate[0, 0] != "n")
        {
            // Ctt rule for the client's group at the from date.
            string[,] strData = oDBEngine.GetFieldValue("Config_CTTRates", "CTTRates_ApplicableFor ", "CTTRates_DateFrom<='" + BrokerageDate[0, 0] + "' and isnull(CTTRates_DateTo,'" + BrokerageDate[0, 0] + "')>='" + BrokerageDate[0, 0] + "' and ltrim(rtrim(CTTRates_ChargeGroupID))='" + grpkey.Trim().Replace("'", "''") + "' and CTTRates_CompanyID='" + compname + "' and CTTRates_ExchangeSegmentID='" + ExchSegmentID + "'", 1);
            if (strData[0, 0] != "n")
            {
                // Same five-way mapping as the other rule callbacks.
                if (strData[0, 0] == "All But Selected")
                {
                    val = "2";
                    CliEna = "1";
                }
                else if (strData[0, 0] == "All")
                {
                    val = "2";
                    CliEna = "2";
                }
                else if (strData[0, 0] == "Selected")
                {
                    val = "1";
                    CliEna = "1";
                }
                else if (strData[0, 0] == "None")
                {
                    val = "1";
                    CliEna = "2";
                }
                else
                {
                    val = "3";
                    CliEna = "2";
                }
            }
            else
            {
                val = "0";
                CliEna = "0";
            }
        }
    }
    /// <summary>
    /// Sends the Ctt pair.
    /// </summary>
    protected void ddlCttbasis_CustomJSProperties(object sender, DevExpress.Web.ASPxClasses.CustomJSPropertiesEventArgs e)
    {
        e.Properties["cpCttCharge"] = val + '~' + CliEna;
    }
    /// <summary>
    /// RMS callback, with the result sent in cprmsCharge. It filters on RMSFee_ChargeGroup and
    /// RMSFee_SegmentID.
    /// </summary>
    protected void ddlrmsbasic_Callback(object source, DevExpress.Web.ASPxClasses.CallbackEventArgsBase e)
    {
        string grpkey = e.Parameter.ToString();
        string compname = Session["LastCompany"].ToString().Replace("'", "''");
        string ExchSegmentID = null;
        string[,] ExchangeName = oDBEngine.GetFieldValue("(select A.EXCH_INTERNALID AS SEGMENTID ,isnull((TME.EXH_ShortName + '-' + A.EXCH_SEGMENTID),exch_membershipType) AS EXCHANGENAME from (SELECT TMCE.* FROM TBL_MASTER_COMPANYEXCHANGE AS TMCE WHERE  TMCE.EXCH_COMPID='" + compname + "' ) AS A LEFT OUTER JOIN   TBL_MASTER_EXCHANGE AS TME ON TME.EXH_CNTID=A.EXCH_EXCHID) as D ", "SEGMENTID", " EXCHANGENAME in(select seg_name from tbl_master_segment where seg_id='" + System.Web.HttpContext.Current.Session["userlastsegment"].ToString().Replace("'", "''") + "')", 1);
        if (ExchangeName[0, 0] != "n")
        {
            ExchSegmentID = ExchangeName[0, 0].ToString().Replace("'", "''");
        }
        string[,] BrokerageDate = oDBEngine.GetFieldValue("Config_BrokerageMain", "BrokerageMain_FromDate", "BrokerageMain_ID='" + Session["KeyVal"].ToString().Replace("'", "''") + "'", 1);
        if (BrokerageDate[0, 0] != "n")
        {
            // RMS rule for the client's group at the from date.
            string[,] strData = oDBEngine.GetFieldValue("Config_RMSFee", "RMSFee_ApplicableFor ", "RMSFee_DateFrom<='" + BrokerageDate[0, 0] + "' and isnull(RMSFee_DateTo,'" + BrokerageDate[0, 0] + "')>='" + BrokerageDate[0, 0] + "' and ltrim(rtrim(RMSFee_ChargeGroup))='" + grpkey.Trim().Replace("'", "''") + "' and RMSFee_CompanyID='" + compname + "' and RMSFee_SegmentID='" + ExchSegmentID + "'", 1);
            if (strData[0, 0] != "n")
            {
                // Same mapping again; "All" gives "2~2".
                if (strData[0, 0] == "All But Selected")
                {
                    val = "2";
                    CliEna = "1";
                }
                else if (strData[0, 0] == "All")
                {
                    val = "2";
                    CliEna = "2";
                }
                else if (strData[0, 0] == "Selected")
                {
                    val = "1";
                    CliEna = "1";
                }
                else if (strData[0, 0] == "None")
                {
                    val = "1";
                    CliEna = "2";
                }
                else
                {
                    val = "3";
                    CliEna = "2";
                }
            }
            else
            {
                val = "0";
                CliEna = "0";
            }
        }
    }
    /// <summary>
    /// Sends the RMS pair.
    /// </summary>
    protected void ddlrmsbasic_CustomJSProperties(object sender, DevExpress.Web.ASPxClasses.CustomJSPropertiesEventArgs e)
    {
        e.Properties["cprmsCharge"] = val + '~' + CliEna;
    }
    /// <summary>
    /// Exchange fee callback. No rule table is read: once the main row exists, the answer is fixed
    /// at "2" and "1", the same Exclusive and editable state that ShowForm gives. The group key and
    /// the exchange lookup do not change that answer.
    /// </summary>
    protected void ddlExchangeFeebasic_Callback(object source, DevExpress.Web.ASPxClasses.CallbackEventArgsBase e)
    {
        string grpkey = e.Parameter.ToString();
        string compname = Session["LastCompany"].ToString().Replace("'", "''");
        string ExchSegmentID = null;
        string[,] ExchangeName = oDBEngine.GetFieldValue("(select A.EXCH_INTERNALID AS SEGMENTID ,isnull((TME.EXH_ShortName + '-' + A.EXCH_SEGMENTID),exch_membershipType) AS EXCHANGENAME from (SELECT TMCE.* FROM TBL_MASTER_COMPANYEXCHANGE AS TMCE WHERE  TMCE.EXCH_COMPID='" + compname + "' ) AS A LEFT OUTER JOIN   TBL_MASTER_EXCHANGE AS TME ON TME.EXH_CNTID=A.EXCH_EXCHID) as D ", "SEGMENTID", " EXCHANGENAME in(select seg_name from tbl_master_segment where seg_id='" + System.Web.HttpContext.Current.Session["userlastsegment"].ToString().Replace("'", "''") + "')", 1);
        if (ExchangeName[0, 0] != "n")
        {
            ExchSegmentID = ExchangeName[0, 0].ToString().Replace("'", "''");
        }
        string[,] BrokerageDate = oDBEngine.GetFieldValue("Config_BrokerageMain", "BrokerageMain_FromDate", "BrokerageMain_ID='" + Session["KeyVal"].ToString().Replace("'", "''") + "'", 1);
        // Without a main row the fields stay null and the property is "~"; with one it is "2~1".
        if (BrokerageDate[0, 0] != "n")
        {
            val = "2";
            CliEna = "1";
        }
    }
    /// <summary>
    /// Sends the exchange fee pair in cpexchangeCharge.
    /// </summary>
    protected void ddlExchangeFeebasic_CustomJSProperties(object sender, DevExpress.Web.ASPxClasses.CustomJSPropertiesEventArgs e)
    {
        e.Properties["cpexchangeCharge"] = val + '~' + CliEna;
    }
    /// <summary>
    /// Trading fee callback: the fixed "2~1" answer once the main row exists, sent in
    /// cpTradingCharge.
    /// </summary>
    protected void ddlTradingFeebasic_Callback(object source, DevExpress.Web.ASPxClasses.CallbackEventArgsBase e)
    {
        string grpkey = e.Parameter.ToString();
        string compname = Session["LastCompany"].ToString().Replace("'", "''");
        string ExchSegmentID = null;
        string[,] ExchangeName = oDBEngine.GetFieldValue("(select A.EXCH_INTERNALID AS SEGMENTID ,isnull((TME.EXH_ShortName + '-' + A.EXCH_SEGMENTID),exch_membershipType) AS EXCHANGENAME from (SELECT TMCE.* FROM TBL_MASTER_COMPANYEXCHANGE AS TMCE WHERE  TMCE.EXCH_COMPID='" + compname + "' ) AS A LEFT OUTER JOIN   TBL_MASTER_EXCHANGE AS TME ON TME.EXH_CNTID=A.EXCH_EXCHID) as D ", "SEGMENTID", " EXCHANGENAME in(select seg_name from tbl_master_segment where seg_id='" + System.Web.HttpContext.Current.Session["userlastsegment"].ToString().Replace("'", "''") + "')", 1);
        if (ExchangeName[0, 0] != "n")
        {
            ExchSegmentID = ExchangeName[0, 0].ToString().Replace("'", "''");
        }
        string[,] BrokerageDate = oDBEngine.GetFieldValue("Config_BrokerageMain", "BrokerageMain_FromDate", "BrokerageMain_ID='" + Session["KeyVal"].ToString().Replace("'", "''") + "'", 1);
        // Only the existence of the main row matters here.
        if (BrokerageDate[0, 0] != "n")
        {
            val = "2";
            CliEna = "1";
        }
    }
    /// <summary>
    /// Sends the trading fee pair.
    /// </summary>
    protected void ddlTradingFeebasic_CustomJSProperties(object sender, DevExpress.Web.ASPxClasses.CustomJSPropertiesEventArgs e)
    {
        e.Properties["cpTradingCharge"] = val + '~' + CliEna;
    }
    /// <summary>
    /// Clearing fee callback: the fixed "2~1" answer, sent in cpClearingFee.
    /// </summary>
    protected void ddlClearingFeebasic_Callback(object source, DevExpress.Web.ASPxClasses.CallbackEventArgsBase e)
    {
        string grpkey = e.Parameter.ToString();
        string compname = Session["LastCompany"].ToString().Replace("'", "''");
        string ExchSegmentID = null;
        string[,] ExchangeName = oDBEngine.GetFieldValue("(select A.EXCH_INTERNALID AS SEGMENTID ,isnull((TME.EXH_ShortName + '-' + A.EXCH_SEGMENTID),exch_membershipType) AS EXCHANGENAME from (SELECT TMCE.* FROM TBL_MASTER_COMPANYEXCHANGE AS TMCE WHERE  TMCE.EXCH_COMPID='" + compname + "' ) AS A LEFT OUTER JOIN   TBL_MASTER_EXCHANGE AS TME ON TME.EXH_CNTID=A.EXCH_EXCHID) as D ", "SEGMENTID", " EXCHANGENAME in(select seg_name from tbl_master_segment where seg_id='" + System.Web.HttpContext.Current.Session["userlastsegment"].ToString().Replace("'", "''") + "')", 1);
        if (ExchangeName[0, 0] != "n")
        {
            ExchSegmentID = ExchangeName[0, 0].ToString().Replace("'", "''");
        }
        string[,] BrokerageDate = oDBEngine.GetFieldValue("Config_BrokerageMain", "BrokerageMain_FromDate", "BrokerageMain_ID='" + Session["KeyVal"].ToString().Replace("'", "''") + "'", 1);
        // Only the existence of the main row matters here.
        if (BrokerageDate[0, 0] != "n")
        {
            val = "2";
            CliEna = "1";
        }
    }
    /// <summary>
    /// Sends the clearing fee pair.
    /// </summary>
    protected void ddlClearingFeebasic_CustomJSProperties(object sender, DevExpress.Web.ASPxClasses.CustomJSPropertiesEventArgs e)
    {
        e.Properties["cpClearingFee"] = val + '~' + CliEna;
    }
    /// <summary>
    /// Settlement fee callback: the fixed "2~1" answer, sent in cpSettlementFee.
    /// </summary>
    protected void ddlSettlementFeebasic_Callback(object source, DevExpress.Web.ASPxClasses.CallbackEventArgsBase e)
    {
        string grpkey = e.Parameter.ToString();
        string compname = Session["LastCompany"].ToString().Replace("'", "''");
        string ExchSegmentID = null;
        string[,] ExchangeName = oDBEngine.GetFieldValue("(select A.EXCH_INTERNALID AS SEGMENTID ,isnull((TME.EXH_ShortName + '-' + A.EXCH_SEGMENTID),exch_membershipType) AS EXCHANGENAME from (SELECT TMCE.* FROM TBL_MASTER_COMPANYEXCHANGE AS TMCE WHERE  TMCE.EXCH_COMPID='" + compname + "' ) AS A LEFT OUTER JOIN   TBL_MASTER_EXCHANGE AS TME ON TME.EXH_CNTID=A.EXCH_EXCHID) as D ", "SEGMENTID", " EXCHANGENAME in(select seg_name from tbl_master_segment where seg_id='" + System.Web.HttpContext.Current.Session["userlastsegment"].ToString().Replace("'", "''") + "')", 1);
        if (ExchangeName[0, 0] != "n")
        {
            ExchSegmentID = ExchangeName[0, 0].ToString().Replace("'", "''");
        }
        string[,] BrokerageDate = oDBEngine.GetFieldValue("Config_BrokerageMain", "BrokerageMain_FromDate", "BrokerageMain_ID='" + Session["KeyVal"].ToString().Replace("'", "''") + "'", 1);
        // Only the existence of the main row matters here.
        if (BrokerageDate[0, 0] != "n")
        {
            val = "2";
            CliEna = "1";
        }
    }
    /// <summary>
    /// Sends the settlement fee pair.
    /// </summary>
    protected void ddlSettlementFeebasic_CustomJSProperties(object sender, DevExpress.Web.ASPxClasses.CustomJSPropertiesEventArgs e)
    {
        e.Properties["cpSettlementFee"] = val + '~' + CliEna;
    }
    /// <summary>
    /// Trade incentive callback: the fixed "2~1" answer, sent in cptradeIncentive.
    /// </summary>
    protected void ddlTradeIncentivebasic_Callback(object source, DevExpress.Web.ASPxClasses.CallbackEventArgsBase e)
    {
        string grpkey = e.Parameter.ToString();
        string compname = Session["LastCompany"].ToString().Replace("'", "''");
        string ExchSegmentID = null;
        string[,] ExchangeName = oDBEngine.GetFieldValue("(select A.EXCH_INTERNALID AS SEGMENTID ,isnull((TME.EXH_ShortName + '-' + A.EXCH_SEGMENTID),exch_membershipType) AS EXCHANGENAME from (SELECT TMCE.* FROM TBL_MASTER_COMPANYEXCHANGE AS TMCE WHERE  TMCE.EXCH_COMPID='" + compname + "' ) AS A LEFT OUTER JOIN   TBL_MASTER_EXCHANGE AS TME ON TME.EXH_CNTID=A.EXCH_EXCHID) as D ", "SEGMENTID", " EXCHANGENAME in(select seg_name from tbl_master_segment where seg_id='" + System.Web.HttpContext.Current.Session["userlastsegment"].ToString().Replace("'", "''") + "')", 1);
        if (ExchangeName[0, 0] != "n")
        {
            ExchSegmentID = ExchangeName[0, 0].ToString().Replace("'", "''");
        }
        string[,] BrokerageDate = oDBEngine.GetFieldValue("Config_BrokerageMain", "BrokerageMain_FromDate", "BrokerageMain_ID='" + Session["KeyVal"].ToString().Replace("'", "''") + "'", 1);
        // Only the existence of the main row matters here.
        if (BrokerageDate[0, 0] != "n")
        {
            val = "2";
            CliEna = "1";
        }
    }
    /// <summary>
    /// Sends the trade incentive pair.
    /// </summary>
    protected void ddlTradeIncentivebasic_CustomJSProperties(object sender, DevExpress.Web.ASPxClasses.CustomJSPropertiesEventArgs e)
    {
        e.Properties["cptradeIncentive"] = val + '~' + CliEna;
    }

    /// <summary>
    /// Saves the charge setup for one client. A nonzero Session["KeyVal"] means an existing setup,
    /// which is updated through BrokerageChargeUpdate_dgcx. Zero means a new setup, which is
    /// inserted through BrokerageChargeInsert_dgcx. Both paths need Session["userid"],
    /// Session["KeyVal"] and Session["userlastsegment"] to hold numeric text. If any of them is
    /// missing, the ToString or parse call throws before anything is written.
    /// </summary>
    protected void btnSave_Click(object sender, EventArgs e)
    {
        // Parses the session user id. A missing or non-numeric id throws here, before any write.
        Int32 userbranch = Convert.ToInt32(HttpContext.Current.Session["userid"].ToString());
        // Set again because this postback runs on a new page instance, where the value that
        // Page_Load set on the first load is gone.
        createuser = HttpContext.Current.Session["userid"].ToString();
        // KeyVal is parsed three times in a row, each time with the same result. Any nonzero
        // value, including a negative one, selects the update branch and sets the audit fields
        // below. A value that is not an integer throws a FormatException, and nothing is saved.
        if (int.Parse((Session["KeyVal"]).ToString()) != 0)
        {
            // The last-modify user is set only for an update. An insert leaves it as an empty
            // string.
            lastmodifyuser = HttpContext.Current.Session["userid"].ToString();
        }
        else
        {
            lastmodifyuser = "";
        }

        if (int.Parse((Session["KeyVal"]).ToString()) != 0)
        {
            // The modify date is taken from the database clock through oDBEngine, not from the web
            // server clock. An insert leaves it empty.
            modifydate = oDBEngine.GetDate().ToString();
        }
        else
        {
            modifydate = "";
        }

        if (int.Parse((Session["KeyVal"]).ToString()) != 0)
        {
            // On update, the create date sent to the procedure is also the current database time,
            // not the date the record was first created.
            createdate = oDBEngine.GetDate().ToString();
            // The same setting key that ShowForm's insert uses.
            string CS3 = ConfigurationSettings.AppSettings["DBConnectionDefault"];
            // Unlike the insert branch, no catch surrounds this block. An exception leaves the
            // method without registering any alert.
            using (SqlConnection con3 = new SqlConnection(CS3))
            {
                using (SqlCommand cmd3 = new SqlCommand("BrokerageChargeUpdate_dgcx",con3))
                {
                    // For a stored procedure, SqlClient passes parameters by name, so the order of
                    // the adds below is free.
                    cmd3.CommandType = CommandType.StoredProcedure;
                    // The key comes from the session as text. The procedure matches the existing
                    // setup by this value.
                    cmd3.Parameters.AddWithValue("@ChargeSetup_MainID", Session["KeyVal"].ToString());
                    // For each basis, a selected item sends the editor's Value. With no selection,
                    // SqlInt16.Null is sent, so the column is cleared rather than left unchanged.
                    if (ddlsevicetaxbasis.SelectedItem != null)
                    {
                        // Sends the editor's current Value, as set by ShowForm or by the user.
                        cmd3.Parameters.AddWithValue("@ChargeSetup_ServTaxBasis", ddlsevicetaxbasis.Value);
                    }
                    else
                    {
                        cmd3.Parameters.AddWithValue("@ChargeSetup_ServTaxBasis", System.Data.SqlTypes.SqlInt16.Null);
                    }
                    // The update sends STT for every segment, while the insert sends it only for
                    // names without COMM or CDX.
                    if (ddlsttbasis.SelectedItem != null)
                    {
                        cmd3.Parameters.AddWithValue("@ChargeSetup_STTBasis", ddlsttbasis.Value);
                    }
                    else
                    {
                        cmd3.Parameters.AddWithValue("@ChargeSetup_STTBasis", System.Data.SqlTypes.SqlInt16.Null);
                    }
                    // Stamp duty basis: Value or null.
                    if (ddlstampbasis.SelectedItem != null)
                    {
                        cmd3.Parameters.AddWithValue("@ChargeSetup_StampDutyBasis", ddlstampbasis.Value);
                    }
                    else
                    {
                        cmd3.Parameters.AddWithValue("@ChargeSetup_StampDutyBasis", System.Data.SqlTypes.SqlInt16.Null);
                    }
                    // SebiFee basis: Value or null.
                    if (ddlsebibasis.SelectedItem != null)
                    {
                        cmd3.Parameters.AddWithValue("@ChargeSetup_SEBIFeeBasis", ddlsebibasis.Value);
                    }
                    else
                    {
                        cmd3.Parameters.AddWithValue("@ChargeSetup_SEBIFeeBasis", System.Data.SqlTypes.SqlInt16.Null);
                    }
                    // Demat basis: Value or null.
                    if (ddldematbasis.SelectedItem != null)
                    {
                        cmd3.Parameters.AddWithValue("@ChargeSetup_DematChargeBasis", ddldematbasis.Value);
                    }
                    else
                    {
                        cmd3.Parameters.AddWithValue("@ChargeSetup_DematChargeBasis", System.Data.SqlTypes.SqlInt16.Null);
                    }
                    // For each scheme, a selected item sends that item's Value. With no selection,
                    // the procedure receives a single-space string rather than null.
                    if (ddlservicetaxscheme.SelectedItem != null)
                    {
                        // The update sends the selected item's own Value.
                        cmd3.Parameters.AddWithValue("@ChargeSetup_ServTaxGroup", ddlservicetaxscheme.SelectedItem.Value);
                    }
                    else
                    {
                        cmd3.Parameters.AddWithValue("@ChargeSetup_ServTaxGroup", " ");
                    }


                    // STT group: the selected item's Value, or a single space.
                    if (ddlsttscheme.SelectedItem != null)
                    {
                        cmd3.Parameters.AddWithValue("@ChargeSetup_STTGroup", ddlsttscheme.SelectedItem.Value);
                    }
                    else
                    {
                        cmd3.Parameters.AddWithValue("@ChargeSetup_STTGroup", " ");
                    }

                    // Stamp duty group: the same rule.
                    if (ddlstampscheme.SelectedItem != null)
                    {
                        cmd3.Parameters.AddWithValue("@ChargeSetup_StampDutyGroup", ddlstampscheme.SelectedItem.Value);
                    }
                    else
                    {
                        cmd3.Parameters.AddWithValue("@ChargeSetup_StampDutyGroup", " ");
                    }

                    // Demat group: the same rule.
                    if (ddldematscheme.SelectedItem != null)
                    {
                        cmd3.Parameters.AddWithValue("@ChargeSetup_DematChargeGroup", ddldematscheme.SelectedItem.Value);
                    }
                    else
                    {
                        cmd3.Parameters.AddWithValue("@ChargeSetup_DematChargeGroup", " ");
                    }

                    // SebiFee group: the same rule.
                    if (ddlsebischeme.SelectedItem != null)
                    {
                        cmd3.Parameters.AddWithValue("@ChargeSetup_SEBIFeeGroup", ddlsebischeme.SelectedItem.Value);
                    }
                    else
                    {
                        cmd3.Parameters.AddWithValue("@ChargeSetup_SEBIFeeGroup", " ");
                    }

                    // The same session user is sent as the creator on both update and insert.
                    cmd3.Parameters.AddWithValue("@ChargeSetup_CreateUser", createuser);
                    // On update this is the current database time set just above.
                    cmd3.Parameters.AddWithValue("@ChargeSetup_CreateDateTime", createdate);

                    // In the update path, the Ctt scheme and basis are always taken from their
                    // editors, whatever the segment. The insert path takes them only for COMM or
                    // CDX segments.
                    if (ddlCttScheme.SelectedItem != null)
                    {
                        cmd3.Parameters.AddWithValue("@ChargeSetup_CttSchemeGroup", ddlCttScheme.SelectedItem.Value);
                    }
                    else
                    {
                        cmd3.Parameters.AddWithValue("@ChargeSetup_CttSchemeGroup", " ");
                    }

                    // The Ctt basis is null when nothing is selected, as for the other bases in
                    // the update.
                    if (ddlCttbasis.SelectedItem != null)
                    {
                        cmd3.Parameters.AddWithValue("@ChargeSetup_CttBasis", ddlCttbasis.Value);
                    }
                    else
                    {
                        cmd3.Parameters.AddWithValue("@ChargeSetup_CttBasis", System.Data.SqlTypes.SqlInt16.Null);
                    }



                    // RMS settings are saved only when the segment text contains "COMM", compared
                    // case-sensitively. Other segments send a null basis and a single-space group.
                    if (Segment.Contains("COMM"))
                    {
                        // RMS basis from the editor when an item is selected.
                        if (ddlrmsbasic.SelectedItem != null)
                        {
                            cmd3.Parameters.AddWithValue("@ChargeSetup_RMSBasis", ddlrmsbasic.Value);
                        }
                        else
                        {
                            cmd3.Parameters.AddWithValue("@ChargeSetup_RMSBasis", System.Data.SqlTypes.SqlInt16.Null);
                        }
                        // RMS group from the selected item, or a single space.
                        if (ddlrmsScheme.SelectedItem != null)
                        {
                            cmd3.Parameters.AddWithValue("@ChargeSetup_RMSGroup", ddlrmsScheme.SelectedItem.Value);
                        }
                        else
                        {
                            cmd3.Parameters.AddWithValue("@ChargeSetup_RMSGroup", " ");
                        }
                    }
                    else
                    {
                        cmd3.Parameters.AddWithValue("@ChargeSetup_RMSBasis", System.Data.SqlTypes.SqlInt16.Null);
                        cmd3.Parameters.AddWithValue("@ChargeSetup_RMSGroup", " ");
                    }



                    // Exchange, trading, clearing and settlement fees are read from their editors
                    // only when the numeric page segment is in this fixed set. For any other
                    // segment the basis is sent as SqlInt16.Null and the group as a single space,
                    // so the parameter list keeps the same names either way. The same set is
                    // repeated in the blocks that follow. When a segment is added, every copy must
                    // be changed together, or the fees will be saved for one charge and not
                    // another.
                    if (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 15 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 30
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 33
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 34
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 35
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 38
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 39
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 40
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 42
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 43
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 44
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 45
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 46
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 47
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 48
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 49
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 50
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 51
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 53 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 55 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 56
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 57 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 58
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 59 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 60
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 61 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 62 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 65
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 66 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 67
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 68
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 69
                       )
                    {
                        // For a listed segment, the basis is the selected item's Value, or null.
                        if (ddlExchangeFeebasic.SelectedItem != null)
                        {
                            cmd3.Parameters.AddWithValue("@ChargeSetup_ExchangeFeeBasis", ddlExchangeFeebasic.Value);
                        }
                        else
                        {
                            cmd3.Parameters.AddWithValue("@ChargeSetup_ExchangeFeeBasis", System.Data.SqlTypes.SqlInt16.Null);
                        }
                        // The group is the selected item's Value, or a single space.
                        if (ddlExchangeFeeScheme.SelectedItem != null)
                        {
                            cmd3.Parameters.AddWithValue("@ChargeSetup_ExchangeFeeGroup", ddlExchangeFeeScheme.SelectedItem.Value);
                        }
                        else
                        {
                            cmd3.Parameters.AddWithValue("@ChargeSetup_ExchangeFeeGroup", " ");
                        }
                    }
                    else
                    {
                        cmd3.Parameters.AddWithValue("@ChargeSetup_ExchangeFeeBasis", System.Data.SqlTypes.SqlInt16.Null);
                        cmd3.Parameters.AddWithValue("@ChargeSetup_ExchangeFeeGroup", " ");
                    }


                    // The same set, for the trading fee. Like the exchange fee set, it omits 52
                    // and 54.
                    if (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 15 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 30
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 33
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 34
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 35
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 38
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 39
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 40
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 42
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 43
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 44
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 45
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 46
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 47
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 48
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 49
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 50
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 51
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 53 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 55 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 56
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 57 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 58
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 59 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 60
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 61 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 62 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 65
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 66 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 67
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 68
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 69
                       )
                    {
                        // Trading fee basis: Value or null.
                        if (ddlTradingFeebasic.SelectedItem != null)
                        {
                            cmd3.Parameters.AddWithValue("@ChargeSetup_TradingFeeBasis", ddlTradingFeebasic.Value);
                        }
                        else
                        {
                            cmd3.Parameters.AddWithValue("@ChargeSetup_TradingFeeBasis", System.Data.SqlTypes.SqlInt16.Null);
                        }
                        // Trading fee group: the selected item's Value, or a single space.
                        if (ddlTradingFeeScheme.SelectedItem != null)
                        {
                            cmd3.Parameters.AddWithValue("@ChargeSetup_TradingFeeGroup", ddlTradingFeeScheme.SelectedItem.Value);
                        }
                        else
                        {
                            cmd3.Parameters.AddWithValue("@ChargeSetup_TradingFeeGroup", " ");
                        }
                    }
                    else
                    {
                        cmd3.Parameters.AddWithValue("@ChargeSetup_TradingFeeBasis", System.Data.SqlTypes.SqlInt16.Null);
                        cmd3.Parameters.AddWithValue("@ChargeSetup_TradingFeeGroup", " ");
                    }


                    // The same set, for the clearing fee, again without 52 and 54.
                    if (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 15 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 30
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 33
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 34
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 35
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 38
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 39
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 40
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 42
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 43
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 44
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 45
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 46
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 47
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 48
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 49
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 50
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 51
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 53 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 55 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 56
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 57 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 58
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 59 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 60
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 61 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 62 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 65
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 66 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 67
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 68
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 69
                       )
                    {
                        // Clearing fee basis: Value or null.
                        if (ddlClearingFeebasic.SelectedItem != null)
                        {
                            cmd3.Parameters.AddWithValue("@ChargeSetup_ClearingFeeBasis", ddlClearingFeebasic.Value);
                        }
                        else
                        {
                            cmd3.Parameters.AddWithValue("@ChargeSetup_ClearingFeeBasis", System.Data.SqlTypes.SqlInt16.Null);
                        }
                        // Clearing fee group: the selected item's Value, or a single space.
                        if (ddlClearingFeeScheme.SelectedItem != null)
                        {
                            cmd3.Parameters.AddWithValue("@ChargeSetup_ClearingFeeGroup", ddlClearingFeeScheme.SelectedItem.Value);
                        }
                        else
                        {
                            cmd3.Parameters.AddWithValue("@ChargeSetup_ClearingFeeGroup", " ");
                        }
                    }
                    else
                    {
                        cmd3.Parameters.AddWithValue("@ChargeSetup_ClearingFeeBasis", System.Data.SqlTypes.SqlInt16.Null);
                        cmd3.Parameters.AddWithValue("@ChargeSetup_ClearingFeeGroup", " ");
                    }


                    // The same set, for the settlement fee, again without 52 and 54.
                    if (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 15 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 30
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 33
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 34
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 35
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 38
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 39
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 40
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 42
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 43
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 44
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 45
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 46
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 47
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 48
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 49
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 50
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 51
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 53 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 55 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 56
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 57 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 58
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 59 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 60
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 61 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 62 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 65
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 66 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 67
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 68
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 69
                       )
                    {
                        // Settlement fee basis: Value or null.
                        if (ddlSettlementFeebasic.SelectedItem != null)
                        {
                            cmd3.Parameters.AddWithValue("@ChargeSetup_SettlementFeeBasis", ddlSettlementFeebasic.Value);
                        }
                        else
                        {
                            cmd3.Parameters.AddWithValue("@ChargeSetup_SettlementFeeBasis", System.Data.SqlTypes.SqlInt16.Null);
                        }
                        // Settlement fee group: the selected item's Value, or a single space.
                        if (ddlSettlementFeeScheme.SelectedItem != null)
                        {
                            cmd3.Parameters.AddWithValue("@ChargeSetup_SettlementFeeGroup", ddlSettlementFeeScheme.SelectedItem.Value);
                        }
                        else
                        {
                            cmd3.Parameters.AddWithValue("@ChargeSetup_SettlementFeeGroup", " ");
                        }
                    }
                    else
                    {
                        cmd3.Parameters.AddWithValue("@ChargeSetup_SettlementFeeBasis", System.Data.SqlTypes.SqlInt16.Null);
                        cmd3.Parameters.AddWithValue("@ChargeSetup_SettlementFeeGroup", " ");
                    }


                    // This set differs from the fee sets above: it also includes segments 52 and
                    // 54. Trade incentive is therefore saved for those two segments even though
                    // exchange, trading, clearing and settlement fees are not.
                    if (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 15 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 30
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 33
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 34
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 35
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 38
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 39
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 40
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 42
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 43
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 44
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 45
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 46
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 47
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 48
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 49
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 50
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 51
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 52 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 53
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 54 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 55 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 56
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 57 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 58
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 59 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 60
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 61 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 62 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 65
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 66 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 67
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 68
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 69
                       )
                    {
                        // Trade incentive basis: Value or null.
                        if (ddlTradeIncentivebasic.SelectedItem != null)
                        {
                            cmd3.Parameters.AddWithValue("@ChargeSetup_TradeIncentiveBasis", ddlTradeIncentivebasic.Value);
                        }
                        else
                        {
                            cmd3.Parameters.AddWithValue("@ChargeSetup_TradeIncentiveBasis", System.Data.SqlTypes.SqlInt16.Null);
                        }
                        // Trade incentive group: the selected item's Value, or a single space.
                        if (ddlTradeIncentiveScheme.SelectedItem != null)
                        {
                            cmd3.Parameters.AddWithValue("@ChargeSetup_TradeIncentiveGroup", ddlTradeIncentiveScheme.SelectedItem.Value);
                        }
                        else
                        {
                            cmd3.Parameters.AddWithValue("@ChargeSetup_TradeIncentiveGroup", " ");
                        }
                    }
                    else
                    {
                        cmd3.Parameters.AddWithValue("@ChargeSetup_TradeIncentiveBasis", System.Data.SqlTypes.SqlInt16.Null);
                        cmd3.Parameters.AddWithValue("@ChargeSetup_TradeIncentiveGroup", " "); ;
                    }



                    // The page segment is sent as an int parsed from the session. The procedure
                    // receives the same number that selected the fee blocks above.
                    cmd3.Parameters.AddWithValue("@ChargeSetup_PageSegment", Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()));
                    // Segment is sent as text alongside the numeric page segment. The COMM and CDX
                    // checks above test this text, not the number.
                    cmd3.Parameters.AddWithValue("@ChargeSetup_segment", Segment);
                    // The connection is opened only after every parameter is built, so a parse
                    // failure above never opens it. The using blocks dispose of the connection and
                    // command if ExecuteNonQuery throws.
                    con3.Open();
                    // The returned row count is not read. The alert below requires only that no
                    // exception was thrown.
                    cmd3.ExecuteNonQuery();
                    // Closes the connection before the using block ends; Dispose would close it as
                    // well.
                    con3.Close();
                }
            }
            // The alert is registered only after the update call returned without an exception.
            // The script key differs from the one used on insert.
            ClientScript.RegisterStartupScript(GetType(), "JScript14", "<script language='javascript'>alert('Successfully Saved');</script>");

        }
        else
        {
            // Every failure in the insert branch ends in the catch below, which shows its message.
            // This includes a missing id, a parse error and a database error. The success alert
            // and the tab change are reached only when ExecuteNonQuery returned normally.
            try
            {
                string[] formarry;
                string theString;
                // The main ID for a new setup comes from the id query string, not from the
                // session. A request without id throws here.
                theString = Request.QueryString["id"].ToString();
                char[] argss = { '/' };
                // Splits on '/' only. Other separators stay inside the parts.
                formarry = theString.Split(argss);

                // The id query value is split on '/'. The last segment becomes ar1, the main ID
                // sent to the insert. The segment before it is kept in ar2. For example,
                // "x/7/1052" gives ar2 = "7" and ar1 = "1052". A value with no slash becomes ar1
                // whole and leaves ar2 unchanged. An empty id gives ar1 = "".
                if (formarry.Length > 1)
                {
                    ar2 = formarry[formarry.Length - 2];
                    ar1 = formarry[formarry.Length - 1];
                }

                else
                { ar1 = formarry[formarry.Length - 1]; }
                // The main ID is written to the hidden field before the database call, so the
                // field holds it even if the insert then fails.
                hddf1.Value = ar1;
                // Database time, as in the update path.
                createdate = oDBEngine.GetDate().ToString();
                // The create time is kept in the session so later requests can read the time used
                // for this insert.
                Session["cdate"] = createdate;
                // The same setting key as in the update path.
                string CS3 = ConfigurationSettings.AppSettings["DBConnectionDefault"];
                using (SqlConnection con3 = new SqlConnection(CS3))
                {
                    using (SqlCommand cmd3 = new SqlCommand("BrokerageChargeInsert_dgcx",con3))
                    {
                        // Parameters are passed by name here as well.
                        cmd3.CommandType = CommandType.StoredProcedure;
                        // The main ID is passed as text exactly as cut from the query string. Any
                        // conversion happens in the procedure.
                        cmd3.Parameters.AddWithValue("@ChargeSetup_MainID", ar1);
                        if (ddlsevicetaxbasis.SelectedItem != null)
                        {
                            // A selected item sends the editor's Value unchanged, so the stored
                            // code is whatever that list item carries.
                            cmd3.Parameters.AddWithValue("@ChargeSetup_ServTaxBasis", ddlsevicetaxbasis.Value);
                        }
                        else if (ddlsevicetaxbasis.Value.ToString().Trim() == "Exclusive")
                        {
                            // If the editor's Value is null, ToString throws and the catch below
                            // shows the message.
                            cmd3.Parameters.AddWithValue("@ChargeSetup_ServTaxBasis", 1);
                        }
                        else
                        {
                            // Any other text, "Inclusive" and "Not Applicable" both, maps to 2.
                            cmd3.Parameters.AddWithValue("@ChargeSetup_ServTaxBasis", 2);
                        }

                        // Stamp duty, regulator fee and demat basis follow the same rule as
                        // service tax when nothing is selected: "Exclusive" maps to 1, and
                        // anything else maps to 2.
                        if (ddlstampbasis.SelectedItem != null)
                        {
                            cmd3.Parameters.AddWithValue("@ChargeSetup_StampDutyBasis", ddlstampbasis.Value);
                        }
                        else if (ddlstampbasis.Value.ToString().Trim() == "Exclusive")
                        {
                            cmd3.Parameters.AddWithValue("@ChargeSetup_StampDutyBasis", 1);
                        }
                        else
                        {
                            cmd3.Parameters.AddWithValue("@ChargeSetup_StampDutyBasis", 2);
                        }

                        if (ddlsebibasis.SelectedItem != null)
                        {
                            cmd3.Parameters.AddWithValue("@ChargeSetup_SEBIFeeBasis", ddlsebibasis.Value);
                        }
                        else if (ddlsebibasis.Value.ToString().Trim() == "Exclusive")
                        {
                            cmd3.Parameters.AddWithValue("@ChargeSetup_SEBIFeeBasis", 1);
                        }
                        else
                        {
                            cmd3.Parameters.AddWithValue("@ChargeSetup_SEBIFeeBasis", 2);
                        }

                        if (ddldematbasis.SelectedItem != null)
                        {
                            cmd3.Parameters.AddWithValue("@ChargeSetup_DematChargeBasis", ddldematbasis.Value);
                        }
                        else if (ddldematbasis.Value.ToString().Trim() == "Exclusive")
                        {
                            cmd3.Parameters.AddWithValue("@ChargeSetup_DematChargeBasis", 1);
                        }
                        else
                        {
                            cmd3.Parameters.AddWithValue("@ChargeSetup_DematChargeBasis", 2);
                        }

                        // Scheme groups send the selected item's Value, or a single space, for
                        // every segment.
                        if (ddlservicetaxscheme.SelectedItem != null)
                        {
                            cmd3.Parameters.AddWithValue("@ChargeSetup_ServTaxGroup", ddlservicetaxscheme.SelectedItem.Value);
                        }
                        else
                        {
                            cmd3.Parameters.AddWithValue("@ChargeSetup_ServTaxGroup", " ");
                        }

                        if (ddlstampscheme.SelectedItem != null)
                        {
                            cmd3.Parameters.AddWithValue("@ChargeSetup_StampDutyGroup", ddlstampscheme.SelectedItem.Value);
                        }
                        else
                        {
                            cmd3.Parameters.AddWithValue("@ChargeSetup_StampDutyGroup", " ");
                        }


                        if (ddldematscheme.SelectedItem != null)
                        {
                            cmd3.Parameters.AddWithValue("@ChargeSetup_DematChargeGroup", ddldematscheme.SelectedItem.Value);
                        }
                        else
                        {
                            cmd3.Parameters.AddWithValue("@ChargeSetup_DematChargeGroup", " ");
                        }

                        if (ddlsebischeme.SelectedItem != null)
                        {
                            cmd3.Parameters.AddWithValue("@ChargeSetup_SEBIFeeGroup", ddlsebischeme.SelectedItem.Value);
                        }
                        else
                        {
                            cmd3.Parameters.AddWithValue("@ChargeSetup_SEBIFeeGroup", " ");
                        }

                        // The session user set at the top of this method.
                        cmd3.Parameters.AddWithValue("@ChargeSetup_CreateUser", createuser);
                        // The time just stored in Session["cdate"].
                        cmd3.Parameters.AddWithValue("@ChargeSetup_CreateDateTime", createdate);


                        // For segments whose name contains "COMM" or "CDX", the Ctt basis and
                        // scheme are sent from their editors. The STT basis and group are sent as
                        // a single space. Every other segment gets the reverse: STT comes from its
                        // editors, and the two Ctt parameters are sent as empty strings. Both
                        // branches must add all four parameters, because the procedure receives
                        // every one of them on each call.
                        if (Segment.Contains("COMM") || Segment.Contains("CDX"))
                        {
                            // The Ctt basis uses the same fallback as the other bases on insert: 1
                            // for "Exclusive" and 2 for anything else.
                            if (ddlCttbasis.SelectedItem != null)
                            {
                                // Ctt basis from the selection. The fallback codes are described
                                // above.
                                cmd3.Parameters.AddWithValue("@ChargeSetup_CttBasis", ddlCttbasis.Value);
                            }
                            else if (ddlCttbasis.Value.ToString().Trim() == "Exclusive")
                            {
                                cmd3.Parameters.AddWithValue("@ChargeSetup_CttBasis", 1);
                            }
                            else
                            {
                                cmd3.Parameters.AddWithValue("@ChargeSetup_CttBasis", 2);
                            }

                            // Ctt group: the selected item's Value, or a single space.
                            if (ddlCttScheme.SelectedItem != null)
                            {
                                cmd3.Parameters.AddWithValue("@ChargeSetup_CttSchemeGroup", ddlCttScheme.SelectedItem.Value);
                            }
                            else
                            {
                                cmd3.Parameters.AddWithValue("@ChargeSetup_CttSchemeGroup", " ");
                            }

                            // These two STT parameters are sent as a single-space string, not as
                            // SqlInt16.Null, even though the basis is numeric everywhere else.
                            cmd3.Parameters.AddWithValue("@ChargeSetup_STTBasis", " ");
                            cmd3.Parameters.AddWithValue("@ChargeSetup_STTGroup", " ");
                        }

                        else
                        {
                            // For segments other than COMM or CDX, the STT basis falls back to 1
                            // for "Exclusive" and 2 otherwise when nothing is selected.
                            if (ddlsttbasis.SelectedItem != null)
                            {
                                // STT basis from the selection, with the fallback described above.
                                cmd3.Parameters.AddWithValue("@ChargeSetup_STTBasis", ddlsttbasis.Value);
                            }
                            else if (ddlsttbasis.Value.ToString().Trim() == "Exclusive")
                            {
                                cmd3.Parameters.AddWithValue("@ChargeSetup_STTBasis", 1);
                            }
                            else
                            {
                                cmd3.Parameters.AddWithValue("@ChargeSetup_STTBasis", 2);
                            }

                            if (ddlsttscheme.SelectedItem != null)
                            {
                                // STT group: the selected item's Value, or a single space.
                                cmd3.Parameters.AddWithValue("@ChargeSetup_STTGroup", ddlsttscheme.SelectedItem.Value);
                            }
                            else
                            {
                                cmd3.Parameters.AddWithValue("@ChargeSetup_STTGroup", " ");
                            }
                            // In this branch the Ctt parameters are empty strings, not a single
                            // space and not null.
                            cmd3.Parameters.AddWithValue("@ChargeSetup_CttBasis", "");
                            cmd3.Parameters.AddWithValue("@ChargeSetup_CttSchemeGroup", "");
                        }

                        // On insert, RMS follows the same rule as on update: only "COMM" segments
                        // read the editors, while CDX does not.
                        if (Segment.Contains("COMM"))
                        {
                            // RMS basis: Value or null.
                            if (ddlrmsbasic.SelectedItem != null)
                            {
                                cmd3.Parameters.AddWithValue("@ChargeSetup_RMSBasis", ddlrmsbasic.Value);
                            }
                            else
                            {
                                cmd3.Parameters.AddWithValue("@ChargeSetup_RMSBasis", System.Data.SqlTypes.SqlInt16.Null);
                            }
                            // RMS group: the selected item's Value, or a single space.
                            if (ddlrmsScheme.SelectedItem != null)
                            {
                                cmd3.Parameters.AddWithValue("@ChargeSetup_RMSGroup", ddlrmsScheme.SelectedItem.Value);
                            }
                            else
                            {
                                cmd3.Parameters.AddWithValue("@ChargeSetup_RMSGroup", " ");
                            }
                        }
                        else
                        {
                            cmd3.Parameters.AddWithValue("@ChargeSetup_RMSBasis", System.Data.SqlTypes.SqlInt16.Null);
                            cmd3.Parameters.AddWithValue("@ChargeSetup_RMSGroup", " ");
                        }



                        // The exchange fee block matches the update path: the listed segments read
                        // the editors, and all others send a null basis and a single-space group.
                        if (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 15 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 30
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 33
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 34
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 35
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 38
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 39
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 40
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 42
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 43
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 44
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 45
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 46
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 47
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 48
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 49
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 50
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 51
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 52 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 53
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 54 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 55 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 56
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 57 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 58
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 59 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 60
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 61 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 62 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 65
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 66 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 67
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 68
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 69
                       )
                        {
                            // The list above includes 52 and 54, so on insert those two segments
                            // read the exchange fee editors.
                            if (ddlExchangeFeebasic.SelectedItem != null)
                            {
                                cmd3.Parameters.AddWithValue("@ChargeSetup_ExchangeFeeBasis", ddlExchangeFeebasic.Value);
                            }
                            else
                            {
                                cmd3.Parameters.AddWithValue("@ChargeSetup_ExchangeFeeBasis", System.Data.SqlTypes.SqlInt16.Null);
                            }
                            // Exchange fee group: the selected item's Value, or a single space.
                            if (ddlExchangeFeeScheme.SelectedItem != null)
                            {
                                cmd3.Parameters.AddWithValue("@ChargeSetup_ExchangeFeeGroup", ddlExchangeFeeScheme.SelectedItem.Value);
                            }
                            else
                            {
                                cmd3.Parameters.AddWithValue("@ChargeSetup_ExchangeFeeGroup", " ");
                            }
                        }
                        else
                        {
                            cmd3.Parameters.AddWithValue("@ChargeSetup_ExchangeFeeBasis", System.Data.SqlTypes.SqlInt16.Null);
                            cmd3.Parameters.AddWithValue("@ChargeSetup_ExchangeFeeGroup", " ");
                        }


                        // The trading fee set, which on insert also includes 52 and 54.
                        if (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 15 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 30
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 33
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 34
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 35
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 38
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 39
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 40
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 42
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 43
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 44
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 45
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 46
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 47
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 48
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 49
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 50
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 51
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 52 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 53
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 54 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 55 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 56
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 57 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 58
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 59 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 60
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 61 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 62 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 65
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 66 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 67
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 68
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 69
                       )
                        {
                            // Trading fee basis: Value or null.
                            if (ddlTradingFeebasic.SelectedItem != null)
                            {
                                cmd3.Parameters.AddWithValue("@ChargeSetup_TradingFeeBasis", ddlTradingFeebasic.Value);
                            }
                            else
                            {
                                cmd3.Parameters.AddWithValue("@ChargeSetup_TradingFeeBasis", System.Data.SqlTypes.SqlInt16.Null);
                            }
                            if (ddlTradingFeeScheme.SelectedItem != null)
                            {
                                cmd3.Parameters.AddWithValue("@ChargeSetup_TradingFeeGroup", ddlTradingFeeScheme.SelectedItem.Value);
                            }
                            else
                            {
                                cmd3.Parameters.AddWithValue("@ChargeSetup_TradingFeeGroup", " ");
                            }
                        }
                        else
                        {
                            cmd3.Parameters.AddWithValue("@ChargeSetup_TradingFeeBasis", System.Data.SqlTypes.SqlInt16.Null);
                            cmd3.Parameters.AddWithValue("@ChargeSetup_TradingFeeGroup", " ");
                        }


                        // The clearing fee set, which on insert also includes 52 and 54.
                        if (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 15 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 30
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 33
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 34
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 35
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 38
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 39
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 40
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 42
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 43
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 44
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 45
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 46
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 47
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 48
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 49
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 50
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 51
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 52 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 53
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 54 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 55 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 56
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 57 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 58
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 59 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 60
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 61 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 62 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 65
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 66 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 67
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 68
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 69
                       )
                        {
                            // Clearing fee basis: Value or null.
                            if (ddlClearingFeebasic.SelectedItem != null)
                            {
                                cmd3.Parameters.AddWithValue("@ChargeSetup_ClearingFeeBasis", ddlClearingFeebasic.Value);
                            }
                            else
                            {
                                cmd3.Parameters.AddWithValue("@ChargeSetup_ClearingFeeBasis", System.Data.SqlTypes.SqlInt16.Null);
                            }
                            if (ddlClearingFeeScheme.SelectedItem != null)
                            {
                                cmd3.Parameters.AddWithValue("@ChargeSetup_ClearingFeeGroup", ddlClearingFeeScheme.SelectedItem.Value);
                            }
                            else
                            {
                                cmd3.Parameters.AddWithValue("@ChargeSetup_ClearingFeeGroup", " ");
                            }
                        }
                        else
                        {
                            cmd3.Parameters.AddWithValue("@ChargeSetup_ClearingFeeBasis", System.Data.SqlTypes.SqlInt16.Null);
                            cmd3.Parameters.AddWithValue("@ChargeSetup_ClearingFeeGroup", " ");
                        }


                        // The settlement fee set, which on insert also includes 52 and 54.
                        if (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 15 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 30
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 33
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 34
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 35
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 38
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 39
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 40
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 42
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 43
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 44
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 45
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 46
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 47
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 48
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 49
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 50
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 51
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 52 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 53
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 54 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 55 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 56
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 57 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 58
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 59 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 60
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 61 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 62 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 65
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 66 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 67
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 68
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 69
                       )
                        {
                            // Settlement fee basis: Value or null.
                            if (ddlSettlementFeebasic.SelectedItem != null)
                            {
                                cmd3.Parameters.AddWithValue("@ChargeSetup_SettlementFeeBasis", ddlSettlementFeebasic.Value);
                            }
                            else
                            {
                                cmd3.Parameters.AddWithValue("@ChargeSetup_SettlementFeeBasis", System.Data.SqlTypes.SqlInt16.Null);
                            }
                            if (ddlSettlementFeeScheme.SelectedItem != null)
                            {
                                cmd3.Parameters.AddWithValue("@ChargeSetup_SettlementFeeGroup", ddlSettlementFeeScheme.SelectedItem.Value);
                            }
                            else
                            {
                                cmd3.Parameters.AddWithValue("@ChargeSetup_SettlementFeeGroup", " ");
                            }
                        }
                        else
                        {
                            cmd3.Parameters.AddWithValue("@ChargeSetup_SettlementFeeBasis", System.Data.SqlTypes.SqlInt16.Null);
                            cmd3.Parameters.AddWithValue("@ChargeSetup_SettlementFeeGroup", " ");
                        }



                        // As in the update path, this set also includes 52 and 54, which the other
                        // fee sets do not.
                        if (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 15 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 30
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 33
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 34
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 35
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 38
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 39
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 40
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 42
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 43
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 44
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 45
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 46
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 47
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 48
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 49
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 50
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 51
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 52 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 53
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 54 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 55 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 56
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 57 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 58
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 59 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 60
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 61 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 62 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 65
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 66 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 67
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 68
                               || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 69
                       )
                        {
                            // Trade incentive basis: Value or null.
                            if (ddlTradeIncentivebasic.SelectedItem != null)
                            {
                                cmd3.Parameters.AddWithValue("@ChargeSetup_TradeIncentiveBasis", ddlTradeIncentivebasic.Value);
                            }
                            else
                            {
                                cmd3.Parameters.AddWithValue("@ChargeSetup_TradeIncentiveBasis", System.Data.SqlTypes.SqlInt16.Null);
                            }
                            if (ddlTradeIncentiveScheme.SelectedItem != null)
                            {
                                cmd3.Parameters.AddWithValue("@ChargeSetup_TradeIncentiveGroup", ddlTradeIncentiveScheme.SelectedItem.Value);
                            }
                            else
                            {
                                cmd3.Parameters.AddWithValue("@ChargeSetup_TradeIncentiveGroup", " ");
                            }
                        }
                        else
                        {
                            cmd3.Parameters.AddWithValue("@ChargeSetup_TradeIncentiveBasis", System.Data.SqlTypes.SqlInt16.Null);
                            cmd3.Parameters.AddWithValue("@ChargeSetup_TradeIncentiveGroup", " ");
                        }

                        // Parsed again from the session; this is the same number that chose the
                        // fee blocks above.
                        cmd3.Parameters.AddWithValue("@ChargeSetup_PageSegment", Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()));

                        // The segment text is added last, after all charge parameters.
                        cmd3.Parameters.AddWithValue("@ChargeSetup_segment", Segment);

                        // The connection is opened only after every parameter is in place. If the
                        // call throws, control goes to the catch and the tab change is skipped.
                        con3.Open();
                        // The row count is not read. An exception goes to the catch below.
                        cmd3.ExecuteNonQuery();

                        // Closes the connection before the using block ends.
                        con3.Close();
                    }
                }
                // The tabs are switched on only after the insert has run, so a failed save leaves
                // them as they were.
                TabVisibility("on");

                // This alert uses a different script key from the update alert, so the two
                // registrations never collide.
                ClientScript.RegisterStartupScript(GetType(), "JScript15", "<script language='javascript'>alert('Successfully Saved');</script>");
            }
            catch (Exception ex)
            {
                // JavaScriptStringEncode escapes quotes and line breaks, so a message such as a
                // database error text stays inside the single-quoted alert argument.
                ClientScript.RegisterStartupScript(GetType(), "JScriptError", "<script language='javascript'>alert('" + HttpUtility.JavaScriptStringEncode(ex.Message) + "');</script>");
            }
        }
    }
}
