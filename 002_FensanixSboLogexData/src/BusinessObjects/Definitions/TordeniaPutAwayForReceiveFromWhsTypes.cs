/*
 * Put-away generation choices for receiving from a warehouse; GENERATE_FULL_PALLET holds the
 * plural text GENERATE_FULL_PALLETS.
 */
namespace Fensanix.Sbo.Logex.Data.BusinessObjects.Definitions
{
    public class TordeniaPutAwayForReceiveFromWhsTypes
    {
        public const string DO_NOT_GENERATE = "DO_NOT_GENERATE";

        public const string GENERATE = "GENERATE";

        public const string GENERATE_FULL_PALLET = "GENERATE_FULL_PALLETS";
    }
}
