/*
 * Flattens a serial number, its batch data and its document link into one object without logic;
 * SerialKey is a plain int, while SerialLinkKey, ItriKey, LUID, BestBeforeDate and the base entry
 * and line are nullable and can hold no value.
 */
namespace Fensanix.Sbo.Logex.Data.DataObjects
{
    using System;

    /// <summary>
    /// A serial number with its batch data and the document it is linked to.
    /// </summary>
    public class SerialNumberInfo
    {
        public string SerialNumber { get; set; }
        public int SerialKey { get; set; }
        public int? SerialLinkKey { get; set; }
        public string ItemCode { get; set; }
        public int? ItriKey { get; set; }
        public int? LUID { get; set; }
        public string BatchNumber { get; set; }
        public string BatchNumber2 { get; set; }
        public DateTime? BestBeforeDate { get; set; }
        public string Information1 { get; set; }
        public string Information2 { get; set; }
        public string PoolCode { get; set; }
        public string BaseType { get; set; }
        public int? BaseEntry { get; set; }
        public int? BaseLine { get; set; }
    }
}
