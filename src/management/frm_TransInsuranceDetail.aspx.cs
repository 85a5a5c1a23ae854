/*
 * Shows one insurance transaction and lets the user edit its installment rows. On the first load,
 * the transaction id from the query string selects the policy header, which fills the labels and
 * gives the contact id to the bank data source. Row edits in grdDetail become an UPDATE on
 * tbl_trans_InsDetail, built as text with SqlText escaping every value taken from the grid.
 * Premium and payment amount cells are reformatted through Converter when the grid renders them.
 */
using System;
using System.Data;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Web.SessionState;
using System.Web.Caching;

public partial class management_frm_TransInsuranceDetail : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    DBEngine oDBEngine = new DBEngine(System.Configuration.ConfigurationManager.AppSettings["DBConnectionDefault"]);
    Converter Oconverter = new Converter();

    /// <summary>
    /// Doubles single quotes so a value can sit inside a quoted SQL literal, for example it's
    /// becomes it''s, and turns null into an empty string.
    /// </summary>
    private static string SqlText(object value)
    {
        return value == null ? "" : value.ToString().Replace("'", "''");
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            // The six columns come back in this order: policy number, contact id, full name with
            // the code in brackets, scheme, product description and sum assured. The labels below
            // read them by these indexes.
            string[,] strArr = oDBEngine.GetFieldValue(" tbl_trans_InsMain ", " trn_PolicyNo,trn_ContactId,(select ISNULL(tbl_master_contact.cnt_firstName, '') + ' ' + ISNULL(tbl_master_contact.cnt_middleName, '')   + ' ' + ISNULL(tbl_master_contact.cnt_lastName, '')+ ' [' + ISNULL(tbl_master_contact.cnt_ucc, '')+']'   from tbl_master_contact where cnt_internalID=trn_ContactId) AS AppName,trn_Scheme,(select prds_description from tbl_master_products where prds_internalId=tbl_trans_InsMain.trn_Scheme) AS product,trn_sumAssured", " trn_TransNo='" + SqlText(Request.QueryString["id"].ToString()) + "'", 6);
            // A first cell of "n" is taken to mean no row matched, and then the labels are left
            // unset.
            if (strArr[0, 0] != "n")
            {

                lblPolicy.Text = strArr[0, 0];
                lblClient.Text = strArr[0, 2];
                lblProduct.Text = strArr[0, 4];
                lblSumAssAmnt.Text = strArr[0, 5];
                // The contact id, not the name, is passed to the bank data source as its first
                // select parameter.
                dsgrdClientbank.SelectParameters[0].DefaultValue = strArr[0, 1];

            }
        }
    }
    protected void grdDetail_RowUpdating(object sender, DevExpress.Web.Data.ASPxDataUpdatingEventArgs e)
    {
        string strupdatequery = "";
        // The penalty is written only when a new value was entered; otherwise the row's existing
        // penalty column is left untouched.
        if ((e.NewValues["Penalty"] != null))
        {
            strupdatequery = "trn_instDate='" + SqlText(e.NewValues["trn_instDate"]) + "'" +
                           " ,trn_ValueDate ='" + SqlText(e.NewValues["ValueDate"]) + "'" +
       " ,trn_Status ='" + SqlText(e.NewValues["status"]) + "'" +
          " ,trn_Penalty ='" + SqlText(e.NewValues["Penalty"]) + "'" +
         " ,trn_PaymentAmt='" + SqlText(e.NewValues["trn_PaymentAmt"]) + "'" +
       " ,trn_payRecDate ='" + SqlText(e.NewValues["RecDate"]) + "'" +
       " ,trn_PayMode='" + SqlText(e.NewValues["trn_PayMode"]) + "'" +
       " ,trn_Bank='" + SqlText(e.NewValues["trn_Bank"]) + "'" +
       " ,trn_ChequeNo='" + SqlText(e.NewValues["trn_ChequeNo"]) + "'" +
       " ,LastModifyDate=getdate(),LastModifyUser=" + HttpContext.Current.Session["userid"].ToString() + "";
        }
        else
        {

            strupdatequery = "trn_instDate='" + SqlText(e.NewValues["trn_instDate"]) + "'" +
                          " ,trn_ValueDate ='" + SqlText(e.NewValues["ValueDate"]) + "'" +
             " ,trn_Status ='" + SqlText(e.NewValues["status"]) + "'" +
            " ,trn_PaymentAmt='" + SqlText(e.NewValues["trn_PaymentAmt"]) + "'" +
                  " ,trn_payRecDate ='" + SqlText(e.NewValues["RecDate"]) + "'" +
            " ,trn_PayMode='" + SqlText(e.NewValues["trn_PayMode"]) + "'" +
           " ,trn_Bank='" + SqlText(e.NewValues["trn_Bank"]) + "'" +
            " ,trn_ChequeNo='" + SqlText(e.NewValues["trn_ChequeNo"]) + "'" +
     " ,LastModifyDate=getdate(),LastModifyUser=" + HttpContext.Current.Session["userid"].ToString() + "";
        }
        // The grid's trn_Id key picks the single row, and SetFieldValue joins the table, SET
        // clause and this condition into the update.
        string wherecondtion = "trn_Id='" + SqlText(e.Keys["trn_Id"]) + "'";
        oDBEngine.SetFieldValue(" tbl_trans_InsDetail", strupdatequery, wherecondtion);

    }


    protected void grdDetail_HtmlDataCellPrepared(object sender, DevExpress.Web.ASPxGridView.ASPxGridViewTableDataCellEventArgs e)
    {
        // Premium cells are always parsed and formatted, while payment amount cells are formatted
        // only when they are not blank, so a blank payment is shown as it is.
        if (e.DataColumn.FieldName == "trn_PreminumAmt")
        {

            e.Cell.Text = Oconverter.getFormattedvaluewithoriginalsign(decimal.Parse(e.CellValue.ToString()));
        }
        if (e.DataColumn.FieldName == "trn_PaymentAmt" && (e.CellValue.ToString().Trim() != ""))
        {

            e.Cell.Text = Oconverter.getFormattedvaluewithoriginalsign(decimal.Parse(e.CellValue.ToString()));
        }

    }
}
