// Stands in for DevExpress web controls (commercial, not served): the grid exporter, which sends
// the grid's visible columns and filtered rows as a PDF, Excel (XML spreadsheet), RTF or CSV download.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security;
using System.Text;
using System.Web;
using System.Web.UI;
using DevExpress.Web.ASPxClasses;

namespace DevExpress.Web.ASPxGridView
{
    public class ASPxGridViewExporter : Control
    {
        public string GridViewID { get; set; }

        List<string[]> Lines()
        {
            List<string> headers;
            List<string[]> rows = ((ASPxGridView)DataSources.Find(this, GridViewID)).Table(out headers);
            rows.Insert(0, headers.ToArray());
            return rows;
        }

        void Send(string extension, string contentType, byte[] content)
        {
            HttpResponse response = Page.Response;
            response.Clear();
            response.ContentType = contentType;
            response.AddHeader("Content-Disposition", "attachment; filename=" + GridViewID + "." + extension);
            response.BinaryWrite(content);
            response.End();
        }

        public void WriteCsvToResponse()
        {
            StringBuilder csv = new StringBuilder();
            foreach (string[] line in Lines())
                csv.Append(string.Join(",", line.Select(v => "\"" + v.Replace("\"", "\"\"") + "\""))).Append("\r\n");
            Send("csv", "text/csv", Encoding.UTF8.GetBytes(csv.ToString()));
        }

        /// <summary>
        /// Writes an XML spreadsheet under the .xls name and the Excel content type, where the real
        /// exporter writes a binary Excel workbook.
        /// </summary>
        public void WriteXlsToResponse()
        {
            StringBuilder xml = new StringBuilder("<?xml version=\"1.0\"?><Workbook xmlns=\"urn:schemas-microsoft-com:office:spreadsheet\" " +
                "xmlns:ss=\"urn:schemas-microsoft-com:office:spreadsheet\"><Worksheet ss:Name=\"Sheet1\"><Table>");
            foreach (string[] line in Lines())
            {
                xml.Append("<Row>");
                foreach (string v in line)
                    xml.Append("<Cell><Data ss:Type=\"String\">").Append(SecurityElement.Escape(v)).Append("</Data></Cell>");
                xml.Append("</Row>");
            }
            xml.Append("</Table></Worksheet></Workbook>");
            Send("xls", "application/vnd.ms-excel", Encoding.UTF8.GetBytes(xml.ToString()));
        }

        public void WriteRtfToResponse()
        {
            StringBuilder rtf = new StringBuilder(@"{\rtf1\ansi\deff0{\fonttbl{\f0 Arial;}}\fs18 ");
            foreach (string[] line in Lines())
            {
                rtf.Append(@"\trowd");
                for (int i = 1; i <= line.Length; i++) rtf.Append(@"\cellx").Append(i * 1800);
                foreach (string v in line) rtf.Append(@"\intbl ").Append(Rtf(v)).Append(@"\cell");
                rtf.Append(@"\row ");
            }
            rtf.Append("}");
            Send("rtf", "application/rtf", Encoding.ASCII.GetBytes(rtf.ToString()));
        }

        static string Rtf(string v)
        {
            StringBuilder s = new StringBuilder();
            foreach (char c in v)
                s.Append(c == '\\' || c == '{' || c == '}' ? "\\" + c : c > 127 ? "\\u" + (int)c + "?" : c.ToString());
            return s.ToString();
        }

        /// <summary>A one-font PDF: each row is a line of tab-separated cells, 60 lines a page.</summary>
        public void WritePdfToResponse()
        {
            // Each row becomes one plain text line in a single font. The real exporter keeps the
            // grid's table layout and styling in the PDF.
            List<string> lines = Lines().Select(l => string.Join("    ", l)).ToList();
            List<string> objects = new List<string>();
            int pages = Math.Max(1, (lines.Count + 59) / 60);
            objects.Add("<< /Type /Catalog /Pages 2 0 R >>");
            objects.Add("<< /Type /Pages /Kids [" + string.Join(" ", Enumerable.Range(0, pages).Select(p => (4 + 2 * p) + " 0 R")) + "] /Count " + pages + " >>");
            objects.Add("<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica >>");
            for (int p = 0; p < pages; p++)
            {
                StringBuilder text = new StringBuilder("BT /F1 9 Tf 30 810 Td 12 TL ");
                foreach (string line in lines.Skip(p * 60).Take(60))
                    text.Append("(").Append(line.Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)")).Append(") ' ");
                text.Append("ET");
                objects.Add("<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Resources << /Font << /F1 3 0 R >> >> /Contents " + (5 + 2 * p) + " 0 R >>");
                objects.Add("<< /Length " + Encoding.ASCII.GetByteCount(text.ToString()) + " >>\nstream\n" + text + "\nendstream");
            }
            MemoryStream pdf = new MemoryStream();
            StreamWriter w = new StreamWriter(pdf, Encoding.ASCII);
            w.Write("%PDF-1.4\n");
            List<long> offsets = new List<long>();
            for (int i = 0; i < objects.Count; i++)
            {
                w.Flush();
                offsets.Add(pdf.Length);
                w.Write((i + 1) + " 0 obj\n" + objects[i] + "\nendobj\n");
            }
            w.Flush();
            long xref = pdf.Length;
            w.Write("xref\n0 " + (objects.Count + 1) + "\n0000000000 65535 f \n");
            foreach (long o in offsets) w.Write(o.ToString("D10", CultureInfo.InvariantCulture) + " 00000 n \n");
            w.Write("trailer\n<< /Size " + (objects.Count + 1) + " /Root 1 0 R >>\nstartxref\n" + xref + "\n%%EOF\n");
            w.Flush();
            Send("pdf", "application/pdf", pdf.ToArray());
        }
    }
}
