/*
 * Imports an uploaded POA file by saving it, copying it under its original name to the folder in
 * "SaveCSVsql", and passing that path to one of three stored procedures. The procedure is chosen
 * by ddlVersion after a marker in the file name is checked. For holder files, when CheckBox1 is
 * ticked, UpdateSignature also walks every holder id. For each id that has a TIF it splits the
 * pages into JPEGs and pairs them with lines of a fixed-width .txt beside it. The resulting
 * "~"-separated records go to one CSV for another procedure. Instance fields such as strBuilder,
 * NsdlClientSignList, dtExistingSigns, j and k carry state between those helpers, so
 * dtExistingSigns must be loaded before getDirectoryFiles runs. Copied and generated files are
 * removed in a finally block.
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
using EntityLayer;
using System.Collections.Generic;
using System.IO;
using System.Drawing.Imaging;
using System.Drawing;
using System.Text;

/*User can import the Files Namely   NSDLPOAHolder.SYS,NSDLPOACorporate.SYS , NsdlClientPOAMapping.SYS     */


public partial class management_frmImportNsdlClients : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    /// <summary>
    /// UploadPath, path and txtPath are kept as fields so the finally block in btnImport_Click can
    /// remove whatever files were created.
    /// </summary>
    private string FilePath = "", FileName = "", UploadPath = "", path = "", uid = "", cur_datetime = "";
    DataTable dt1 = new DataTable();
    /// <summary>
    /// Parallel parameter arrays for SQLProcedures: slot n holds the name, type code and value of
    /// the same parameter.
    /// </summary>
    public string[] InputName = new string[5];
    public string[] InputType = new string[5];
    public string[] InputValue = new string[5];
    private string txtPath;

    DBEngine oDBEngine = new DBEngine(String.Empty);
    string fileid = string.Empty;

    StreamReader strReader;
    /// <summary>
    /// i counts text lines over all ListSignatureInfo calls in a request and is not reset, so
    /// totalLineCount is a running total; j and k index images and text lines in getDirectoryFiles,
    /// and k's value carries into its tail loop.
    /// </summary>
    int i = 0, j = 0, k = 0;
    int totalLineCount;
    string FName, docName, holderIndicator, SignatureType, refNo, authSignatory, createModify;
    int CreateModifyFlag;
    StringBuilder strBuilder = new StringBuilder();
    string readline = string.Empty;
    /// <summary>
    /// Holds the parsed lines of one holder's .txt; ListSignatureInfo clears it before each file.
    /// </summary>
    List<NsdlClientSignatureTextInfo> NsdlClientSignList = new List<NsdlClientSignatureTextInfo>();

    DataTable dtExistingSigns, dtHolderIds, dtMatchedSigns;
    DataView viewSigns;

    protected void Page_PreInit(object sender, EventArgs e)
    {
        // The page access check runs only on the first request, not on postbacks.
        if (!IsPostBack)
        {
            string URL = System.Web.HttpContext.Current.Request.Url.ToString();
            oDBEngine.Call_CheckPageaccessebility(URL);
        }
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        if (System.Web.HttpContext.Current.Session["userid"] == null)
        {
            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "SighOff", "<script>SignOff();</script>");
        }

        if (!IsPostBack)
        {
            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "JScript", "<script language='javascript'>Page_Load();</script>");
        }
    }

    protected void btnImport_Click(object sender, EventArgs e)
    {
        lblImportStatus.Text = "";

        if (FileUpload1.HasFile)
        {
            try
            {
                FilePath = Path.GetFullPath(FileUpload1.PostedFile.FileName);
                FileName = Path.GetFileName(FileUpload1.PostedFile.FileName);
                ViewState["FileName"] = FileName;            
                // The upload is saved under a GUID name with no extension, so concurrent uploads
                // don't overwrite each other.
                UploadPath = Server.MapPath(ConfigurationManager.AppSettings["SaveCSV"].ToString() + Guid.NewGuid().ToString("N"));

                FileUpload1.PostedFile.SaveAs(UploadPath);

                // The copy under the original name, in the "SaveCSVsql" folder, is the path handed
                // to the procedures; an existing file of that name is overwritten.
                path = Path.Combine(ConfigurationManager.AppSettings["SaveCSVsql"], FileName);
                File.Copy(UploadPath, path, true);

                uid = Session["userid"].ToString();
                cur_datetime = oDBEngine.GetDate().ToString();

                if (ddlVersion.SelectedValue == "1")//POA Holder
                {
                    // Each import type checks a fixed marker position in the file name. Here the
                    // name needs at least 23 characters with "Hldr" at index 19; corporate files
                    // need "GRP" at 19, and mapping files need "Mapp" at 18. A mismatch returns
                    // early, and the finally block still removes the files.
                    if (FileName.Length >= 23 && FileName.Substring(19, 4) == "Hldr")
                        ImportFile_POAHolder(path);
                    else
                    {
                        lblImportStatus.Text = "Please Select The porper File ";
                        return;
                    }
                }
                else if (ddlVersion.SelectedValue == "2")//Corporate POA
                {
                    if (FileName.Length >= 22 && FileName.Substring(19, 3) == "GRP")
                        ImportFile_CorporatePOA(path);
                    else
                    {
                        lblImportStatus.Text = "Please Select The porper File ";
                        return;
                    }
                }
                else if (ddlVersion.SelectedValue == "3")//POA Mapping
                {
                    if (FileName.Length >= 22 && FileName.Substring(18, 4) == "Mapp")
                        ImportFile_ClientPOAMapping(path);
                    else
                    {
                        lblImportStatus.Text = "Please Select The porper File ";
                        return;
                    }
                }

                lblImportStatus.Text = "File " + FileName + " Successfully Impoted ";
            }
            catch (Exception ex)
            {
                // Any failure, including one rethrown from ListSignatureInfo, ends up as the
                // status text.
                lblImportStatus.Text = ex.Message;
            }
            finally
            {
                #region File or Dir delete
                if (File.Exists(path))
                {
                    File.Delete(path);
                }
                // txtPath is set only when UpdateSignature ran; File.Exists returns false for
                // null, so this is skipped otherwise.
                if (File.Exists(txtPath))
                {
                    File.Delete(txtPath);
                }
                if (File.Exists(UploadPath))
                {
                    File.Delete(UploadPath);
                }
                #endregion
            }
        }
        else
        {
            lblImportStatus.Text = "Please select a file to import...";
        }
    }

    /// <summary>
    /// Sends the copied file's path, the original file name from ViewState and the user id to the
    /// holder import procedure, then optionally refreshes signatures from images on disk.
    /// </summary>
    protected void ImportFile_POAHolder(string filePath)
    {
        if (Session["userid"] != null)
        {
            ClearArray();

            InputName[0] = "FilePath";
            InputName[1] = "FileName";
            InputName[2] = "ModifyUser";

            InputType[0] = "V";
            InputType[1] = "V"; 
            InputType[2] = "V"; 

            InputValue[0] = filePath;
            InputValue[1] = ViewState["FileName"].ToString();
            InputValue[2] = Session["userid"].ToString();

            dt1 = SQLProcedures.SelectProcedureArr("Import_NsdlPOAHolder", InputName, InputType, InputValue);           

            #region For Signatures Update
            if (CheckBox1.Checked)
            {
                UpdateSignature();
            }
            #endregion            
        }
    }

    /// <summary>
    /// Same parameters as the holder import, against the corporate POA procedure and with no
    /// signature step.
    /// </summary>
    protected void ImportFile_CorporatePOA(string filePath)
    {
        if (Session["userid"] != null)
        {
            ClearArray();

            InputName[0] = "FilePath";
            InputName[1] = "FileName";
            InputName[2] = "ModifyUser";

            InputType[0] = "V";
            InputType[1] = "V"; 
            InputType[2] = "V"; 

            InputValue[0] = filePath;
            InputValue[1] = ViewState["FileName"].ToString();
            InputValue[2] = Session["userid"].ToString();

            dt1 = SQLProcedures.SelectProcedureArr("Import_NsdlPOACorporate", InputName, InputType, InputValue);

        }
    }

    protected void ImportFile_ClientPOAMapping(string filePath)
    {
        if (Session["userid"] != null)
        {
            ClearArray();
            InputName[0] = "FilePath";
            InputName[1] = "FileName";
            InputName[2] = "ModifyUser";

            InputType[0] = "V";
            InputType[1] = "V";
            InputType[2] = "V";

            InputValue[0] = filePath;
            InputValue[1] = ViewState["FileName"].ToString();
            InputValue[2] = Session["userid"].ToString();

            // Same three parameters as the other imports, sent to the client mapping procedure.
            dt1 = SQLProcedures.SelectProcedureArr("[Import_NsdlPOAClientMapping]", InputName, InputType, InputValue);
        }
    }

    /// <summary>
    /// Collects the contacts that already have a signature document, plus the file name after the
    /// first '/' of doc_source. Example: "NSDL_Signatures/123_1.jpg" gives "123_1.jpg". That is the
    /// form of the records built below, so DeleteExistingImage can find and remove old JPEGs.
    /// </summary>
    protected void UpdateSignature()
    {
        //get existing signs for nsdl clients
        dtExistingSigns = oDBEngine.GetDataTable("tbl_master_document", 
         " distinct doc_contactid, \r\n        right(doc_source,len(doc_source)-charindex('/',doc_source)) as ExistingJpgName ", 
         " doc_documentTypeId = (select dty_id from tbl_master_documentType\r\n        where dty_applicableFor = 'NSDL Clients' and dty_documentType = 'Signature')");


        // Converting to decimal with scale 0 drops leading zeros, e.g. "00123" becomes 123, so the
        // id text matches image and text file base names like "123.tif".
        dtHolderIds = oDBEngine.GetDataTable("Master_NsdlPOAHolder", "distinct convert(decimal,NsdlPOAHolder_HolderID)", "NsdlPOAHolder_HolderID is not null");

        for (int i = 0; i < dtHolderIds.Rows.Count; i++)
        {
            //match file names in txt file with that in directory.
            //if match found, fetch the corresponding tif and extract signatures
            getDirectoryFiles(dtHolderIds.Rows[i][0].ToString(), ConfigurationManager.AppSettings["SaveCSVsql"] + "NSDL Signatures", strBuilder);
        }

        txtPath = Path.Combine(ConfigurationManager.AppSettings["SaveCSVsql"], "NsdlClientsSignature.csv");
        // All records go out as one line, separated by ';', with fields separated by '~'.
        StreamWriter sw = new StreamWriter(txtPath);
        sw.Write(strBuilder);
        sw.Close();

        ClearArray();

        InputName[0] = "file_path";
        InputName[1] = "userid";
        InputName[2] = "create_modify_datetime";
        InputName[3] = "version";

        InputType[0] = "V";
        InputType[1] = "V";
        InputType[2] = "V";
        InputType[3] = "V";

        InputValue[0] = txtPath.Trim();
        InputValue[1] = Session["userid"].ToString();
        InputValue[2] = oDBEngine.GetDate().ToString("yyyy-MM-dd");
        // The "version" parameter carries the original uploaded file name.
        InputValue[3] = ViewState["FileName"].ToString();

        SQLProcedures.SelectProcedureArr("sp_Import_NsdlClients_Signature", InputName, InputType, InputValue);

        lblImportStatus.Text = "File " + FileName + " Successfully Updated ";
    }

    /// <summary>
    /// Processes one holder: a .tif is tried first and .tiff only if none is found; with neither,
    /// the holder adds no records. The matching .txt must sit in the same folder, or
    /// ListSignatureInfo throws and the whole import reports the error.
    /// </summary>
    protected void getDirectoryFiles(string name, string path, StringBuilder strBuilder)
    {
        string[] tifDir = Directory.GetFiles(path, name + ".tif");
        if (tifDir.Length == 0)//tif files not found, then search in tiff file
        {
            tifDir = Directory.GetFiles(path, name + ".tiff");
        }

        if (tifDir.Length > 0)
        {
            // Shows the image path found; a later success message overwrites it.
            lblImportStatus.Text = tifDir[0];

            string txtFilePath = path + @"\" + name + ".txt";

            string jpgDirNSDL = MapPath(@"..\Documents\NSDL_Signatures\");

            #region Folder Creation - NSDL_Signatures
            string dir = jpgDirNSDL;
            // Each backslash-separated prefix of the target folder is created in turn, starting
            // from the drive, e.g. "D:", then "D:\a", then "D:\a\b".
            string[] folders = dir.Split(new string[] { @"\" }, StringSplitOptions.RemoveEmptyEntries);

            for (int i = 0; i < folders.Length; i++)
            {
                StringBuilder folderPath = new StringBuilder();
                for (int j = 0; j <= i; j++)
                {
                    if (j == 0)
                    {
                        //this will contain drive name
                        folderPath.Append(folders[j]);
                    }
                    else
                    {
                        folderPath.Append(@"\" + folders[j]);
                    }
                }
                if (!Directory.Exists(folderPath.ToString()))
                {
                    Directory.CreateDirectory(folderPath.ToString());
                }
            }
            #endregion

            //Converting TIF into JPG
            System.Drawing.Image[] imgList = ConvertAndSplitSignatureImages(path, jpgDirNSDL, name, out CreateModifyFlag);

            ListSignatureInfo(txtFilePath, name, CreateModifyFlag);

            // With several images, image j is paired with text line j+1, or with line j when there
            // is only one line. Once k passes the last line, the last line is reused. Example: 3
            // images and 2 lines give image0 with line1, and images 1 and 2 with line1 again.
            if (imgList.Length > 1)
            {
                for (j = 0; j < imgList.Length; j++)
                {
                    fileid = imgList[j].Tag.ToString();
                    if (NsdlClientSignList.Count == 1)
                    {
                        k = j;
                    }
                    else
                    {
                        k = j + 1;
                    }

                    if (k > (NsdlClientSignList.Count - 1))
                    {
                        docName = NsdlClientSignList[NsdlClientSignList.Count - 1].DocName.ToString();
                        createModify = NsdlClientSignList[NsdlClientSignList.Count - 1].CreateModify.ToString();
                        strBuilder.Append(name + '~' + docName + "~NSDL_Signatures/" + fileid + "~" + createModify + ';');
                    }
                    else
                    {
                        docName = NsdlClientSignList[k].DocName.ToString();
                        createModify = NsdlClientSignList[k].CreateModify.ToString();
                        strBuilder.Append(name + '~' + docName + "~NSDL_Signatures/" + fileid + "~" + createModify + ';');
                    }
                }
            }
            else if (imgList.Length == 1)
            {
                j = 0;
                fileid = imgList[j].Tag.ToString();
                k = j;
                if (NsdlClientSignList.Count == 1)
                {
                    k = j;
                    docName = NsdlClientSignList[k].DocName.ToString();
                    createModify = NsdlClientSignList[k].CreateModify.ToString();
                    strBuilder.Append(name + '~' + docName + "~NSDL_Signatures/" + fileid + "~" + createModify + ';');
                }
            }

            if (NsdlClientSignList.Count > imgList.Length)
            {
                k++;

                while (k < NsdlClientSignList.Count)
                {
                    docName = NsdlClientSignList[k].DocName.ToString();
                    createModify = NsdlClientSignList[k].CreateModify.ToString();
                    strBuilder.Append(name + '~' + docName + "~NSDL_Signatures/" + fileid + "~" + createModify + ';');
                    k++;
                }
            }

            // The images were saved to disk already, so their GDI+ handles are released per
            // holder.
            foreach (System.Drawing.Image img in imgList)
            {
                img.Dispose();
            }
        }
    }


    protected void ClearArray()
    {
        // Array.Clear gets Length - 1, so the first four of the five slots are cleared, which
        // covers every slot the callers here fill.
        Array.Clear(InputName, 0, InputName.Length - 1);
        Array.Clear(InputType, 0, InputType.Length - 1);
        Array.Clear(InputValue, 0, InputValue.Length - 1);
    }

    /// <summary>
    /// Saves each page of the holder's image as name_1.jpg, name_2.jpg and so on, e.g. "123_1.jpg"
    /// and "123_2.jpg" for two pages. Each Tag stores that file name for the records. The out flag
    /// is 1 only when DeleteExistingImage found earlier signatures for this holder, otherwise 0.
    /// </summary>
    protected System.Drawing.Image[] ConvertAndSplitSignatureImages(string path, string jpgPath, string name, out int CreateModifyFlagVar)
    {
        string[] tifDir = Directory.GetFiles(path, name + ".tif");
        if (tifDir.Length == 0)//tif files not found, then search in tiff file
        {
            tifDir = Directory.GetFiles(path, name + ".tiff");
        }
        string tifName = tifDir[0];
        string jpgpath = jpgPath + name;
        CreateModifyFlagVar = 0;

        if (dtExistingSigns.Rows.Count > 0)
        {
            CreateModifyFlagVar = DeleteExistingImage(jpgPath, name);
        }

        System.Drawing.Image[] imgList = ImageConverter.ConvertToJpeg(tifName);

        for (int i = 0; i < imgList.Length; i++)
        {
            imgList[i].Save(jpgpath + "_" + (i + 1) + ".jpg", ImageFormat.Jpeg);
            imgList[i].Tag = name + "_" + (i + 1) + ".jpg";
        }

        return imgList;
    }

    /// <summary>
    /// On the first row whose contact id equals name, every file listed for that contact is deleted
    /// and 1 is returned; with no match it returns 0. Setting RowFilter on the default view leaves
    /// Rows unfiltered, so later scans still see all contacts.
    /// </summary>
    protected int DeleteExistingImage(string jpgPath, string name)
    {
        int DeleteExistingFlag = 0;
        string existingFilePath;

        for (int i = 0; i < dtExistingSigns.Rows.Count; i++)
        {
            if (dtExistingSigns.Rows[i][0].ToString() == name)
            {
                viewSigns = dtExistingSigns.DefaultView;
                viewSigns.RowFilter = "doc_contactid = '" + name + "'";

                dtMatchedSigns = viewSigns.ToTable();

                for (int j = 0; j < dtMatchedSigns.Rows.Count; j++)
                {
                    existingFilePath = jpgPath + dtMatchedSigns.Rows[j][1].ToString();

                    if (File.Exists(existingFilePath))
                    {
                        File.Delete(existingFilePath);
                    }
                }
                DeleteExistingFlag = 1;

                break;
            }
            else
            {
                DeleteExistingFlag = 0;
            }
        }
        return DeleteExistingFlag;
    }

    #region ListSignatureInfo Method

    /// <summary>
    /// Sets the Create or Modify label from the flag, then parses the fixed-width .txt. Characters
    /// 0-7 hold the reference, 8 the holder indicator, 9 the signature type and 10-89 the name, so
    /// every line needs at least 90 characters or Substring throws. The exception is shown on the
    /// status label and rethrown to btnImport_Click.
    /// </summary>
    protected void ListSignatureInfo(string txtFilePath, string name, int CreateModifyFlag)
    {
        try
        {
            if (CreateModifyFlag == 0)
            {
                createModify = "Create";
            }
            else if (CreateModifyFlag == 1)
            {
                createModify = "Modify";
            }

            strReader = File.OpenText(txtFilePath);
            NsdlClientSignList.Clear();
            FName = name;

            while (strReader.Peek() != -1)
            {
                readline = strReader.ReadLine();
                refNo = readline.Substring(0, 8).Trim();
                holderIndicator = readline.Substring(8, 1).Trim();
                SignatureType = readline.Substring(9, 1).Trim();
                authSignatory = readline.Substring(10, 80).Trim();
                docName = readline.Substring(10, 80).Trim();

                // The indicator is one character, so only "1", "2" and "3" can add a prefix here.
                if (holderIndicator == "1")
                {
                    docName = "First Holder - " + docName;
                }
                else if (holderIndicator == "2")
                {
                    docName = "Second Holder - " + docName;
                }
                else if (holderIndicator == "3")
                {
                    docName = "Third Holder - " + docName;
                }
                else if (holderIndicator == "11")
                {
                    docName = "1st Hldr Auth.Sign - " + docName;
                }
                else if (holderIndicator == "12")
                {
                    docName = "2nd Hldr Auth.Sign - " + docName;
                }
                else if (holderIndicator == "13")
                {
                    docName = "3rd Hldr Auth.Sign - " + docName;
                }

                int dataChecker;
                // A reference that is not a whole number, or is 0, is appended to the name.
                // Example: holder "1", name "X", reference "AB12" gives "First Holder - X - AB12".
                dataChecker = (int.TryParse(refNo, out dataChecker) ? dataChecker : 0);

                if (dataChecker == 0)
                {
                    docName = docName + " - " + refNo;
                }

                NsdlClientSignList.Add(new NsdlClientSignatureTextInfo(FName, refNo, holderIndicator, authSignatory, docName, createModify));

                i++;
            }

            totalLineCount = i;

            strReader.Close();
        }
        catch (Exception ex)
        {
            lblImportStatus.Text = ex.ToString();            
            throw;
        }
        finally
        {
            if (strReader != null)
            {
                strReader.Close();
            }
        }
    }
    #endregion


    protected void ddlVersion_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Changes the sample file name shown and offers the signature option only for the holder
        // import.
        if (ddlVersion.SelectedValue == "1")
        {
            lblMsg.Text = @"10000000000775_POA_Hldr_Auth_DWLD_20110215123718_F_DONE.txt";
            tdSignature.Visible = true;
        }
        else if (ddlVersion.SelectedValue == "2")
        {
            lblMsg.Text = @"10000000000776_POA_GRP_20110215123750_F_DONE.txt";
            tdSignature.Visible = false;
        }
        else if (ddlVersion.SelectedValue == "3")
        {
            lblMsg.Text = @"10000000000778_POAMappDWLD_20110215123824_F_DONE.txt";
            tdSignature.Visible = false;
        }
    }
}
