/*
 * Holds the table name, description and XML definition of TORDENIA_WOLI, with nested constants for
 * each extra column's name and description.
 */
namespace Fensanix.Sbo.Logex.Data.BusinessObjects.Definitions.Tables
{
    /// <summary>
    /// The lines of a weigh order (TORDENIA_WOLI) besides the document line columns.
    /// </summary>
    public class TordeniaWeighOrderLineTable
    {
        public const string NAME = "TORDENIA_WOLI";

        public const string DESCR = "Weigh order lines";

        /// <summary>
        /// Defines BatchSequence as a nullable integer and QuantityWeighed as a DECIMAL(19,6),
        /// which allows 13 digits before the point and 6 after. The column names here must match
        /// the Columns constants below.
        /// </summary>
        public const string TableDefXml = "<TableDefXml name=\"TORDENIA_WOLI\" objectName=\"TordeniaWeighOrderLine\" descr=\"Weigh order lines\"><columnDef name=\"BatchSequence\" type=\"INTEGER\" nullable=\"true\" propertyName=\"BatchSequence\" descr=\"Batch sequence\" /><columnDef name=\"QuantityWeighed\" type=\"DECIMAL\" precision=\"19\" scale=\"6\" propertyName=\"QuantityWeighed\" descr=\"Quantity weighed\" /></TableDefXml>";

        /// <summary>
        /// Each nested class mirrors one columnDef of the XML, so other code can refer to a
        /// column's name and description without repeating the string literals.
        /// </summary>
        public class Columns
        {
            public class BatchSequence
            {
                public const string NAME = "BatchSequence";

                public const string DESCR = "Batch sequence";
            }

            public class QuantityWeighed
            {
                public const string NAME = "QuantityWeighed";

                public const string DESCR = "Quantity weighed";
            }
        }
    }
}
