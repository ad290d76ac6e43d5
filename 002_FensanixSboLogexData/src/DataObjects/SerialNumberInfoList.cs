namespace Fensanix.Sbo.Logex.Data.DataObjects
{
    using System;
    using System.Collections.ObjectModel;
    using System.Linq;

    /// <summary>
    /// Serial number infos in the order they were added.
    /// </summary>
    public class SerialNumberInfoList
    {
        public Collection<SerialNumberInfo> FullList { get; } = new Collection<SerialNumberInfo>();

        public int Count
        {
            get { return FullList.Count; }
        }

        public void AddInfo(SerialNumberInfo info)
        {
            FullList.Add(info);
        }

        /// <summary>
        /// The first added serial number of the batch, or null when the batch has none.
        /// </summary>
        public SerialNumberInfo GetFirstSerialNumber(string batchNumber)
        {
            return FullList.FirstOrDefault(_ => string.Equals(_.BatchNumber, batchNumber, StringComparison.OrdinalIgnoreCase));
        }
    }
}
