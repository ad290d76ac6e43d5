using System.Collections.Generic;

namespace Fensanix.Sbo.Logex.Shared.DataObjects.Beas
{
    /// <summary>
    /// A request from the production add-on: MsgType names what to create (e.g. "PLP", "PLP+PL",
    /// "PLP+PL+MR") for the production document BeasDocEntry.
    /// </summary>
    public class ProcessBeasRequestParams
    {
        public string MsgType { get; set; }

        public int BeasDocEntry { get; set; }
    }

    /// <summary>
    /// What a production request produced: the proposal lines, the target location, the last pick
    /// list created and whether it was made ready.
    /// </summary>
    public class ProcessBeasRequestResult
    {
        public string TargetLocationCode { get; set; }

        public int? PickListDocEntry { get; set; }

        public bool IsPickListReady { get; set; }

        public List<ProcessBeasRequestResultLine> Lines { get; set; }
    }

    public class ProcessBeasRequestResultLine
    {
        public int BeasDocEntry { get; set; }

        public int BeasLineNumber { get; set; }

        public string ItemCode { get; set; }

        public double? Quantity { get; set; }

        public int? LUID { get; set; }

        public string ResultInfo { get; set; }
    }
}
