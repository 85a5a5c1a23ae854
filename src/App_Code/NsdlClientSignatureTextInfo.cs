namespace EntityLayer
{
    /// <summary>One line of a POA holder's signatory text file, as the signature list needs it.</summary>
    public class NsdlClientSignatureTextInfo
    {
        public NsdlClientSignatureTextInfo(string fileName, string refNo, string holderIndicator, string authSignatory, string docName, string createModify)
        {
            DocName = docName;
            CreateModify = createModify;
        }

        public string DocName { get; set; }

        public string CreateModify { get; set; }
    }
}
