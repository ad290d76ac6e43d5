// Stand-in for the maker's framework (Fensanix.Foundation): references to a document and to a document line.
using System;
using Fensanix.Foundation.Data.Sbo.BusinessObjects.Definitions;
using Fensanix.Foundation.Data.Sbo.Utilities;

namespace Fensanix.Foundation.Data.Sbo.DataObjects
{
    /// <summary>A document by its object type and DocEntry; sorts by type, then entry.</summary>
    public class DocumentRef : IComparable<DocumentRef>, IEquatable<DocumentRef>
    {
        public DocumentRef(string docType, int docEntry)
        {
            DocType = docType;
            DocEntry = docEntry;
        }

        public DocumentRef(SboObjectType docType, int docEntry) : this(SboHelperBase.ConvertObjectTypeToString(docType), docEntry)
        {
        }

        public string DocType { get; }

        public int DocEntry { get; }

        public int CompareTo(DocumentRef other)
        {
            int result = string.CompareOrdinal(DocType, other.DocType);
            return result != 0 ? result : DocEntry.CompareTo(other.DocEntry);
        }

        public bool Equals(DocumentRef other)
        {
            return other != null && SboHelperBase.IsSameObjectType(DocType, other.DocType) && DocEntry == other.DocEntry;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as DocumentRef);
        }

        public override int GetHashCode()
        {
            return ((DocType ?? "").Trim().ToUpperInvariant().GetHashCode() * 397) ^ DocEntry;
        }

        public override string ToString()
        {
            return DocType + "/" + DocEntry;
        }
    }

    /// <summary>A document line by its object type, DocEntry and LineNum.</summary>
    public class DocumentLineRef : DocumentRef, IEquatable<DocumentLineRef>
    {
        public DocumentLineRef(string docType, int docEntry, int lineNum) : base(docType, docEntry)
        {
            LineNum = lineNum;
        }

        public int LineNum { get; }

        public bool Equals(DocumentLineRef other)
        {
            return base.Equals(other) && LineNum == other.LineNum;
        }

        public override bool Equals(object obj)
        {
            return obj is DocumentLineRef line ? Equals(line) : false;
        }

        public override int GetHashCode()
        {
            return (base.GetHashCode() * 397) ^ LineNum;
        }

        public override string ToString()
        {
            return base.ToString() + "/" + LineNum;
        }
    }
}
