namespace Fensanix.Sbo.Logex.Data.DataObjects
{
    /// <summary>
    /// A named value passed to a report.
    /// </summary>
    public class ReportParameter
    {
        public ReportParameter(string name, object value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; }

        public object Value { get; }
    }
}
