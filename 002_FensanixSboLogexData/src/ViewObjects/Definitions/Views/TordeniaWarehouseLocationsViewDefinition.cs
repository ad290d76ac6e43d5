/*
 * Column name constants for the warehouse locations view, covering code, name, level, parent code
 * and two warehouse codes.
 */
namespace Fensanix.Sbo.Logex.Data.ViewObjects.Definitions.Views {
    public class TordeniaWarehouseLocationsViewDefinition {

        /// <summary>
        /// Unlike the other definitions, Columns here is an instantiable class with a public
        /// constructor; an instance carries no data, since every member is static.
        /// </summary>
        public class Columns {
            public Columns() {
            }

            public static class Code {
                public const string NAME = "Code";
            }

            public static class Level {
                public const string NAME = "Level";
            }

            public static class Name {
                public const string NAME = "Name";
            }

            public static class ParentCode {
                public const string NAME = "ParentCode";
            }

            public static class SboWhsCode {
                public const string NAME = "SboWhsCode";
            }

            public static class WhsCode {
                public const string NAME = "WhsCode";
            }
        }
    }
}
