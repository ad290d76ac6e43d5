namespace Fensanix.Sbo.Logex.Data.DataObjects
{
    /// <summary>
    /// A measured quality value: the code of the quality parameter and the value.
    /// </summary>
    public class QualityValueInfo
    {
        public string Code { get; set; }
        public string Value { get; set; }
    }
}
