using System;
using System.Configuration;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using DevExpress.Web.ASPxGridView;
using DevExpress.Web.ASPxClasses;
using DServices;
using System.Data.SqlClient;
using EntityLayer.CommonELS;
using DevExpress.Data;
using System.Data.OleDb;

public partial class management_BrkCharges_dgcx : System.Web.UI.Page
{
    DBEngine oDBEngine = new DBEngine(System.Configuration.ConfigurationSettings.AppSettings["DBConnectionDefault"]);

    protected void ddlsevicetaxbasis_Callback(object source, DevExpress.Web.ASPxClasses.CallbackEventArgsBase e)
    {
        string grpkey = e.Parameter.ToString();
        string compname = Session["LastCompany"].ToString().Replace("'", "''");
        string ExchSegmentID = null;
        string[,] id = oDBEngine.GetFieldValue("(select A.EXCH_INTERNALID AS SEGMENTID ,isnull((TME.EXH_ShortName + '-' + A.EXCH_SEGMENTID),exch_membershipType) AS EXCHANGENAME from (SELECT TMCE.* FROM TBL_MASTER_COMPANYEXCHANGE AS TMCE WHERE  TMCE.EXCH_COMPID='" + compname + "' ) AS A LEFT OUTER JOIN   TBL_MASTER_EXCHANGE AS TME ON TME.EXH_CNTID=A.EXCH_EXCHID) as D ", "SEGMENTID", " EXCHANGENAME in(select seg_name from tbl_master_segment where seg_id='" + System.Web.HttpContext.Current.Session["userlastsegment"].ToString().Replace("'", "''") + "')", 1);
        if (id[0, 0] != "n")
        {
            ExchSegmentID = id[0, 0].ToString().Replace("'", "''");
        }
        string[,] strDataloadingfrom = oDBEngine.GetFieldValue("Config_BrokerageMain", "BrokerageMain_FromDate", "BrokerageMain_ID='" + Session["KeyVal"].ToString().Replace("'", "''") + "'", 1);
        if (strDataloadingfrom[0, 0] != "n")
        {
            string[,] strData = oDBEngine.GetFieldValue("Config_ServTax", "ServTax_ChargeTo ", "ServTax_DateFrom<='" + strDataloadingfrom[0, 0] + "' and isnull(ServTax_DateTo,'" + strDataloadingfrom[0, 0] + "')>='" + strDataloadingfrom[0, 0] + "' and ltrim(rtrim(ServTax_ChargeGroupID))='" + grpkey.Trim().Replace("'", "''") + "' and ServTax_CompanyID='" + compname + "' and ServTax_ExchangeSegmentID='" + ExchSegmentID + "'", 1);
            if (strData[0, 0] != "n")
            {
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

    protected void ddlsevicetaxbasis_CustomJSProperties(object sender, DevExpress.Web.ASPxClasses.CustomJSPropertiesEventArgs e)
    {
        e.Properties["cpSerTax"] = val + '~' + CliEna;
    }

    protected void ddlsttbasis_Callback(object source, DevExpress.Web.ASPxClasses.CallbackEventArgsBase e)
    {
        string grpkey = e.Parameter.ToString();
        string compname = Session["LastCompany"].ToString().Replace("'", "''");
        string ExchSegmentID = null;
        string[,] id = oDBEngine.GetFieldValue("(select A.EXCH_INTERNALID AS SEGMENTID ,isnull((TME.EXH_ShortName + '-' + A.EXCH_SEGMENTID),exch_membershipType) AS EXCHANGENAME from (SELECT TMCE.* FROM TBL_MASTER_COMPANYEXCHANGE AS TMCE WHERE  TMCE.EXCH_COMPID='" + compname + "' ) AS A LEFT OUTER JOIN   TBL_MASTER_EXCHANGE AS TME ON TME.EXH_CNTID=A.EXCH_EXCHID) as D ", "SEGMENTID", " EXCHANGENAME in(select seg_name from tbl_master_segment where seg_id='" + System.Web.HttpContext.Current.Session["userlastsegment"].ToString().Replace("'", "''") + "')", 1);
        if (id[0, 0] != "n")
        {
            ExchSegmentID = id[0, 0].ToString().Replace("'", "''");
        }
        string[,] strDataloadingfrom = oDBEngine.GetFieldValue("Config_BrokerageMain", "BrokerageMain_FromDate", "BrokerageMain_ID='" + Session["KeyVal"].ToString().Replace("'", "''") + "'", 1);
        if (strDataloadingfrom[0, 0] != "n")
        {
            string[,] strData = oDBEngine.GetFieldValue("Config_STTRates", "STTRates_ApplicableFor ", "STTRates_DateFrom<='" + strDataloadingfrom[0, 0] + "' and isnull(STTRates_DateTo,'" + strDataloadingfrom[0, 0] + "')>='" + strDataloadingfrom[0, 0] + "' and ltrim(rtrim(STTRates_ChargeGroupID))='" + grpkey.Trim().Replace("'", "''") + "' and STTRates_CompanyID='" + compname + "' and STTRates_ExchangeSegmentID='" + ExchSegmentID + "'", 1);
            if (strData[0, 0] != "n")
            {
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
    protected void ddlsttbasis_CustomJSProperties(object sender, DevExpress.Web.ASPxClasses.CustomJSPropertiesEventArgs e)
    {
        e.Properties["cpSTTTax"] = val + '~' + CliEna;
    }

    protected void ddlstampbasis_Callback(object source, DevExpress.Web.ASPxClasses.CallbackEventArgsBase e)
    {
        string grpkey = e.Parameter.ToString();
        string compname = Session["LastCompany"].ToString().Replace("'", "''");
        string ExchSegmentID = null;
        string[,] id = oDBEngine.GetFieldValue("(select A.EXCH_INTERNALID AS SEGMENTID ,isnull((TME.EXH_ShortName + '-' + A.EXCH_SEGMENTID),exch_membershipType) AS EXCHANGENAME from (SELECT TMCE.* FROM TBL_MASTER_COMPANYEXCHANGE AS TMCE WHERE  TMCE.EXCH_COMPID='" + compname + "' ) AS A LEFT OUTER JOIN   TBL_MASTER_EXCHANGE AS TME ON TME.EXH_CNTID=A.EXCH_EXCHID) as D ", "SEGMENTID", " EXCHANGENAME in(select seg_name from tbl_master_segment where seg_id='" + System.Web.HttpContext.Current.Session["userlastsegment"].ToString().Replace("'", "''") + "')", 1);
        if (id[0, 0] != "n")
        {
            ExchSegmentID = id[0, 0].ToString().Replace("'", "''");
        }
        string[,] strDataloadingfrom = oDBEngine.GetFieldValue("Config_BrokerageMain", "BrokerageMain_FromDate", "BrokerageMain_ID='" + Session["KeyVal"].ToString().Replace("'", "''") + "'", 1);
        if (strDataloadingfrom[0, 0] != "n")
        {
            string[,] strData = oDBEngine.GetFieldValue("Config_StampDuty", "StampDuty_ApplicableFor", "StampDuty_DateFrom<='" + strDataloadingfrom[0, 0] + "' and isnull(StampDuty_DateTo,'" + strDataloadingfrom[0, 0] + "')>='" + strDataloadingfrom[0, 0] + "' and ltrim(rtrim(StampDuty_ChargeGroupID))='" + grpkey.Trim().Replace("'", "''") + "' and StampDuty_CompanyID='" + compname + "' and StampDuty_ExchangeSegmentID='" + ExchSegmentID + "'", 1);
            if (strData[0, 0] != "n")
            {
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
    protected void ddlstampbasis_CustomJSProperties(object sender, DevExpress.Web.ASPxClasses.CustomJSPropertiesEventArgs e)
    {
        e.Properties["cpSDuty"] = val + '~' + CliEna;
    }
    protected void ddldematbasis_Callback(object source, DevExpress.Web.ASPxClasses.CallbackEventArgsBase e)
    {
        string grpkey = e.Parameter.ToString();
        string compname = Session["LastCompany"].ToString().Replace("'", "''");
        string ExchSegmentID = null;
        string[,] id = oDBEngine.GetFieldValue("(select A.EXCH_INTERNALID AS SEGMENTID ,isnull((TME.EXH_ShortName + '-' + A.EXCH_SEGMENTID),exch_membershipType) AS EXCHANGENAME from (SELECT TMCE.* FROM TBL_MASTER_COMPANYEXCHANGE AS TMCE WHERE  TMCE.EXCH_COMPID='" + compname + "' ) AS A LEFT OUTER JOIN   TBL_MASTER_EXCHANGE AS TME ON TME.EXH_CNTID=A.EXCH_EXCHID) as D ", "SEGMENTID", " EXCHANGENAME in(select seg_name from tbl_master_segment where seg_id='" + System.Web.HttpContext.Current.Session["userlastsegment"].ToString().Replace("'", "''") + "')", 1);
        if (id[0, 0] != "n")
        {
            ExchSegmentID = id[0, 0].ToString().Replace("'", "''");
        }
        string[,] strDataloadingfrom = oDBEngine.GetFieldValue("Config_BrokerageMain", "BrokerageMain_FromDate", "BrokerageMain_ID='" + Session["KeyVal"].ToString().Replace("'", "''") + "'", 1);
        if (strDataloadingfrom[0, 0] != "n")
        {
            string[,] strData = oDBEngine.GetFieldValue("Config_DematCharges", "DematCharges_ApplicableFor", "DematCharges_DateFrom<='" + strDataloadingfrom[0, 0] + "' and isnull(DematCharges_DateTo,'" + strDataloadingfrom[0, 0] + "')>='" + strDataloadingfrom[0, 0] + "' and ltrim(rtrim(DematCharges_ChargeGroupID))='" + grpkey.Trim().Replace("'", "''") + "' and DematCharges_CompanyID='" + compname + "' and DematCharges_ExchangeSegmentID='" + ExchSegmentID + "'", 1);
            if (strData[0, 0] != "n")
            {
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
    protected void ddldematbasis_CustomJSProperties(object sender, DevExpress.Web.ASPxClasses.CustomJSPropertiesEventArgs e)
    {
        e.Properties["cpDCharge"] = val + '~' + CliEna;
    }
    protected void ddlsebibasis_Callback(object source, DevExpress.Web.ASPxClasses.CallbackEventArgsBase e)
    {
        string grpkey = e.Parameter.ToString();
        string compname = Session["LastCompany"].ToString().Replace("'", "''");
        string ExchSegmentID = null;
        string[,] id = oDBEngine.GetFieldValue("(select A.EXCH_INTERNALID AS SEGMENTID ,isnull((TME.EXH_ShortName + '-' + A.EXCH_SEGMENTID),exch_membershipType) AS EXCHANGENAME from (SELECT TMCE.* FROM TBL_MASTER_COMPANYEXCHANGE AS TMCE WHERE  TMCE.EXCH_COMPID='" + compname + "' ) AS A LEFT OUTER JOIN   TBL_MASTER_EXCHANGE AS TME ON TME.EXH_CNTID=A.EXCH_EXCHID) as D ", "SEGMENTID", " EXCHANGENAME in(select seg_name from tbl_master_segment where seg_id='" + System.Web.HttpContext.Current.Session["userlastsegment"].ToString().Replace("'", "''") + "')", 1);
        if (id[0, 0] != "n")
        {
            ExchSegmentID = id[0, 0].ToString().Replace("'", "''");
        }
        string[,] strDataloadingfrom = oDBEngine.GetFieldValue("Config_BrokerageMain", "BrokerageMain_FromDate", "BrokerageMain_ID='" + Session["KeyVal"].ToString().Replace("'", "''") + "'", 1);
        if (strDataloadingfrom[0, 0] != "n")
        {
            string[,] strData = oDBEngine.GetFieldValue("Config_SebiFee", "SebiFee_ApplicableFor ", "SebiFee_DateFrom<='" + strDataloadingfrom[0, 0] + "' and isnull(SebiFee_DateTo,'" + strDataloadingfrom[0, 0] + "')>='" + strDataloadingfrom[0, 0] + "' and ltrim(rtrim(SebiFee_ChargeGroupID))='" + grpkey.Trim().Replace("'", "''") + "' and SebiFee_CompanyID='" + compname + "' and SebiFee_ExchangeSegmentID='" + ExchSegmentID + "'", 1);
            if (strData[0, 0] != "n")
            {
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
    protected void ddlsebibasis_CustomJSProperties(object sender, DevExpress.Web.ASPxClasses.CustomJSPropertiesEventArgs e)
    {
        e.Properties["cpSebiFee"] = val + '~' + CliEna;
    }
    protected void ddlCttbasis_Callback(object source, DevExpress.Web.ASPxClasses.CallbackEventArgsBase e)
    {
        string grpkey = e.Parameter.ToString();
        string compname = Session["LastCompany"].ToString().Replace("'", "''");
        string ExchSegmentID = null;
        string[,] id = oDBEngine.GetFieldValue("(select A.EXCH_INTERNALID AS SEGMENTID ,isnull((TME.EXH_ShortName + '-' + A.EXCH_SEGMENTID),exch_membershipType) AS EXCHANGENAME from (SELECT TMCE.* FROM TBL_MASTER_COMPANYEXCHANGE AS TMCE WHERE  TMCE.EXCH_COMPID='" + compname + "' ) AS A LEFT OUTER JOIN   TBL_MASTER_EXCHANGE AS TME ON TME.EXH_CNTID=A.EXCH_EXCHID) as D ", "SEGMENTID", " EXCHANGENAME in(select seg_name from tbl_master_segment where seg_id='" + System.Web.HttpContext.Current.Session["userlastsegment"].ToString().Replace("'", "''") + "')", 1);
        if (id[0, 0] != "n")
        {
            ExchSegmentID = id[0, 0].ToString().Replace("'", "''");
        }
        string[,] strDataloadingfrom = oDBEngine.GetFieldValue("Config_BrokerageMain", "BrokerageMain_FromDate", "BrokerageMain_ID='" + Session["KeyVal"].ToString().Replace("'", "''") + "'", 1);
        if (strDataloadingfrom[0, 0] != "n")
        {
            string[,] strData = oDBEngine.GetFieldValue("Config_CTTRates", "CTTRates_ApplicableFor ", "CTTRates_DateFrom<='" + strDataloadingfrom[0, 0] + "' and isnull(CTTRates_DateTo,'" + strDataloadingfrom[0, 0] + "')>='" + strDataloadingfrom[0, 0] + "' and ltrim(rtrim(CTTRates_ChargeGroupID))='" + grpkey.Trim().Replace("'", "''") + "' and CTTRates_CompanyID='" + compname + "' and CTTRates_ExchangeSegmentID='" + ExchSegmentID + "'", 1);
            if (strData[0, 0] != "n")
            {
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
    protected void ddlCttbasis_CustomJSProperties(object sender, DevExpress.Web.ASPxClasses.CustomJSPropertiesEventArgs e)
    {
        e.Properties["cpCttCharge"] = val + '~' + CliEna;
    }
    protected void ddlrmsbasic_Callback(object source, DevExpress.Web.ASPxClasses.CallbackEventArgsBase e)
    {
        string grpkey = e.Parameter.ToString();
        string compname = Session["LastCompany"].ToString().Replace("'", "''");
        string ExchSegmentID = null;
        string[,] id = oDBEngine.GetFieldValue("(select A.EXCH_INTERNALID AS SEGMENTID ,isnull((TME.EXH_ShortName + '-' + A.EXCH_SEGMENTID),exch_membershipType) AS EXCHANGENAME from (SELECT TMCE.* FROM TBL_MASTER_COMPANYEXCHANGE AS TMCE WHERE  TMCE.EXCH_COMPID='" + compname + "' ) AS A LEFT OUTER JOIN   TBL_MASTER_EXCHANGE AS TME ON TME.EXH_CNTID=A.EXCH_EXCHID) as D ", "SEGMENTID", " EXCHANGENAME in(select seg_name from tbl_master_segment where seg_id='" + System.Web.HttpContext.Current.Session["userlastsegment"].ToString().Replace("'", "''") + "')", 1);
        if (id[0, 0] != "n")
        {
            ExchSegmentID = id[0, 0].ToString().Replace("'", "''");
        }
        string[,] strDataloadingfrom = oDBEngine.GetFieldValue("Config_BrokerageMain", "BrokerageMain_FromDate", "BrokerageMain_ID='" + Session["KeyVal"].ToString().Replace("'", "''") + "'", 1);
        if (strDataloadingfrom[0, 0] != "n")
        {
            string[,] strData = oDBEngine.GetFieldValue("Config_RMSFee", "RMSFee_ApplicableFor ", "RMSFee_DateFrom<='" + strDataloadingfrom[0, 0] + "' and isnull(RMSFee_DateTo,'" + strDataloadingfrom[0, 0] + "')>='" + strDataloadingfrom[0, 0] + "' and ltrim(rtrim(RMSFee_ChargeGroup))='" + grpkey.Trim().Replace("'", "''") + "' and RMSFee_CompanyID='" + compname + "' and RMSFee_SegmentID='" + ExchSegmentID + "'", 1);
            if (strData[0, 0] != "n")
            {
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
    protected void ddlrmsbasic_CustomJSProperties(object sender, DevExpress.Web.ASPxClasses.CustomJSPropertiesEventArgs e)
    {
        e.Properties["cprmsCharge"] = val + '~' + CliEna;
    }
    protected void ddlExchangeFeebasic_Callback(object source, DevExpress.Web.ASPxClasses.CallbackEventArgsBase e)
    {
        string grpkey = e.Parameter.ToString();
        string compname = Session["LastCompany"].ToString().Replace("'", "''");
        string ExchSegmentID = null;
        string[,] id = oDBEngine.GetFieldValue("(select A.EXCH_INTERNALID AS SEGMENTID ,isnull((TME.EXH_ShortName + '-' + A.EXCH_SEGMENTID),exch_membershipType) AS EXCHANGENAME from (SELECT TMCE.* FROM TBL_MASTER_COMPANYEXCHANGE AS TMCE WHERE  TMCE.EXCH_COMPID='" + compname + "' ) AS A LEFT OUTER JOIN   TBL_MASTER_EXCHANGE AS TME ON TME.EXH_CNTID=A.EXCH_EXCHID) as D ", "SEGMENTID", " EXCHANGENAME in(select seg_name from tbl_master_segment where seg_id='" + System.Web.HttpContext.Current.Session["userlastsegment"].ToString().Replace("'", "''") + "')", 1);
        if (id[0, 0] != "n")
        {
            ExchSegmentID = id[0, 0].ToString().Replace("'", "''");
        }
        string[,] strDataloadingfrom = oDBEngine.GetFieldValue("Config_BrokerageMain", "BrokerageMain_FromDate", "BrokerageMain_ID='" + Session["KeyVal"].ToString().Replace("'", "''") + "'", 1);
        if (strDataloadingfrom[0, 0] != "n")
        {
            val = "2";
            CliEna = "1";
        }
    }
    protected void ddlExchangeFeebasic_CustomJSProperties(object sender, DevExpress.Web.ASPxClasses.CustomJSPropertiesEventArgs e)
    {
        e.Properties["cpexchangeCharge"] = val + '~' + CliEna;
    }
    protected void ddlTradingFeebasic_Callback(object source, DevExpress.Web.ASPxClasses.CallbackEventArgsBase e)
    {
        string grpkey = e.Parameter.ToString();
        string compname = Session["LastCompany"].ToString().Replace("'", "''");
        string ExchSegmentID = null;
        string[,] id = oDBEngine.GetFieldValue("(select A.EXCH_INTERNALID AS SEGMENTID ,isnull((TME.EXH_ShortName + '-' + A.EXCH_SEGMENTID),exch_membershipType) AS EXCHANGENAME from (SELECT TMCE.* FROM TBL_MASTER_COMPANYEXCHANGE AS TMCE WHERE  TMCE.EXCH_COMPID='" + compname + "' ) AS A LEFT OUTER JOIN   TBL_MASTER_EXCHANGE AS TME ON TME.EXH_CNTID=A.EXCH_EXCHID) as D ", "SEGMENTID", " EXCHANGENAME in(select seg_name from tbl_master_segment where seg_id='" + System.Web.HttpContext.Current.Session["userlastsegment"].ToString().Replace("'", "''") + "')", 1);
        if (id[0, 0] != "n")
        {
            ExchSegmentID = id[0, 0].ToString().Replace("'", "''");
        }
        string[,] strDataloadingfrom = oDBEngine.GetFieldValue("Config_BrokerageMain", "BrokerageMain_FromDate", "BrokerageMain_ID='" + Session["KeyVal"].ToString().Replace("'", "''") + "'", 1);
        if (strDataloadingfrom[0, 0] != "n")
        {
            val = "2";
            CliEna = "1";
        }
    }
    protected void ddlTradingFeebasic_CustomJSProperties(object sender, DevExpress.Web.ASPxClasses.CustomJSPropertiesEventArgs e)
    {
        e.Properties["cpTradingCharge"] = val + '~' + CliEna;
    }
    protected void ddlClearingFeebasic_Callback(object source, DevExpress.Web.ASPxClasses.CallbackEventArgsBase e)
    {
        string grpkey = e.Parameter.ToString();
        string compname = Session["LastCompany"].ToString().Replace("'", "''");
        string ExchSegmentID = null;
        string[,] id = oDBEngine.GetFieldValue("(select A.EXCH_INTERNALID AS SEGMENTID ,isnull((TME.EXH_ShortName + '-' + A.EXCH_SEGMENTID),exch_membershipType) AS EXCHANGENAME from (SELECT TMCE.* FROM TBL_MASTER_COMPANYEXCHANGE AS TMCE WHERE  TMCE.EXCH_COMPID='" + compname + "' ) AS A LEFT OUTER JOIN   TBL_MASTER_EXCHANGE AS TME ON TME.EXH_CNTID=A.EXCH_EXCHID) as D ", "SEGMENTID", " EXCHANGENAME in(select seg_name from tbl_master_segment where seg_id='" + System.Web.HttpContext.Current.Session["userlastsegment"].ToString().Replace("'", "''") + "')", 1);
        if (id[0, 0] != "n")
        {
            ExchSegmentID = id[0, 0].ToString().Replace("'", "''");
        }
        string[,] strDataloadingfrom = oDBEngine.GetFieldValue("Config_BrokerageMain", "BrokerageMain_FromDate", "BrokerageMain_ID='" + Session["KeyVal"].ToString().Replace("'", "''") + "'", 1);
        if (strDataloadingfrom[0, 0] != "n")
        {
            val = "2";
            CliEna = "1";
        }
    }
    protected void ddlClearingFeebasic_CustomJSProperties(object sender, DevExpress.Web.ASPxClasses.CustomJSPropertiesEventArgs e)
    {
        e.Properties["cpClearingFee"] = val + '~' + CliEna;
    }
    protected void ddlSettlementFeebasic_Callback(object source, DevExpress.Web.ASPxClasses.CallbackEventArgsBase e)
    {
        string grpkey = e.Parameter.ToString();
        string compname = Session["LastCompany"].ToString().Replace("'", "''");
        string ExchSegmentID = null;
        string[,] id = oDBEngine.GetFieldValue("(select A.EXCH_INTERNALID AS SEGMENTID ,isnull((TME.EXH_ShortName + '-' + A.EXCH_SEGMENTID),exch_membershipType) AS EXCHANGENAME from (SELECT TMCE.* FROM TBL_MASTER_COMPANYEXCHANGE AS TMCE WHERE  TMCE.EXCH_COMPID='" + compname + "' ) AS A LEFT OUTER JOIN   TBL_MASTER_EXCHANGE AS TME ON TME.EXH_CNTID=A.EXCH_EXCHID) as D ", "SEGMENTID", " EXCHANGENAME in(select seg_name from tbl_master_segment where seg_id='" + System.Web.HttpContext.Current.Session["userlastsegment"].ToString().Replace("'", "''") + "')", 1);
        if (id[0, 0] != "n")
        {
            ExchSegmentID = id[0, 0].ToString().Replace("'", "''");
        }
        string[,] strDataloadingfrom = oDBEngine.GetFieldValue("Config_BrokerageMain", "BrokerageMain_FromDate", "BrokerageMain_ID='" + Session["KeyVal"].ToString().Replace("'", "''") + "'", 1);
        if (strDataloadingfrom[0, 0] != "n")
        {
            val = "2";
            CliEna = "1";
        }
    }
    protected void ddlSettlementFeebasic_CustomJSProperties(object sender, DevExpress.Web.ASPxClasses.CustomJSPropertiesEventArgs e)
    {
        e.Properties["cpSettlementFee"] = val + '~' + CliEna;
    }
    protected void ddlTradeIncentivebasic_Callback(object source, DevExpress.Web.ASPxClasses.CallbackEventArgsBase e)
    {
        string grpkey = e.Parameter.ToString();
        string compname = Session["LastCompany"].ToString().Replace("'", "''");
        string ExchSegmentID = null;
        string[,] id = oDBEngine.GetFieldValue("(select A.EXCH_INTERNALID AS SEGMENTID ,isnull((TME.EXH_ShortName + '-' + A.EXCH_SEGMENTID),exch_membershipType) AS EXCHANGENAME from (SELECT TMCE.* FROM TBL_MASTER_COMPANYEXCHANGE AS TMCE WHERE  TMCE.EXCH_COMPID='" + compname + "' ) AS A LEFT OUTER JOIN   TBL_MASTER_EXCHANGE AS TME ON TME.EXH_CNTID=A.EXCH_EXCHID) as D ", "SEGMENTID", " EXCHANGENAME in(select seg_name from tbl_master_segment where seg_id='" + System.Web.HttpContext.Current.Session["userlastsegment"].ToString().Replace("'", "''") + "')", 1);
        if (id[0, 0] != "n")
        {
            ExchSegmentID = id[0, 0].ToString().Replace("'", "''");
        }
        string[,] strDataloadingfrom = oDBEngine.GetFieldValue("Config_BrokerageMain", "BrokerageMain_FromDate", "BrokerageMain_ID='" + Session["KeyVal"].ToString().Replace("'", "''") + "'", 1);
        if (strDataloadingfrom[0, 0] != "n")
        {
            val = "2";
            CliEna = "1";
        }
    }
    protected void ddlTradeIncentivebasic_CustomJSProperties(object sender, DevExpress.Web.ASPxClasses.CustomJSPropertiesEventArgs e)
    {
        e.Properties["cptradeIncentive"] = val + '~' + CliEna;
    }
}
