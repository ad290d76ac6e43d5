using System.Collections.Generic;
using Fensanix.Sbo.Logex.Shared.DataObjects;

namespace Fensanix.Sbo.Logex.Shared.Interfaces
{
    /// <summary>
    /// Collects usage counters for the product feedback program.
    /// </summary>
    public interface ITordeniaFeedbackProvider
    {
        void SaveFeedbackDataToDatabase(ConnectionParams connectionParams, Dictionary<string, int> counters, string startupDurationSecondsString);

        bool GetFeedbackActivation(ConnectionParams connectionParams);
    }
}
