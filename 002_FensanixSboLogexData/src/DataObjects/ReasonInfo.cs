namespace Fensanix.Sbo.Logex.Data.DataObjects
{
    using Shared.DataObjects;

    /// <summary>
    /// The reason given for a move or a count, with its free text and the location it applies to.
    /// </summary>
    public class ReasonInfo
    {
        public string ReasonCode { get; set; }
        public string ReasonFreeText { get; set; }
        public string ReasonLocationCode { get; set; }

        /// <summary>
        /// The reason an API caller gave; null stays null.
        /// </summary>
        public static explicit operator ReasonInfo(ReasonInfoObject reasonInfo)
        {
            return reasonInfo == null ? null : new ReasonInfo { ReasonCode = reasonInfo.ReasonCode, ReasonFreeText = reasonInfo.ReasonFreeText };
        }
    }
}
