namespace Fensanix.Sbo.Logex.Data.Attributes
{
    using System;

    /// <summary>
    /// Marks a business object type as a warehouse, a zone or a storage location of the warehouse
    /// structure.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = true)]
    public class TordeniaOseAttribute : Attribute
    {
        public bool IsWarehouse { get; set; }

        public bool IsZone { get; set; }

        public bool IsLocation { get; set; }
    }
}
