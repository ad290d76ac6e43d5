namespace Fensanix.Sbo.Logex.Shared.Enums
{
    /// <summary>
    /// Database server of the ERP company a caller connects to.
    /// </summary>
    public enum DataServerTypes
    {
        MSSQL2005,
        MSSQL2008,
        MSSQL2012,
        MSSQL2014,
        MSSQL2016,
        MSSQL2017,
        MSSQL2019,
        MSSQL2022,
        HANADB
    }
}
