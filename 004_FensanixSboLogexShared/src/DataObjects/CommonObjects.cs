using System;

namespace Fensanix.Sbo.Logex.Shared.DataObjects
{
    /// <summary>
    /// A document: its object type and DocEntry.
    /// </summary>
    public class DocumentRefObject
    {
        public string DocType { get; set; }

        public int DocEntry { get; set; }
    }

    /// <summary>
    /// A document line: object type, DocEntry and line number.
    /// </summary>
    public class DocumentLineRefObject
    {
        public string DocType { get; set; }

        public int DocEntry { get; set; }

        public int LineNum { get; set; }
    }

    /// <summary>
    /// Reason code and free text given with a stock change.
    /// </summary>
    public class ReasonInfoObject
    {
        public string ReasonCode { get; set; }

        public string ReasonFreeText { get; set; }
    }

    /// <summary>
    /// Base of the parameters of a paged query: Offset rows are skipped and at most Limit rows are
    /// returned.
    /// </summary>
    public class PagingParams
    {
        public int Offset { get; set; }

        public int Limit { get; set; }

        /// <summary>
        /// Throws when Offset is negative or Limit is not positive.
        /// </summary>
        public void ValidatePagingParameters()
        {
            if (Offset < 0)
            {
                throw new ArgumentOutOfRangeException(nameof(Offset), Offset, "Offset must not be negative.");
            }
            if (Limit <= 0)
            {
                throw new ArgumentOutOfRangeException(nameof(Limit), Limit, "Limit must be a positive integer.");
            }
        }
    }
}
