using Xunit;

namespace DressingRoom.Tests
{
    public class StatureInfoTests
    {
        [Fact]
        public void Index_FollowsFieldOrder_OutOfRangeIgnored()
        {
            StatureInfo s = new StatureInfo();
            for (int i = 0; i < 19; i++) s.SetIndex(i, i + 1);
            s.SetIndex(19, 99f);
            s.SetIndex(-1, 99f);
            Assert.Equal(new float[] { 1, 2, 19 }, new[] { s.height, s.weight, s.head });
            Assert.Equal(5f, s.hip);
            Assert.Equal(15f, s.chestgap);
            for (int i = 0; i < 19; i++) Assert.Equal(i + 1, s.GetIndex(i));
            Assert.Equal(0f, s.GetIndex(19));
        }
    }
}
