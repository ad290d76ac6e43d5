// Namespaces of the data layer that the code imports but that hold no type in this part of the
// program; declared here so the imports resolve.
namespace Fensanix.Sbo.Logex.Data.BusinessObjects.Generic { }
namespace Fensanix.Sbo.Logex.Data.BusinessObjects.Localization { }
namespace Fensanix.Sbo.Logex.Data.DataObjects.SupplyBulk { }
namespace Fensanix.Sbo.Logex.Data.DataObjects.SupplyReservation { }
namespace Fensanix.Sbo.Logex.Data.DataObjects.WarehouseTransfer { }
namespace Fensanix.Sbo.Logex.Data.DataObjects.Wizard { }
namespace Fensanix.Sbo.Logex.Data.Jobs { }
namespace Fensanix.Sbo.Logex.Data.Providers.Generics { }
