/*
 * Reads move records from interface files and turns them into ad hoc moves of logistic units,
 * returning the references of every move document created across all destinations.
 */
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using Fensanix.Foundation.Data.Sbo;
using Fensanix.Foundation.Data.Sbo.DataObjects;
using Fensanix.Sbo.Logex.Data.Extensions.Interfacing;
using Fensanix.Sbo.Logex.Data.Providers;

namespace Fensanix.Sbo.Logex.Data.Generators.Interfacing
{
    /// <summary>
    /// Imports moves of whole logistic units: each record is "logistic unit key;destination location".
    /// </summary>
    public class DefaultMoveInterface : ITordeniaMoveInterface
    {
        public string[] GetFiles(string inputPath)
        {
            return InterfaceFile.GetFiles(inputPath);
        }

        public Collection<DocumentRef> ImportMove(string filePath, TordeniaDbConnection connection)
        {
            var moves = new Collection<DocumentRef>();
            var provider = new TordeniaMoveProvider(connection);
            // Records are grouped by destination in field 1, so all units going to one location
            // are moved in a single call. Field 0 must parse as an integer key, or the whole
            // import throws before any later group is moved.
            foreach (var destination in InterfaceFile.ReadRecords(filePath).GroupBy(r => r[1], r => int.Parse(r[0], CultureInfo.InvariantCulture)))
            {
                foreach (DocumentRef move in provider.MakeAdHocMoveForLUIDs(destination.ToList(), destination.Key, null, null, null))
                {
                    moves.Add(move);
                }
            }
            return moves;
        }
    }
}
