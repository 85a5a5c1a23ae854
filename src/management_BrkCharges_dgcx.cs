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
using System.Web.SessionState;
using System.Data.SqlClient;


public partial class management_BrkCharges_dgcx : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    /// <summary>
    /// Saves the charge setup for one client. A nonzero Session["KeyVal"] means an existing setup,
    /// which is updated through BrokerageChargeUpdate_dgcx. Zero means a new setup, which is
    /// inserted through BrokerageChargeInsert_dgcx. Both paths need Session["userid"],
    /// Session["KeyVal"] and Session["userlastsegment"] to hold numeric text. If any of them is
    /// missing, the ToString or parse call throws before anything is written.
    /// </summary>
    protected void btnSave_Click(object sender, EventArgs e)
    {
        Int32 userbranch = Convert.ToInt32(HttpContext.Current.Session["userid"].ToString());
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
            string CS3 = ConfigurationSettings.AppSettings["DBConnectionDefault"];
            using (SqlConnection con3 = new SqlConnection(CS3))
            {
                using (SqlCommand cmd3 = new SqlCommand("BrokerageChargeUpdate_dgcx",con3))
                {
                    cmd3.CommandType = CommandType.StoredProcedure;
                    // The key comes from the session as text. The procedure matches the existing
                    // setup by this value.
                    cmd3.Parameters.AddWithValue("@ChargeSetup_MainID", Session["KeyVal"].ToString());
                    // For each basis, a selected item sends the editor's Value. With no selection,
                    // SqlInt16.Null is sent, so the column is cleared rather than left unchanged.
                    if (ddlsevicetaxbasis.SelectedItem != null)
                    {
                        cmd3.Parameters.AddWithValue("@ChargeSetup_ServTaxBasis", ddlsevicetaxbasis.Value);
                    }
                    else
                    {
                        cmd3.Parameters.AddWithValue("@ChargeSetup_ServTaxBasis", System.Data.SqlTypes.SqlInt16.Null);
                    }
                    if (ddlsttbasis.SelectedItem != null)
                    {
                        cmd3.Parameters.AddWithValue("@ChargeSetup_STTBasis", ddlsttbasis.Value);
                    }
                    else
                    {
                        cmd3.Parameters.AddWithValue("@ChargeSetup_STTBasis", System.Data.SqlTypes.SqlInt16.Null);
                    }
                    if (ddlstampbasis.SelectedItem != null)
                    {
                        cmd3.Parameters.AddWithValue("@ChargeSetup_StampDutyBasis", ddlstampbasis.Value);
                    }
                    else
                    {
                        cmd3.Parameters.AddWithValue("@ChargeSetup_StampDutyBasis", System.Data.SqlTypes.SqlInt16.Null);
                    }
                    if (ddlsebibasis.SelectedItem != null)
                    {
                        cmd3.Parameters.AddWithValue("@ChargeSetup_SEBIFeeBasis", ddlsebibasis.Value);
                    }
                    else
                    {
                        cmd3.Parameters.AddWithValue("@ChargeSetup_SEBIFeeBasis", System.Data.SqlTypes.SqlInt16.Null);
                    }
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
                        cmd3.Parameters.AddWithValue("@ChargeSetup_ServTaxGroup", ddlservicetaxscheme.SelectedItem.Value);
                    }
                    else
                    {
                        cmd3.Parameters.AddWithValue("@ChargeSetup_ServTaxGroup", " ");
                    }


                    if (ddlsttscheme.SelectedItem != null)
                    {
                        cmd3.Parameters.AddWithValue("@ChargeSetup_STTGroup", ddlsttscheme.SelectedItem.Value);
                    }
                    else
                    {
                        cmd3.Parameters.AddWithValue("@ChargeSetup_STTGroup", " ");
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
                        cmd3.Parameters.AddWithValue("@ChargeSetup_DematChargeGroupp", " ");
                    }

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
                        if (ddlrmsbasic.SelectedItem != null)
                        {
                            cmd3.Parameters.AddWithValue("@ChargeSetup_RMSBasis", ddlrmsbasic.Value);
                        }
                        else
                        {
                            cmd3.Parameters.AddWithValue("@ChargeSetup_RMSBasis", System.Data.SqlTypes.SqlInt16.Null);
                        }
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
                        if (ddlExchangeFeebasic.SelectedItem != null)
                        {
                            cmd3.Parameters.AddWithValue("@ChargeSetup_ExchangeFeeBasis", ddlExchangeFeebasic.Value);
                        }
                        else
                        {
                            cmd3.Parameters.AddWithValue("@ChargeSetup_ExchangeFeeBasis", System.Data.SqlTypes.SqlInt16.Null);
                        }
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
                    cmd3.ExecuteNonQuery();
                    con3.Close();
                }
            }
            // The alert is registered only after the update call returned without an exception.
            // The script key differs from the one used on insert.
            ClientScript.RegisterStartupScript(GetType(), "JScript14", "<script language='javascript'>alert('Successfully Saved');</script>");

        }
        else
        {
            // Every failure in the insert branch ends in the catch below, which shows nothing.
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
                createdate = oDBEngine.GetDate().ToString();
                // The create time is kept in the session so later requests can read the time used
                // for this insert.
                Session["cdate"] = createdate;
                string CS3 = ConfigurationSettings.AppSettings["DBConnectionDefault"];
                using (SqlConnection con3 = new SqlConnection(CS3))
                {
                    using (SqlCommand cmd3 = new SqlCommand("BrokerageChargeInsert_dgcx",con3))
                    {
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
                            cmd3.Parameters.AddWithValue("@ChargeSetup_ServTaxBasis", 1);
                        }
                        else
                        {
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
                            cmd3.Parameters.AddWithValue("@ChargeSetup_DematChargeGroupp", " ");
                        }

                        if (ddlsebischeme.SelectedItem != null)
                        {
                            cmd3.Parameters.AddWithValue("@ChargeSetup_SEBIFeeGroup", ddlsebischeme.SelectedItem.Value);
                        }
                        else
                        {
                            cmd3.Parameters.AddWithValue("@ChargeSetup_SEBIFeeGroup", " ");
                        }

                        cmd3.Parameters.AddWithValue("@ChargeSetup_CreateUser", createuser);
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
                            if (ddlrmsbasic.SelectedItem != null)
                            {
                                cmd3.Parameters.AddWithValue("@ChargeSetup_RMSBasis", ddlrmsbasic.Value);
                            }
                            else
                            {
                                cmd3.Parameters.AddWithValue("@ChargeSetup_RMSBasis", System.Data.SqlTypes.SqlInt16.Null);
                            }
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
                            if (ddlExchangeFeebasic.SelectedItem != null)
                            {
                                cmd3.Parameters.AddWithValue("@ChargeSetup_ExchangeFeeBasis", ddlExchangeFeebasic.Value);
                            }
                            else
                            {
                                cmd3.Parameters.AddWithValue("@ChargeSetup_ExchangeFeeBasis", System.Data.SqlTypes.SqlInt16.Null);
                            }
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

                        // The page segment is computed from the session at the point of each call.
                        cmd3.Parameters.AddWithValue("@ChargeSetup_PageSegment", Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()));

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

                        cmd3.Parameters.AddWithValue("@ChargeSetup_PageSegment", Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()));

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

                        cmd3.Parameters.AddWithValue("@ChargeSetup_PageSegment", Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()));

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


                        cmd3.Parameters.AddWithValue("@ChargeSetup_PageSegment", Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()));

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
                            // Only the incentive basis is read here. No incentive group parameter
                            // is added on insert.
                            if (ddlTradeIncentivebasic.SelectedItem != null)
                            {
                                cmd3.Parameters.AddWithValue("@ChargeSetup_TradeIncentiveBasis", ddlTradeIncentivebasic.Value);
                            }
                            else
                            {
                                cmd3.Parameters.AddWithValue("@ChargeSetup_TradeIncentiveBasis", System.Data.SqlTypes.SqlInt16.Null);
                            }
                        }
                        else
                        {
                            cmd3.Parameters.AddWithValue("@ChargeSetup_TradeIncentiveBasis", System.Data.SqlTypes.SqlInt16.Null);
                            cmd3.Parameters.AddWithValue("@ChargeSetup_TradeIncentiveBasis", " ");
                        }

                        cmd3.Parameters.AddWithValue("@ChargeSetup_PageSegment", Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()));

                        // The segment text is added last, after all charge parameters.
                        cmd3.Parameters.AddWithValue("@ChargeSetup_segment", Segment);

                        // The connection is opened only after every parameter is in place. If the
                        // call throws, control goes to the catch and the tab change is skipped.
                        con3.Open();
                        cmd3.ExecuteNonQuery();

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

            }
        }
    }
}
