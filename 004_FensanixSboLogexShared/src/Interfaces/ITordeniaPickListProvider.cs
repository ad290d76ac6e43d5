/*
 * Declares the pick list calls on a connection: generating a list or a wave, making a list ready,
 * picking by line or by item code, skipping a line, and closing one or all lists. Header info and
 * line info each have a setter that returns nothing and a getter with its own result type.
 */
using Fensanix.Sbo.Logex.Shared.DataObjects;

namespace Fensanix.Sbo.Logex.Shared.Interfaces
{
    public interface ITordeniaPickListProvider
    {
        void ClosePickList(ConnectionParams connectionParams, ClosePickListParams closePickListParams);

        void CloseAllPickLists(ConnectionParams connectionParams);

        GeneratePickListResult GeneratePickList(ConnectionParams connectionParams, GeneratePickListParams generatePickListParams);

        GeneratePickListWaveResult GeneratePickListWave(ConnectionParams connectionParams, GeneratePickListWaveParams generatePickListWaveParams);

        void MakePickListReady(ConnectionParams connectionParams, MakePickListReadyParams makePickListReadyParams);

        void SetPickListHeaderInfo(ConnectionParams connectionParams, SetPickListHeaderInfoParams setPickListHeaderInfoParams);

        /// <summary>
        /// Picking can address stock by pick list line or by item code, but skipping exists only
        /// per line.
        /// </summary>
        void PickByPickListLine(ConnectionParams connectionParams, PickByPickListLineParams pickByPickListLineParams);

        void PickByItemCode(ConnectionParams connectionParams, PickByItemCodeParams pickByItemCodeParams);

        void SkipPickingByPickListLine(ConnectionParams connectionParams, SkipPickingByPickListLineParams skipPickingByPickListLineParams);

        void SetPickListLineInfo(ConnectionParams connectionParams, SetPickListLineInfoParams setPickListLineInfoParams);

        GetPickListHeaderInfoResult GetPickListHeaderInfo(ConnectionParams connectionParams, GetPickListHeaderInfoParams getPickListHeaderInfoParams);

        GetPickListLineInfoResult GetPickListLineInfo(ConnectionParams connectionParams, GetPickListLineInfoParams getPickListLineInfoParams);
    }
}
