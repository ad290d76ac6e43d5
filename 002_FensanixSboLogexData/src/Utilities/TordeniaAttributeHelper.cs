using System;
using System.Reflection;
using Fensanix.Foundation;
using Fensanix.Foundation.Data.Sbo.BusinessObjects;
using Fensanix.Sbo.Logex.Data.Attributes;

namespace Fensanix.Sbo.Logex.Data.Utilities
{
    /// <summary>
    /// Reads the TordeniaOseAttribute that marks a business object type as warehouse, zone or storage
    /// location.
    /// </summary>
    public static class TordeniaAttributeHelper
    {
        #region TordeniaOseAttribute

        /// <summary>
        /// Returns TordeniaOseAttribute attribute for a specified business object type.
        /// </summary>
        public static TordeniaOseAttribute GetTordeniaOseAttribute(Type objectType)
        {
            // Returns null when the type has no such attribute.
            return (TordeniaOseAttribute)Attribute.GetCustomAttribute(objectType, typeof(TordeniaOseAttribute));
        }

        /// <summary>
        /// Returns true if business object type has TordeniaOseAttribute attribute and IsWarehouse flag set to true in that attribute.
        /// </summary>
        public static bool IsWarehouse(Type boType)
        {
            var attr = GetTordeniaOseAttribute(boType);
            if (attr == null) return false;
            return attr.IsWarehouse;
        }

        /// <summary>
        /// Returns true if business object type has TordeniaOseAttribute attribute and IsWarehouse flag set to true in that attribute.
        /// </summary>
        public static bool IsWarehouse(SboBusinessObject bo)
        {
            // Checks on the runtime type, so attributes of the derived class count.
            Validate.IsNotNull(bo, "BusinessObject");
            return IsWarehouse(bo.GetType());
        }

        /// <summary>
        /// Returns true if business object type has TordeniaOseAttribute attribute and IsZone flag set to true in that attribute.
        /// </summary>
        public static bool IsZone(Type boType)
        {
            var attr = GetTordeniaOseAttribute(boType);
            if (attr == null) return false;
            return attr.IsZone;
        }

        /// <summary>
        /// Returns true if business object type has TordeniaOseAttribute attribute and IsZone flag set to true in that attribute.
        /// </summary>
        public static bool IsZone(SboBusinessObject bo)
        {
            Validate.IsNotNull(bo, "BusinessObject");
            return IsZone(bo.GetType());
        }

        /// <summary>
        /// Returns true if business object type has TordeniaOseAttribute attribute and IsLocation flag set to true in that attribute.
        /// </summary>
        public static bool IsStorageLocation(Type boType)
        {
            var attr = GetTordeniaOseAttribute(boType);
            if (attr == null) return false;
            return attr.IsLocation;
        }

        /// <summary>
        /// Returns true if business object type has TordeniaOseAttribute attribute and IsLocation flag set to true in that attribute.
        /// </summary>
        public static bool IsStorageLocation(SboBusinessObject bo)
        {
            Validate.IsNotNull(bo, "BusinessObject");
            return IsStorageLocation(bo.GetType());
        }

        #endregion

    }
}
