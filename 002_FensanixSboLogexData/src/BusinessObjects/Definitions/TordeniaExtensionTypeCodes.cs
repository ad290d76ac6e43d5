/*
 * Adds this module's extension type codes to the foundation set by subclassing it, so code that
 * names this class sees both the foundation codes and these. Each member is a public const string,
 * which the compiler copies into every assembly that uses it, so a changed value only reaches
 * those assemblies after they are rebuilt. Because the lookup goes by the code alone, a changed
 * value also stops matching anything held under the old one.
 */
namespace Fensanix.Sbo.Logex.Data.BusinessObjects.Definitions
{
    /// <summary>
    /// These codes are added on top of the codes in the foundation TordeniaExtensionTypeCodes. Each
    /// value must be unique across both classes, since the extension lookup uses the code alone.
    /// </summary>
    public class TordeniaExtensionTypeCodes : Foundation.Data.Sbo.BusinessObjects.Definitions.TordeniaExtensionTypeCodes
    {
        /// <summary>
        /// Renaming a constant only breaks compilation of the code that refers to it, while
        /// changing its value changes what is looked up.
        /// </summary>
        public const string IARCHIVINGCONTROLLER = "ARCHCTRL";

        public const string IPRINTREPORTFILTER = "P_RPT_FI"; // for report filter editor

        /// <summary>
        /// Values differ in form, some with underscores and some without, and cannot be worked out
        /// from the constant names, so callers must always use the constant rather than retyping
        /// the text.
        /// </summary>
        public const string IPUTAWAYORDERGENERATOR = "PA_ORD_G";

        public const string ICONSUMPTIONALGORITHM = "CONS_ALG";

        public const string IOSE_PARAMETERSET = "IOSE_PS"; // for fensanix customizing in on screen entry

        public const string IPICKINGFORPRODUCTIONCONTROLLER = "PI_PRD_C";

        public const string IBATCHNUMBERGENERATOR_PRODUCTION = "BATCH_G";

        public const string IBESTBEFOREDATEGENERATOR = "BBD_G";

        public const string IREPLENISHMENTGENERATOR = "REPL_G";

        public const string IOPENSALESORDERCONTROLLER = "OS_ORD_C";

        public const string IPICKLISTPROPOSALGENERATOR = "PLP_GEN";

        public const string IADDITIONALEXPENSESGENERATOR = "AEXP_GEN";

        public const string ISALESDELIVERYNOTEGENERATOR = "SDN_GEN";

        public const string IBATCHNUMBERGENERATOR_RECEPTION = "BATCH_RE";

        public const string IPICKLISTCONTROLLER = "PLCONTR";

        public const string IQUALITYSTATUSRECEPTIONCONTROLLER = "QSRCTRL";

        public const string IINTERFACING_SBOSALESORDER = "ISBOSRDR";

        public const string IINTERFACING_SBOSALESDELIVERY = "ISBOSDLN";

        public const string IINTERFACING_PMXSTOCK = "IPSTOCK";

        public const string IINTERFACING_PMXSTOCKQSCHANGE = "IPSTKQSC";

        public const string IINTERFACING_REPORTMAILER = "IREPMAIL";

        public const string IINTERFACING_SBOPURCHASEORDER = "ISBOPURO";

        public const string IINTERFACING_SBOPURCHASEDELIVERY = "ISBOPDLN";

        public const string IINTERFACING_SBOPURCHASEINVOICE = "ISBOPINV";

        public const string IINTERFACING_SBOPURCHASECREDITNOTE = "ISBOPCN";

        public const string IINTERFACING_SBOPURCHASERETURN = "ISBOPRTN";

        /// <summary>
        /// A separate code from IINTERFACING_SBOPURCHASERETURN, so the two are looked up
        /// independently; IINTERFACING_SBOSALESDELIVERY2 and IINTERFACING_SBOSALESRETURN2 likewise
        /// stand apart from their counterparts without the 2.
        /// </summary>
        public const string IINTERFACING_SBOPURCHASERETURN2 = "ISBOPRTN2";

        public const string IPURCHASEDELIVERYGENERATOR = "IPDN_GE";

        public const string ISAMPLEGENERATOR = "ISMPL_GE";

        public const string ICYCLECOUNTCONTROLLER = "C_C_C";

        public const string IINTERFACING_SBOSALESDELIVERY2 = "ISBOSDL2";

        public const string IINTERFACING_SBOGOODSRECEIPT = "ISBOGR";

        public const string IINTERFACING_SBOGOODSISSUE = "ISBOGI";

        public const string IINTERFACING_SBOSALESRETURN = "ISBOSR";

        public const string IINTERFACING_SBOSALESRETURN2 = "ISBOSR2";

        public const string ISERIALNUMBERCONTROLLER = "SNCONTR";

        public const string IINTERFACING_PMXMOVEORDER = "IPMXMO";

        public const string IINCOMINGPAYMENTGENERATOR = "IPAY_G";

        public const string IPRODUCTIONCONTROLLER = "IPRD_C";

        public const string IINTERFACING_PMXMOVE = "IPMXMV";

        public const string IINTERFACING_SBOSALESINVOICE = "ISBOSINV";

        public const string IINTERFACING_SBOINCOMINGPAYMENT = "ISBOIPAY";

        public const string IINTERFACING_SBOSALESCREDITNOTE = "ISBOSCN";

        public const string IINTERFACING_SBOBUSINESSPARTNER = "ISBOBP";

        public const string ICONTAINERMANAGEMENTCONTROLLER = "CMCONTR"; // for customizing of pallets

        public const string IINTERFACING_SBOITEMMASTERDATA = "ISBOIMD";

        public const string IPICKLISTROBOT = "PLRBT";

        public const string IFREIGHTCHARGESCONTROLLER = "FC_C";

        public const string IINTERFACING_SBOPRODUCTIONISSUE = "ISBOPRDI";

        public const string IINTERFACING_SBOPRODUCTIONRECEIPT = "ISBOPRDR";

        public const string IONRELEASEOFROUTECONTROLLER = "RR_C";

        public const string IONSALESDELIVERYCREATIONCONTROLLER = "SD_C";

        public const string IDOCUMENTSERIESCONTROLLER = "DS_C";

        public const string IBARCODECONTROLLER = "IBC";

        public const string ISALESRETURNGENERATOR = "SR_GEN";

        public const string IINTERFACING_PMXSERIALNUMBERS = "IPMXSN";

        public const string IBESTBEFOREDATERECEPTIONGENERATOR = "IBBDRPG";

        public const string IWAREHOUSEAUTOMATIONCONTROLLER = "WACONTR";

        public const string IBATCHNUMBERGENERATOR_SALESRETURN = "BATCH_SR";

        public const string IADVANCESHIPPINGNOTICE_INTERFACE = "IPMXASN";

        public const string IMOVECONTROLLER = "IMVCONTR";

        public const string IINTERFACING_SBOWHSTRANSFER = "ISBOWT";

        public const string ITHREEPLINVOICINGCONTROLLER = "I3PLCTRL";

        public const string IINTERFACING_PMXPICKLIST = "IPMXPL";

        public const string IINVENTORYCONTROLLER = "IINVCTRL";

        public const string IROUTECONTROLLER = "IRTCTRL";

        public const string ISTOCKALLOCATIONSCREENCONTROLLER = "ISASCTRL";

        public const string IPICKLISTPROPOSALMANAGERCONTROLLER = "IPPMCTRL";

        public const string ILOCATIONCONTROLLER = "LCONTR";

        public const string ICHECKSCONTROLLER = "ICCTRL";

        public const string IPODCONTROLLER = "IPODCTRL";

        public const string ICREATEDELIVERYCONTROLLER = "ICDCTRL";

        public const string IPACKINGCONTROLLER = "IPCTRL";

        public const string IONCONSUMEFORPRODUCTIONCONTROLLER = "ICPCTRL";

        public const string IOPENDOCUMENTSCREENCONTROLLER = "IODOCTRL";

        public const string IRECEIVEFROMWHSCONTROLLER = "RFWCONTR";

        /// <summary>
        /// Sits beside PA_ORD_G; each put-away generator gets its own code, so none of these can
        /// stand in for another.
        /// </summary>
        public const string IPUTAWAYPRODUCTIONGENERATOR = "PA_PRO_G";

        public const string IPUTAWAYRECEIVEFROMWAREHOUSEGENERATOR = "PA_RFW_G";

        public const string ITRACKANDTRACECONTROLLER = "ITAT_C";

        public const string IMINIMUMCUSTOMERSTOCKLEVELCONTROLLER = "IMCSL_C";

        /// <summary>
        /// The compiler accepts two constants with the same value, so when adding a code, check its
        /// value against this class and the foundation class, not just its name.
        /// </summary>
        public const string IINVOICECONTROLLER = "IIVCTRL";
    }
}
