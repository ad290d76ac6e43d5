namespace Fensanix.Sbo.Logex.Data
{
    /// <summary>
    /// Whether a query reads the archive and where the archive tables are.
    /// </summary>
    public class ArchivingInfo
    {
        public ArchiveUse Use { get; set; }

        /// <summary>
        /// Put in front of an archive table name, e.g. the archive schema followed by a dot.
        /// </summary>
        public string TablePrefix { get; set; }
    }
}
