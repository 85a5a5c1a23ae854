/*
 * Builds an .xlsx sheet from a DataTable and sends it to the browser as a download. Every sheet
 * row is a dictionary keyed "C0", "C1" and so on, one key per table column. The rows are built in
 * this order: each header line in the first cell, then the column names, then the typed data rows,
 * then each footer line. DynamicExcelColumn entries with the same keys set each column's width
 * and, for "D" columns, its number format. The file is saved under folder, then streamed back on
 * the current response, which is then ended.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Web;
using MiniExcelLibs;
using MiniExcelLibs.Attributes;
using MiniExcelLibs.OpenXml;

/// <summary>Writes a table as an .xlsx file (through MiniExcel) and sends it as a download.</summary>
public class GenericExcelExport
{
    /// <summary>
    /// The header lines, then the column names and the rows. Each column is typed by colTypes
    /// ("V" text, "I" whole number, "D" decimal with the scale after the comma of its colSize) and
    /// takes the width in colHeaderWidths.
    /// </summary>
    public void ExportToExcel(string[] colTypes, string[] colSizes, string[] colHeaderWidths, DataTable table, string folder,
        string version, string fileName, string[] header, string[] footer)
    {
        int columns = table.Columns.Count;
        List<Dictionary<string, object>> rows = new List<Dictionary<string, object>>();
        foreach (string line in header ?? new string[0])
            rows.Add(Row(columns, new object[] { line }));
        object[] names = new object[columns];
        for (int i = 0; i < columns; i++) names[i] = table.Columns[i].ColumnName;
        rows.Add(Row(columns, names));
        foreach (DataRow source in table.Rows)
        {
            object[] values = new object[columns];
            for (int i = 0; i < columns; i++)
                values[i] = Typed(source[i], colTypes[i], colSizes[i]);
            rows.Add(Row(columns, values));
        }
        foreach (string line in footer ?? new string[0])
            rows.Add(Row(columns, new object[] { line }));

        // The "C" + i names must match the keys built by Row, or the widths and formats would not
        // reach their columns. Widths are parsed with the invariant culture, so "12.5" always
        // means twelve and a half.
        DynamicExcelColumn[] widths = new DynamicExcelColumn[columns];
        for (int i = 0; i < columns; i++)
        {
            widths[i] = new DynamicExcelColumn("C" + i);
            widths[i].Width = double.Parse(colHeaderWidths[i], CultureInfo.InvariantCulture);
            if (colTypes[i] == "D") widths[i].Format = "0." + new string('0', Scale(colSizes[i]));
        }
        OpenXmlConfiguration configuration = new OpenXmlConfiguration();
        configuration.DynamicColumns = widths;
        Directory.CreateDirectory(folder);
        string path = Path.Combine(folder, fileName + ".xlsx");
        // false stops MiniExcel from writing the C0… keys as a header row of their own; the final
        // true overwrites an earlier file of the same name.
        MiniExcel.SaveAs(path, rows, false, "Sheet1", ExcelType.XLSX, configuration, true);

        HttpResponse response = HttpContext.Current.Response;
        response.Clear();
        response.ContentType = "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet";
        response.AddHeader("Content-Disposition", "attachment; filename=" + fileName + ".xlsx");
        response.TransmitFile(path);
        // End stops the rest of the page from running, so nothing more is added to the file's
        // response.
        response.End();
    }

    /// <summary>
    /// Every row gets exactly `columns` keys: extra values are dropped and missing ones become
    /// null, so a one-item header line fills only C0.
    /// </summary>
    static Dictionary<string, object> Row(int columns, object[] values)
    {
        Dictionary<string, object> row = new Dictionary<string, object>();
        for (int i = 0; i < columns; i++)
            row["C" + i] = i < values.Length ? values[i] : null;
        return row;
    }

    /// <summary>
    /// The scale is the part after the comma, e.g. "18,2" gives 2 (format "0.00") and "10" gives 0.
    /// </summary>
    static int Scale(string size)
    {
        string[] part = size.Split(',');
        return part.Length > 1 ? int.Parse(part[1]) : 0;
    }

    /// <summary>
    /// Null and DBNull give an empty cell. For "D", Math.Round rounds to the scale with midpoints
    /// to even, e.g. 3.14159 at "18,2" becomes 3.14. Any other type is written as text.
    /// </summary>
    static object Typed(object value, string type, string size)
    {
        if (value == null || value is DBNull) return null;
        if (type == "I") return Convert.ToInt64(value);
        if (type == "D") return Math.Round(Convert.ToDecimal(value), Scale(size));
        return value.ToString();
    }
}
