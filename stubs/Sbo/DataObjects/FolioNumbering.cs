// Stand-in for the maker's framework (Fensanix.Foundation): the folio numbering of an ERP document,
// which the API passes through by value.
namespace Fensanix.Foundation.Data.Sbo.DataObjects
{
    public enum FolioNumbering
    {
    }
}
