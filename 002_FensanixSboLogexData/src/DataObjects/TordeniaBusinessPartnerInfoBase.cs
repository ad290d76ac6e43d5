namespace Fensanix.Sbo.Logex.Data.DataObjects
{
    using System;

    /// <summary>
    /// The active and frozen periods of a business partner.
    /// </summary>
    public class TordeniaBusinessPartnerInfoBase
    {
        public bool FrozenFor { get; set; }
        public DateTime? FrozenFrom { get; set; }
        public DateTime? FrozenTo { get; set; }
        public bool ValidFor { get; set; }
        public DateTime? ValidFrom { get; set; }
        public DateTime? ValidTo { get; set; }
    }
}
