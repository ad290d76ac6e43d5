// Stand-in for the maker's framework (Fensanix.Foundation): a command whose reader holds its rows in memory.
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;

namespace Fensanix.Foundation.Data.Sbo
{
    /// <summary>
    /// The ERP's database servers let one connection run commands while a reader of it is open; the
    /// stand-in server does not. A reader of this command therefore reads all its rows at once and
    /// frees the connection before the caller reads them.
    /// </summary>
    internal sealed class BufferedDbCommand : DbCommand
    {
        private readonly DbCommand m_inner;

        public BufferedDbCommand(DbCommand inner)
        {
            m_inner = inner;
        }

        public override string CommandText { get => m_inner.CommandText; set => m_inner.CommandText = value; }
        public override int CommandTimeout { get => m_inner.CommandTimeout; set => m_inner.CommandTimeout = value; }
        public override CommandType CommandType { get => m_inner.CommandType; set => m_inner.CommandType = value; }
        public override bool DesignTimeVisible { get => m_inner.DesignTimeVisible; set => m_inner.DesignTimeVisible = value; }
        public override UpdateRowSource UpdatedRowSource { get => m_inner.UpdatedRowSource; set => m_inner.UpdatedRowSource = value; }
        protected override DbConnection DbConnection { get => m_inner.Connection; set => m_inner.Connection = value; }
        protected override DbParameterCollection DbParameterCollection => m_inner.Parameters;
        protected override DbTransaction DbTransaction { get => m_inner.Transaction; set => m_inner.Transaction = value; }

        public override void Cancel() => m_inner.Cancel();
        public override int ExecuteNonQuery() => m_inner.ExecuteNonQuery();
        public override object ExecuteScalar() => m_inner.ExecuteScalar();
        public override void Prepare() => m_inner.Prepare();
        protected override DbParameter CreateDbParameter() => m_inner.CreateParameter();

        /// <summary>
        /// The behavior argument is ignored and never reaches the inner command, so flags such as
        /// CloseConnection or SequentialAccess have no effect here, unlike on a provider's own
        /// command.
        /// </summary>
        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
        {
            var tables = new List<DataTable>();
            using (DbDataReader reader = m_inner.ExecuteReader())
            {
                do
                {
                    var table = new DataTable { Locale = CultureInfo.InvariantCulture };
                    for (int i = 0; i < reader.FieldCount; i++)
                    {
                        string name = reader.GetName(i);
                        // A repeated column name gets its position appended (a second Id at index
                        // 3 becomes Id_3), whereas a provider's reader reports the repeated name
                        // unchanged.
                        table.Columns.Add(table.Columns.Contains(name) ? name + "_" + i : name, reader.GetFieldType(i));
                    }
                    var values = new object[reader.FieldCount];
                    while (reader.Read())
                    {
                        reader.GetValues(values);
                        table.Rows.Add(values);
                    }
                    tables.Add(table);
                }
                while (reader.NextResult());
            }
            return new DataTableReader(tables.ToArray());
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                m_inner.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
