/*
 * Carries a serial-number warning as a message key plus its parameters, in the dictionary
 * IsSerialNumberAllowed receives by ref.
 */
using Fensanix.Sbo.Logex.Data.BusinessObjects.Localization;

namespace Fensanix.Sbo.Logex.Data.Generators.SerialNumberController
{
    public class SerialNumberWarnReply
    {
        public SerialNumberWarnReply() { }

        public string MessageKey { get; set; }

        public object[] MessageParams { get; set; }
    }
}
