/*
 * Contract for choosing the quality status code that goods get on reception, based on parameters,
 * the item, the batch number and the business partner.
 */
namespace Fensanix.Sbo.Logex.Data.Generators.QualityStatusReceptionController
{
    using Foundation.Collections;
    using Foundation.Data.Sbo;
    using Foundation.Data.Sbo.BusinessObjects;
    using DataObjects;

    /// <summary>
    /// Decides the quality status received goods get.
    /// </summary>
    public interface IQualityStatusReceptionController
    {
        TordeniaDbConnection Connection { get; set; }

        string GetQualityStatusCodeForReception(TordeniaDictionary<string, TordeniaParameterValue> parameters, TordeniaItemInfo itemInfo, string batchNumber, string cardCode);
    }
}
