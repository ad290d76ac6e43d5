namespace Fensanix.Sbo.Logex.Data.DataObjects
{
    using System;

    /// <summary>
    /// A best before date generated at reception and whether the user may change it.
    /// </summary>
    public class GeneratedBestBeforeDateReception
    {
        public DateTime? GeneratedDateTime { get; set; }
        public bool CanUserChangeGeneratedBBD { get; set; }
    }
}
