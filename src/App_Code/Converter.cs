using System.Globalization;

public class Converter
{
    /// <summary>The edit format of a date box.</summary>
    public string GetDateFormat(string kind)
    {
        return "dd-MM-yyyy";
    }

    /// <summary>An amount with two decimals, Indian digit grouping and its own sign.</summary>
    public string getFormattedvaluewithoriginalsign(decimal value)
    {
        return value.ToString("N2", CultureInfo.GetCultureInfo("en-IN"));
    }
}
