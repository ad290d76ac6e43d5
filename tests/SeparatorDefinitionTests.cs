/*
 * Checks that Split returns one value per segment of a merged line, keeping the empty middle
 * segment as an empty string.
 */
using Fensanix.Sbo.Logex.Data.Utilities;
using Xunit;

namespace Fensanix.Sbo.Logex.Tests
{
    public class SeparatorDefinitionTests
    {
        [Fact]
        public void SplitsMergedLineValuesOnePerSegment()
        {
            Assert.Equal(new[] { "A1", "", "B2" }, SeparatorDefinition.Split((object)("A1" + SeparatorDefinition.SEPARATORVALUE + "|B2")));
        }
    }
}
