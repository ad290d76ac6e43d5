namespace Fensanix.Sbo.Logex.Data
{
    using System;

    /// <summary>
    /// Which archived data a query uses besides the live data.
    /// </summary>
    [Flags]
    public enum ArchiveUse
    {
        ReadArchive = 1
    }

    public static class ArchiveUseExtensions
    {
        /// <summary>
        /// True when every flag of flag is set in use.
        /// </summary>
        public static bool Has(this ArchiveUse use, ArchiveUse flag)
        {
            return (use & flag) == flag;
        }
    }
}
