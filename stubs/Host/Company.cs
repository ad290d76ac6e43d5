// Stand-in for the ERP's DI API (SAPbobsCOM.Company): the company session of a connection, answered from its settings and the company database.
using System;
using System.Data.Common;
using System.Globalization;
using Fensanix.Foundation;
using Fensanix.Foundation.Data.Sbo;

namespace SAPbobsCOM
{
    public class Company
    {
        private readonly TordeniaDbConnection m_connection;

        public Company(TordeniaDbConnection connection)
        {
            m_connection = connection;
        }

        /// <summary>True when the ERP user of the connection settings exists in the company.</summary>
        public bool Connected
        {
            get
            {
                try
                {
                    int userKey = m_connection.InternalKeySboUser;
                    return true;
                }
                catch (FensanixException)
                {
                    return false;
                }
            }
        }

        public string CompanyDB
        {
            get { return m_connection.ConnectionStringObject.CompanyDB; }
        }

        /// <summary>The company name from the ERP's administration table (OADM).</summary>
        public string CompanyName
        {
            get
            {
                using (DbCommand command = m_connection.CreateCommand("SELECT \"CompnyName\" FROM \"OADM\" LIMIT 1"))
                {
                    return Convert.ToString(command.ExecuteScalar(), CultureInfo.InvariantCulture);
                }
            }
        }
    }
}
