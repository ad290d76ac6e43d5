// Stand-in for the maker's framework (Fensanix.Foundation): the business-object base classes the providers persist.
using System;
using System.Collections.ObjectModel;
using Fensanix.Foundation.Data.Sbo.Attributes;
using Fensanix.Foundation.Data.Sbo.Utilities;

namespace Fensanix.Foundation.Data.Sbo.BusinessObjects
{
    /// <summary>Base of every business object; its mapped properties carry SboColumnDefinition.</summary>
    public abstract class SboBusinessObject : IDisposable
    {
        /// <summary>Copies what the base class itself holds; it holds no state, so a copy made column by column is complete.</summary>
        public void CopySboBusinesObjectFields(SboBusinessObject source)
        {
        }

        public virtual void Dispose()
        {
        }
    }

    /// <summary>An object keyed by an integer InternalKey that the database assigns.</summary>
    public class TordeniaDataInternalKey : SboBusinessObject
    {
        [SboColumnDefinition("InternalKey")]
        public int InternalKey { get; set; }
    }

    /// <summary>An object keyed by its Code (master data).</summary>
    public class TordeniaUserTableMasterData : SboBusinessObject
    {
        [SboColumnDefinition("Code")]
        public string Code { get; set; }

        [SboColumnDefinition("Name")]
        public string Name { get; set; }
    }

    public enum TordeniaDocumentStatus
    {
        Open,
        Closed,
    }

    public enum TordeniaDocumentLineStatus
    {
        Open,
        Closed,
    }

    /// <summary>A document header: DocEntry and its object type.</summary>
    public interface ITordeniaDocument
    {
        int? DocEntry { get; }

        string ObjType { get; }
    }

    /// <summary>Base of the line objects of a document.</summary>
    public abstract class TordeniaBusinessObjectLine : SboBusinessObject
    {
        /// <summary>The key of the header the line belongs to.</summary>
        [SboColumnDefinition("DocEntry")]
        public int? DocEntry { get; set; }

        [SboColumnDefinition("LineNum")]
        public int? LineNum { get; set; }

        public void SetLineNum(int lineNum)
        {
            LineNum = lineNum;
        }
    }

    /// <summary>A line of a document: its status, quantities and the line it was based on.</summary>
    public class TordeniaDocumentLine : TordeniaBusinessObjectLine
    {
        [SboColumnDefinition("LineStatus")]
        public TordeniaDocumentLineStatus LineStatus { get; set; }

        [SboColumnDefinition("Quantity")]
        public double Quantity { get; set; }

        [SboColumnDefinition("OpenQty")]
        public double OpenQuantity { get; set; }

        [SboColumnDefinition("BaseType")]
        public string BaseType { get; set; }

        [SboColumnDefinition("BaseEntry")]
        public int? BaseEntry { get; set; }

        [SboColumnDefinition("BaseLine")]
        public int? BaseLine { get; set; }
    }

    /// <summary>A document header with its lines.</summary>
    public class TordeniaDocument<TLine> : SboBusinessObject, ITordeniaDocument where TLine : TordeniaDocumentLine
    {
        [SboColumnDefinition("DocEntry")]
        public int? DocEntry { get; set; }

        [SboColumnDefinition("DocStatus")]
        public TordeniaDocumentStatus DocStatus { get; set; }

        [SboColumnDefinition("Canceled")]
        public bool Canceled { get; set; }

        [SboColumnDefinition("Remarks")]
        public string Remarks { get; set; }

        [SboColumnDefinition("UserSign")]
        public int? UserSign { get; set; }

        public string ObjType
        {
            get { return SboAttributeHelper.GetObjectType(GetType()); }
        }

        public Collection<TLine> Lines { get; } = new Collection<TLine>();

        public override void Dispose()
        {
            foreach (TLine line in Lines)
            {
                line.Dispose();
            }
            base.Dispose();
        }
    }
}
