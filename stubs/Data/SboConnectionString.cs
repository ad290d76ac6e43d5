// Stand-in for the maker's framework (Fensanix.Foundation): the settings of one ERP company connection.
using System;
using System.Text;

namespace Fensanix.Foundation.Data.Sbo
{
    /// <summary>The database server kind of the ERP company. The HANA names are one value.</summary>
    public enum SboServerType
    {
        Ds2005,
        Ds2008,
        Ds2012,
        Ds2014,
        Ds2016,
        Ds2017,
        Ds2019,
        Ds2022,
        Hana,
        HANA = Hana,
        dst_HANADB = Hana,
        SLHana = Hana
    }

    /// <summary>Connection settings; two instances with the same values are equal (used as a dictionary key).</summary>
    public class SboConnectionString : IEquatable<SboConnectionString>
    {
        public string Server { get; set; }
        public string CompanyDB { get; set; }
        public string DbUserName { get; set; }
        public string DbPassword { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public bool UseTrusted { get; set; }
        public int MinPoolSize { get; set; }
        public int MaxPoolSize { get; set; }
        public bool Pooling { get; set; }
        public SboServerType ServerType { get; set; }

        public SboConnectionString Clone()
        {
            return (SboConnectionString)MemberwiseClone();
        }

        /// <summary>The settings as text; the database login and the ERP login are included on request.</summary>
        public string ToString(bool includeDbCredentials, bool includeSboCredentials)
        {
            var sb = new StringBuilder();
            sb.Append("Server=").Append(Server).Append(";Database=").Append(CompanyDB).Append(";ServerType=").Append(ServerType);
            if (includeDbCredentials)
            {
                sb.Append(";User Id=").Append(DbUserName).Append(";Password=").Append(DbPassword);
            }
            if (includeSboCredentials)
            {
                sb.Append(";SboUser=").Append(UserName).Append(";SboPassword=").Append(Password);
            }
            return sb.ToString();
        }

        public bool Equals(SboConnectionString other)
        {
            return other != null && Server == other.Server && CompanyDB == other.CompanyDB && DbUserName == other.DbUserName
                && DbPassword == other.DbPassword && UserName == other.UserName && Password == other.Password
                && UseTrusted == other.UseTrusted && MinPoolSize == other.MinPoolSize && MaxPoolSize == other.MaxPoolSize
                && Pooling == other.Pooling && ServerType == other.ServerType;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as SboConnectionString);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                int hash = 17;
                foreach (object value in new object[] { Server, CompanyDB, DbUserName, DbPassword, UserName, Password, UseTrusted, MinPoolSize, MaxPoolSize, Pooling, ServerType })
                {
                    hash = hash * 31 + (value?.GetHashCode() ?? 0);
                }
                return hash;
            }
        }
    }
}
