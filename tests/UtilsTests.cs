/*
 * Checks that Utils.GetInt reads each input kind it accepts.
 */
using LitJson;
using Xunit;

namespace DressingRoom.Tests
{
    public class UtilsTests
    {
        [Fact]
        public void GetInt_ReadsEachValueKind()
        {
            Assert.Equal(42, Utils.GetInt(new JSONObject("42")));
            Assert.Equal(7, Utils.GetInt(7));
            // A float 2.5 gives 2 but a double 3.5 gives 4; a JSON string or a long gives -1, and
            // an unparsable string throws.
            Assert.Equal(2, Utils.GetInt(2.5f));
            Assert.Equal(4, Utils.GetInt(3.5));
            Assert.Equal(-12, Utils.GetInt("-12"));
            Assert.Equal(9, Utils.GetInt(new JsonData(9)));
            Assert.Equal(-1, Utils.GetInt(new JSONObject("\"text\"")));
            Assert.Equal(-1, Utils.GetInt(5L));
            Assert.Throws<System.FormatException>(() => Utils.GetInt("x"));
        }
    }
}
