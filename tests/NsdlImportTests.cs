/*
 * Drives the NSDL client import page end to end: each test signs in, picks a file kind with a
 * postback, uploads a text file, then checks the page's message and the rows or files the import
 * left. The signature tests first place a TIFF and a fixed-width text file for each holder in a
 * shared folder, which the import reads when the signatures box is ticked. Tiff builds those
 * images in memory. Files these tests write to that folder stay there afterwards, except the TIFF
 * that the missing-text test removes in a finally block.
 */
using System.Text;

public class NsdlImportTests
{
    const string SignatureFolder = "/tmp/ea/sqlfiles/NSDL Signatures";

    /// <summary>
    /// Selecting the kind is its own postback with __EVENTTARGET set to ddlVersion, so the upload
    /// that follows is posted from the re-rendered form and carries that choice. CheckBox1 is set
    /// to "on" only when signatures is true; otherwise the box is posted as the form rendered it.
    /// </summary>
    static async Task<Site> Import(string kind, string fileName, string content, bool signatures = false)
    {
        var site = await Site.SignIn();
        await site.Get("management/frmImportNsdlClients.aspx");
        await site.Post(new() { ["ddlVersion"] = kind, ["__EVENTTARGET"] = "ddlVersion" });
        var fields = new Dictionary<string, string> { ["btnImport"] = "Import" };
        if (signatures) fields["CheckBox1"] = "on";
        await site.Post(fields, "FileUpload1", fileName, Encoding.ASCII.GetBytes(content));
        return site;
    }

    [Theory]
    [InlineData("1", "10000000000775_POA_Hldr_Auth_DWLD_20270215123718_F_DONE.txt", "HolderID,HolderName,PAN\n9100001,Alpha Holder,ABCDE1234F\n",
        "SELECT NsdlPOAHolder_Name FROM Master_NsdlPOAHolder WHERE NsdlPOAHolder_HolderID='9100001'", "Alpha Holder")]
    [InlineData("2", "10000000000776_POA_GRP_20270215123750_F_DONE.txt", "GroupID,GroupName,HolderID\nG01,Beta Group,9100001\n",
        "SELECT NsdlPOACorporate_GroupName FROM Master_NsdlPOACorporate WHERE NsdlPOACorporate_GroupID='G01'", "Beta Group")]
    [InlineData("3", "10000000000778_POAMappDWLD_20270215123824_F_DONE.txt", "ClientID,HolderID,EffectiveDate\nIN300001,9100001,15-02-2027\n",
        "SELECT NsdlPOAClientMapping_HolderID FROM Master_NsdlPOAClientMapping WHERE NsdlPOAClientMapping_ClientID='IN300001'", "9100001")]
    public async Task Each_kind_of_file_is_imported(string kind, string fileName, string content, string check, string expected)
    {
        var site = await Import(kind, fileName, content);
        Assert.Contains("File " + fileName + " Successfully Impoted", site.Html);
        Assert.Equal(expected, Site.Scalar(check));
    }

    [Fact]
    public async Task A_file_whose_name_does_not_fit_the_kind_or_no_file_is_refused()
    {
        string name = "10000000000775_POA_Hldr_Auth_DWLD_20270215123718_F_DONE.txt";
        // The file name fits kind 1 but kind 2 is chosen, so the page must refuse it, save the
        // upload in neither ImportFiles under the web root nor the sqlfiles folder, and insert no
        // G99 row.
        var site = await Import("2", name, "GroupID,GroupName,HolderID\nG99,Wrong,1\n");
        Assert.Contains("Please Select The porper File", site.Html);
        Assert.False(File.Exists(Path.Combine(Site.SourceRoot, "ImportFiles", name)));
        Assert.False(File.Exists(Path.Combine("/tmp/ea/sqlfiles", name)));
        Assert.Equal(0L, Site.Scalar("SELECT count(*) FROM Master_NsdlPOACorporate WHERE NsdlPOACorporate_GroupID='G99'"));
        // This post has no file part, so it goes as a plain form and must give the no-file
        // message.
        await site.Post(new() { ["btnImport"] = "Import" });
        Assert.Contains("Please select a file to import...", site.Html);
    }

    [Fact]
    public async Task Each_holders_tiff_pages_become_jpegs_and_signature_documents_named_from_its_own_text_file()
    {
        Directory.CreateDirectory(SignatureFolder);
        // Each holder gets a two-page TIFF and a text file of two fixed-width lines: an
        // eight-digit number, one digit, S, then a name padded to 80 characters.
        foreach (var (id, first, second) in new[] { ("9200001", "Ravi Kumar", "Anil Shah"), ("9200002", "Asha Rao", "Bina Rao") })
        {
            File.WriteAllBytes(Path.Combine(SignatureFolder, id + ".tif"), Tiff(2));
            File.WriteAllText(Path.Combine(SignatureFolder, id + ".txt"),
                "00000001" + "1" + "S" + first.PadRight(80) + "\n" + "00000002" + "2" + "S" + second.PadRight(80) + "\n");
        }
        var site = await Import("1", "10000000000775_POA_Hldr_Auth_DWLD_20270216123718_F_DONE.txt",
            "HolderID,HolderName,PAN\n9200001,Kumar Family,ABCDE9999F\n9200002,Rao Family,ABCDE8888F\n", true);
        Assert.Contains("Successfully", site.Html);
        string jpegs = Path.Combine(Site.SourceRoot, "Documents", "NSDL_Signatures");
        // Only one JPEG per holder is checked: page suffix _1 for the first holder and _2 for the
        // second.
        Assert.True(File.Exists(Path.Combine(jpegs, "9200001_1.jpg")));
        Assert.True(File.Exists(Path.Combine(jpegs, "9200002_2.jpg")));
        // In LIKE each underscore matches any one character, so the pattern takes a holder's _1
        // and _2 pages alike. Both of that holder's document names must come from the second line
        // of its text file.
        foreach (var (id, name) in new[] { ("9200001", "Anil Shah"), ("9200002", "Bina Rao") })
            Assert.Equal($"Second Holder - {name}|Second Holder - {name}", Site.Scalar("SELECT string_agg(d.doc_documentName, '|') " +
                "FROM tbl_master_document d JOIN tbl_master_documentType t ON t.dty_id=d.doc_documentTypeId " +
                "WHERE d.doc_contactId=$1 AND t.dty_documentType='Signature' AND d.doc_source LIKE 'NSDL_Signatures/' || $1 || '__.jpg'", id));
    }

    [Fact]
    public async Task Holders_with_one_signature_page_and_several_lines_each_get_their_later_lines()
    {
        Directory.CreateDirectory(SignatureFolder);
        foreach (var (id, name) in new[] { ("9300001", "Chetan"), ("9300002", "Deepa") })
        {
            File.WriteAllBytes(Path.Combine(SignatureFolder, id + ".tif"), Tiff(1));
            // Each of the three lines repeats its digit, giving 000000011S, 000000022S and
            // 000000033S before the padded name.
            File.WriteAllText(Path.Combine(SignatureFolder, id + ".txt"), string.Concat(new[] { ("1", "Senior"), ("2", "Junior"), ("3", "Minor") }
                .Select(l => "0000000" + l.Item1 + l.Item1 + "S" + (name + " " + l.Item2).PadRight(80) + "\n")));
        }
        var site = await Import("1", "10000000000775_POA_Hldr_Auth_DWLD_20270217123718_F_DONE.txt",
            "HolderID,HolderName,PAN\n9300001,Chetan Family,ABCDE7777F\n9300002,Deepa Family,ABCDE6666F\n", true);
        Assert.Contains("Successfully", site.Html);
        // With one page only the _1 JPEG exists. Its documents must carry the second and third
        // lines, sorted by name, as Second and Third Holder, and nothing from the first line.
        foreach (var (id, name) in new[] { ("9300001", "Chetan"), ("9300002", "Deepa") })
            Assert.Equal($"Second Holder - {name} Junior|Third Holder - {name} Minor", Site.Scalar("SELECT string_agg(d.doc_documentName, '|' " +
                "ORDER BY d.doc_documentName) FROM tbl_master_document d WHERE d.doc_contactId=$1 AND d.doc_source=$2", id, $"NSDL_Signatures/{id}_1.jpg"));
    }

    [Fact]
    public async Task A_holder_without_its_signature_text_stops_the_update_with_the_error()
    {
        // This holder has a TIFF but no text file, so the import should stop and name the missing
        // 9300003.txt.
        string tif = Path.Combine(SignatureFolder, "9300003.tif");
        Directory.CreateDirectory(SignatureFolder);
        File.WriteAllBytes(tif, Tiff(1));
        try
        {
            var site = await Import("1", "10000000000775_POA_Hldr_Auth_DWLD_20270218123718_F_DONE.txt",
                "HolderID,HolderName,PAN\n9300003,Eshwar Family,ABCDE5555F\n", true);
            Assert.Contains("9300003.txt", site.Html);
            Assert.DoesNotContain("Successfully", site.Html);
        }
        finally
        {
            // The TIFF is removed so this holder is not left in the shared folder with an image
            // but no text.
            File.Delete(tif);
        }
    }

    /// <summary>An uncompressed 8-bit grey TIFF of 4 x 4 pixels with the given number of pages.</summary>
    static byte[] Tiff(int pages)
    {
        var tiff = new MemoryStream();
        var w = new BinaryWriter(tiff);
        w.Write(Encoding.ASCII.GetBytes("II*\0"));
        w.Write(8);
        for (int page = 0; page < pages; page++)
        {
            long ifd = tiff.Position;
            // Each directory is a two-byte count, nine twelve-byte entries and a four-byte next
            // pointer, so the 16 pixel bytes start 114 bytes after it. The first directory, at 8,
            // puts its pixels at 122 and the next directory at 138.
            long pixels = ifd + 2 + 9 * 12 + 4;
            ushort[][] entries = { new ushort[] { 256, 3, 4 }, new ushort[] { 257, 3, 4 }, new ushort[] { 258, 3, 8 }, new ushort[] { 259, 3, 1 },
                new ushort[] { 262, 3, 1 }, new ushort[] { 273, 4, 0 }, new ushort[] { 277, 3, 1 }, new ushort[] { 278, 3, 4 }, new ushort[] { 279, 4, 16 } };
            w.Write((ushort)entries.Length);
            foreach (var e in entries)
            {
                w.Write(e[0]); w.Write(e[1]); w.Write(1);
                // The entry with tag 273 holds the pixel offset. Other entries typed 4 write their
                // value as a uint, and the rest write a ushort padded to the four-byte value
                // field.
                if (e[0] == 273) w.Write((uint)pixels); else if (e[1] == 4) w.Write((uint)e[2]); else { w.Write(e[2]); w.Write((ushort)0); }
            }
            // Zero ends the chain on the last page; otherwise the next directory follows this
            // page's 16 pixel bytes.
            w.Write(page == pages - 1 ? 0u : (uint)(pixels + 16));
            // Page 0 is filled with 50 and page 1 with 150, so the pages differ.
            w.Write(Enumerable.Repeat((byte)(page * 100 + 50), 16).ToArray());
        }
        return tiff.ToArray();
    }
}
