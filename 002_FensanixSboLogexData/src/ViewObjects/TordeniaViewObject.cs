namespace Fensanix.Sbo.Logex.Data.ViewObjects
{
    using System;
    using Foundation.Data.Sbo.BusinessObjects;

    /// <summary>
    /// The rows of a view query with typed access to the columns of the current row. A view is
    /// made around the recordset of its query, e.g. by RunQuery&lt;TView&gt;.
    /// </summary>
    public abstract class TordeniaViewObject : ISboRecordset
    {
        protected TordeniaViewObject(ISboRecordset recordset)
        {
            Recordset = recordset ?? throw new ArgumentNullException(nameof(recordset));
        }

        protected ISboRecordset Recordset { get; }

        public int RecordCount => Recordset.RecordCount;

        public bool EoF => Recordset.EoF;

        public bool BoF => Recordset.BoF;

        public dynamic this[string columnName] => Recordset[columnName];

        public dynamic this[int columnIndex] => Recordset[columnIndex];

        public void MoveFirst() => Recordset.MoveFirst();

        public void MoveNext() => Recordset.MoveNext();

        public void MovePrevious() => Recordset.MovePrevious();

        public void MoveLast() => Recordset.MoveLast();

        public T GetTypedValue<T>(string columnName) => Recordset.GetTypedValue<T>(columnName);

        public T GetTypedValue<T>(int columnIndex) => Recordset.GetTypedValue<T>(columnIndex);

        public void Dispose() => Recordset.Dispose();
    }
}
