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
public partial class management_BrkCharges_dgcx : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    protected void ShowForm()
    {

        string id;
        id = Request.QueryString["id"].ToString();
        string LastCompany;
        LastCompany = Session["LastCompany"].ToString();
        string ExchSegment = null;
        string[,] ExchangeName = oDBEngine.GetFieldValue("(select A.EXCH_INTERNALID AS SEGMENTID ,isnull((TME.EXH_ShortName + '-' + A.EXCH_SEGMENTID),exch_membershipType) AS EXCHANGENAME from (SELECT TMCE.* FROM TBL_MASTER_COMPANYEXCHANGE AS TMCE WHERE  TMCE.EXCH_COMPID='" + LastCompany + "' ) AS A LEFT OUTER JOIN   TBL_MASTER_EXCHANGE AS TME ON TME.EXH_CNTID=A.EXCH_EXCHID) as D ", "SEGMENTID", " EXCHANGENAME in(select seg_name from tbl_master_segment where seg_id='" + System.Web.HttpContext.Current.Session["userlastsegment"].ToString() + "')", 1);
       if (ExchangeName[0, 0] != "n")
           {
               ExchSegment = ExchangeName[0, 0].ToString();
        }
        if (id.Contains("ADD"))
        {
            string[] split2;
            string id1;
            id1 = Request.QueryString["id"].ToString();
            char[] splitter = { '/' };
            split2 = id1.Split(splitter);
            k2 = split2[split2.Length - 2];
            k1 = split2[split2.Length - 1];
            hddf1.Value = k1;
            string[,] schemename = oDBEngine.GetFieldValue("Master_ChargeGroup", "(isnull(ChargeGroup_Name,''))+'[' + ChargeGroup_Code+']'as d,ltrim(rtrim(ChargeGroup_Code))", "ChargeGroup_Type='2' and ChargeGroup_IsDefault='yes'", 2);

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


            System.Web.HttpContext.Current.Session["KeyVal"] = 0;
            string[,] BrokerageDate = oDBEngine.GetFieldValue("Config_BrokerageMain", "BrokerageMain_FromDate", "BrokerageMain_ID='" + k1.Replace("'", "''") + "'", 1);

            if (BrokerageDate[0, 0] != "n")
            {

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
                    ddlsebibasis.ClientEnabled = false;
                    ddlsebibasis.Value = "Inclusive";
                }
                else
                {
                    ddlsebibasis.Value = "Not Applicable";
                    ddlsebibasis.ClientEnabled = false;
                }

                string[,] DematCharges = oDBEngine.GetFieldValue("Config_DematCharges", "DematCharges_ApplicableFor", "DematCharges_DateTo is NULL and DematCharges_CompanyID='" + LastCompany + "' and DematCharges_ExchangeSegmentID='" + ExchSegment + "' and ltrim(rtrim(DematCharges_ChargeGroupID))='" + schemename[0, 1] + "'", 1);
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



            TabVisibility("Off");

            createdate = oDBEngine.GetDate().ToString();
            Session["cdate"] = createdate;

            string connectionString = ConfigurationSettings.AppSettings["DBConnectionDefault"];
            SqlConnection myConnection = new SqlConnection(connectionString);

            try
            {
                SqlCommand myCommand = new SqlCommand("BrokerageChargeInsert_dgcx", myConnection);
                myCommand.CommandType = CommandType.StoredProcedure;
                myCommand.Parameters.AddWithValue("@ChargeSetup_MainID", k1);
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
                if (ddlservicetaxscheme.Value != null)
                {
                    myCommand.Parameters.AddWithValue("@ChargeSetup_ServTaxGroup", schemename[0, 1]);

                }
                else
                {
                    myCommand.Parameters.AddWithValue("@ChargeSetup_ServTaxGroup", " ");


                }
                if (ddlstampscheme.Value != null)
                {
                    myCommand.Parameters.AddWithValue("@ChargeSetup_StampDutyGroup", schemename[0, 1]);

                }
                else
                {
                    myCommand.Parameters.AddWithValue("@ChargeSetup_StampDutyGroup", " ");


                }
                if (ddldematscheme.Value != null)
                {
                    myCommand.Parameters.AddWithValue("@ChargeSetup_DematChargeGroup", schemename[0, 1]);

                }
                else
                {
                    myCommand.Parameters.AddWithValue("@ChargeSetup_DematChargeGroupp", " ");

                }
                if (ddlsebischeme.Value != null)
                {
                    myCommand.Parameters.AddWithValue("@ChargeSetup_SEBIFeeGroup", schemename[0, 1]);

                }
                else
                {
                    myCommand.Parameters.AddWithValue("@ChargeSetup_SEBIFeeGroup", " ");
                }
                myCommand.Parameters.AddWithValue("@ChargeSetup_CreateUser", createuser);
                myCommand.Parameters.AddWithValue("@ChargeSetup_CreateDateTime", createdate);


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
                    myCommand.Parameters.AddWithValue("@ChargeSetup_STTGroup", " ");
                    myCommand.Parameters.AddWithValue("@ChargeSetup_STTBasis", "");

                }
                else
                {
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
                    myCommand.Parameters.AddWithValue("@ChargeSetup_CttBasis","");
                    myCommand.Parameters.AddWithValue("@ChargeSetup_CttSchemeGroup", " ");
                }
                
                if (Segment.Contains("COMM"))
                {
                    if (ddlrmsbasic.SelectedItem != null)
                    {
                        myCommand.Parameters.AddWithValue("@ChargeSetup_RMSBasis", ddlrmsbasic.Value);

                    }
                    else
                    {
                        myCommand.Parameters.AddWithValue("@ChargeSetup_RMSBasis", System.Data.SqlTypes.SqlInt16.Null);

                    }
                    if (ddlrmsScheme.SelectedItem != null)
                    {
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

                if ((Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 15) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 30) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 33) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 34) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 35) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 38) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 39) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 40) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 42) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 43) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 44) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 45) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 46) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 47) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 48) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 49) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 50) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 51) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 52) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 53) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 54) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 55) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 56) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 57) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 58) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 59) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 60) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 61) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 62) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 65) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 66) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 67) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 68) || (Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()) == 69))  //This array contains the Segment Ids in dgcx.
                {
                 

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
                    myCommand.Parameters.AddWithValue("@ChargeSetup_ExchangeFeeBasis", System.Data.SqlTypes.SqlInt16.Null);
                }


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

               
                myCommand.Parameters.AddWithValue("@ChargeSetup_PageSegment", Convert.ToInt32(System.Web.HttpContext.Current.Session["userlastsegment"].ToString()));
                myCommand.Parameters.AddWithValue("@ChargeSetup_segment", Segment);
                myConnection.Open();
                myCommand.ExecuteNonQuery();
                myConnection.Close();
                Response.Redirect("BrkMain_dgcx.aspx?id=" + System.Web.HttpContext.Current.Session["KeyVal1"], false);
            }
            finally
            {
                myConnection.Dispose();
            }
        }
        else
        {
            if (Request.QueryString["id"] != null)
            {
                if (Request.QueryString["id"].ToString() == "")
                {
                    ID = int.Parse(Session["KeyVal"].ToString());
                }
                else
                {
                    ID = int.Parse(Request.QueryString["id"].ToString());
                }
                System.Web.HttpContext.Current.Session["KeyVal"] = ID;
            }

            DataTable DT = oDBEngine.GetDataTable("Config_ChargeSetup", "ChargeSetup_ChargeType,ChargeSetup_ChargeBasis,ChargeSetup_ChargeGroup", " ChargeSetup_MainID='" + ID + "'");

            if (DT.Rows.Count > 0)
            {

                for (int k = 0; k < DT.Rows.Count; k++)
                {
                    
                    if (DT.Rows[k][0].ToString() == "ST")
                    {
                        ddlsevicetaxbasis.Value = DT.Rows[k][1].ToString();

                        string[,] str = oDBEngine.GetFieldValue("Master_ChargeGroup", "(isnull(ChargeGroup_Name,''))+'[' + ChargeGroup_Code+']'as d", "ChargeGroup_Type='2' and ChargeGroup_Code='" + DT.Rows[k][2] + "'", 1);
                        ddlservicetaxscheme.Value = str[0, 0];
                    }
                    if (DT.Rows[k][0].ToString() == "SX")
                    {
                        ddlsttbasis.Value = DT.Rows[k][1].ToString();
                        string[,] schemename = oDBEngine.GetFieldValue("Master_ChargeGroup", "(isnull(ChargeGroup_Name,''))+'[' + ChargeGroup_Code+']'as d", "ChargeGroup_Type='2' and ChargeGroup_Code='" + DT.Rows[k][2] + "'", 1);
                        ddlsttscheme.Value = schemename[0, 0];

                    }

                    if (DT.Rows[k][0].ToString() == "SD")
                    {
                        ddlstampbasis.Value = DT.Rows[k][1].ToString();

                        string[,] str1 = oDBEngine.GetFieldValue("Master_ChargeGroup", "(isnull(ChargeGroup_Name,''))+'[' + ChargeGroup_Code+']'as d", "ChargeGroup_Type='2' and ChargeGroup_Code='" + DT.Rows[k][2] + "'", 1);
                        ddlstampscheme.Value = str1[0, 0];

                    }
                    if (DT.Rows[k][0].ToString() == "DM")
                    {
                        ddldematbasis.Value = DT.Rows[k][1].ToString();

                        string[,] str1 = oDBEngine.GetFieldValue("Master_ChargeGroup", "(isnull(ChargeGroup_Name,''))+'[' + ChargeGroup_Code+']'as d", "ChargeGroup_Type='2' and ChargeGroup_Code='" + DT.Rows[k][2] + "'", 1);
                        ddldematscheme.Value = str1[0, 0];

                    }
                    if (DT.Rows[k][0].ToString() == "SF")
                    {
                        ddlsebibasis.Value = DT.Rows[k][1].ToString();

                        string[,] str1 = oDBEngine.GetFieldValue("Master_ChargeGroup", "(isnull(ChargeGroup_Name,''))+'[' + ChargeGroup_Code+']'as d", "ChargeGroup_Type='2' and ChargeGroup_Code='" + DT.Rows[k][2] + "'", 1);
                        ddlsebischeme.Value = str1[0, 0];

                    }

                    if (DT.Rows[k][0].ToString() == "CT")
                    {
                        ddlCttbasis.Value = DT.Rows[k][1].ToString();

                        string[,] Ctt = oDBEngine.GetFieldValue("Master_ChargeGroup", "(isnull(ChargeGroup_Name,''))+'[' + ChargeGroup_Code+']'as d", "ChargeGroup_Type='2' and ChargeGroup_Code='" + DT.Rows[k][2] + "'", 1);
                        ddlCttScheme.Value = Ctt[0, 0];
                    }
                    if (DT.Rows[k][0].ToString() == "RM")
                    {
                        ddlrmsbasic.Value = DT.Rows[k][1].ToString();

                        string[,] Ctt = oDBEngine.GetFieldValue("Master_ChargeGroup", "(isnull(ChargeGroup_Name,''))+'[' + ChargeGroup_Code+']'as d", "ChargeGroup_Type='2' and ChargeGroup_Code='" + DT.Rows[k][2] + "'", 1);
                        ddlrmsScheme.Value = Ctt[0, 0];
                    }

                     
                    if (DT.Rows[k][0].ToString() == "EF")
                    {
                        ddlExchangeFeebasic.Value = DT.Rows[k][1].ToString();

                        string[,] ExchangeFee = oDBEngine.GetFieldValue("Master_ChargeGroup", "(isnull(ChargeGroup_Name,''))+'[' + ChargeGroup_Code+']'as d", "ChargeGroup_Type='2' and ChargeGroup_Code='" + DT.Rows[k][2] + "'", 1);
                        ddlExchangeFeeScheme.Value = ExchangeFee[0, 0];
                    }

                    if (DT.Rows[k][0].ToString() == "TF")
                    {
                        ddlTradingFeebasic.Value = DT.Rows[k][1].ToString();

                        string[,] TradingFee = oDBEngine.GetFieldValue("Master_ChargeGroup", "(isnull(ChargeGroup_Name,''))+'[' + ChargeGroup_Code+']'as d", "ChargeGroup_Type='2' and ChargeGroup_Code='" + DT.Rows[k][2] + "'", 1);
                        ddlTradingFeeScheme.Value = TradingFee[0, 0];
                    }

                    if (DT.Rows[k][0].ToString() == "XC")
                    {
                        ddlClearingFeebasic.Value = DT.Rows[k][1].ToString();

                        string[,] ClearingFee = oDBEngine.GetFieldValue("Master_ChargeGroup", "(isnull(ChargeGroup_Name,''))+'[' + ChargeGroup_Code+']'as d", "ChargeGroup_Type='2' and ChargeGroup_Code='" + DT.Rows[k][2] + "'", 1);
                        ddlClearingFeeScheme.Value = ClearingFee[0, 0];
                    }

                    if (DT.Rows[k][0].ToString() == "XS")
                    {
                        ddlSettlementFeebasic.Value = DT.Rows[k][1].ToString();

                        string[,] SettlementFee = oDBEngine.GetFieldValue("Master_ChargeGroup", "(isnull(ChargeGroup_Name,''))+'[' + ChargeGroup_Code+']'as d", "ChargeGroup_Type='2' and ChargeGroup_Code='" + DT.Rows[k][2] + "'", 1);
                        ddlSettlementFeeScheme.Value = SettlementFee[0, 0];
                    }

                    if (DT.Rows[k][0].ToString() == "TI")
                    {
                        ddlTradeIncentivebasic.Value = DT.Rows[k][1].ToString();

                        string[,] TradeIncentive = oDBEngine.GetFieldValue("Master_ChargeGroup", "(isnull(ChargeGroup_Name,''))+'[' + ChargeGroup_Code+']'as d", "ChargeGroup_Type='2' and ChargeGroup_Code='" + DT.Rows[k][2] + "'", 1);
                        ddlTradeIncentiveScheme.Value = TradeIncentive[0, 0];
                    }


                    }
                
                if (ddlCttbasis.Value == null)
                {
                    ddlCttbasis.Value = "2";
                }
                if (ddlCttScheme.Value == null)
                {
                    ddlCttScheme.Value = "Default Rates[DEFAULT   ]";
                }
                 //For Multiple Exchange Charges

                if (ddlExchangeFeebasic.Value == null)
                {
                    ddlExchangeFeebasic.Value = "2";
                }
                if (ddlExchangeFeeScheme.Value == null)
                {
                    ddlExchangeFeeScheme.Value = "Default Rates[DEFAULT   ]";
                }



                if (ddlTradingFeebasic.Value == null)
                {
                    ddlTradingFeebasic.Value = "2";
                }
                if (ddlTradingFeeScheme.Value == null)
                {
                    ddlTradingFeeScheme.Value = "Default Rates[DEFAULT   ]";
                }



                if (ddlClearingFeeScheme.Value == null)
                {
                    ddlClearingFeeScheme.Value = "Default Rates[DEFAULT   ]";
                }



                if (ddlSettlementFeeScheme.Value == null)
                {
                    ddlSettlementFeeScheme.Value = "Default Rates[DEFAULT   ]";
                }


                if (ddlTradeIncentivebasic.Value == null)
                {
                    ddlTradeIncentivebasic.Value = "2";
                }
                if (ddlTradeIncentiveScheme.Value == null)
                {
                    ddlTradeIncentiveScheme.Value = "Default Rates[DEFAULT   ]";
                }





                string[,] BrokerageDate = oDBEngine.GetFieldValue("Config_BrokerageMain", "BrokerageMain_FromDate", "BrokerageMain_ID='" + Session["KeyVal"].ToString() + "'", 1);

                if (BrokerageDate[0, 0] != "n")
                {
                    for (int kk = 0; kk < DT.Rows.Count; kk++)
                    {
                        if (DT.Rows[kk][0].ToString() == "ST")
                        {
                            string[,] ServTax = oDBEngine.GetFieldValue("Config_ServTax", "ServTax_ChargeTo ", "ServTax_DateFrom<='" + BrokerageDate[0, 0] + "' and isnull(ServTax_DateTo,'" + BrokerageDate[0, 0] + "')>='" + BrokerageDate[0, 0] + "' and ServTax_CompanyID='" + LastCompany + "' and ServTax_ExchangeSegmentID='" + ExchSegment + "' and ServTax_ChargeGroupID='" + DT.Rows[kk][2] + "'", 1);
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

                string[,] schemename = oDBEngine.GetFieldValue("Master_ChargeGroup", "(isnull(ChargeGroup_Name,''))+'[' + ChargeGroup_Code+']'as d,ltrim(rtrim(ChargeGroup_Code))", "ChargeGroup_Type='2' and ChargeGroup_IsDefault='yes'", 2);

                ddlsebischeme.Value = schemename[0, 0];
                ddldematscheme.Value = schemename[0, 0];
                ddlservicetaxscheme.Value = schemename[0, 0];
                ddlstampscheme.Value = schemename[0, 0];
                ddlsttscheme.Value = schemename[0, 0];
                ddlCttScheme.Value = schemename[0, 0];
                ddlrmsScheme.Value = schemename[0, 0];

                System.Web.HttpContext.Current.Session["KeyVal"] = 0;
                string[,] BrokerageDate = oDBEngine.GetFieldValue("Config_BrokerageMain", "BrokerageMain_FromDate", "BrokerageMain_ID='" + Session["KeyVal"].ToString() + "'", 1);
                if (BrokerageDate[0, 0] != "n")
                {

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



              
                TabVisibility("Off");
            }
        }
    }
}
