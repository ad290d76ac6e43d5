namespace Fensanix.Sbo.Logex.Data.BusinessObjects.BeasIntegration
{
    using System;
    using System.Globalization;
    using System.Linq;
    using System.Text;

    /// <summary>
    /// A message to the production system, sent as the text parameter of a common input row.
    /// </summary>
    public abstract class BeasMessage
    {
        /// <summary>
        /// One "Name=Value" line per property that has a value, in the order the properties are
        /// declared; numbers and dates in the invariant culture.
        /// </summary>
        public string GetMessage()
        {
            var message = new StringBuilder();
            foreach (var property in GetType().GetProperties().OrderBy(_ => _.MetadataToken))
            {
                object value = property.GetValue(this, null);
                if (value != null)
                {
                    message.Append(property.Name).Append('=').Append(Convert.ToString(value, CultureInfo.InvariantCulture)).Append("\r\n");
                }
            }
            return message.ToString();
        }
    }
}
