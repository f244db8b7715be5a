/*
 * Checks ClothColorControl's two hex conversions: colour to a six-digit lowercase string, and that
 * string back to a colour.
 */
using System;
using UnityEngine;
using Xunit;

namespace DressingRoom.Tests
{
    public class ClothColorControlTests
    {
        [Fact]
        public void ColorToString_TruncatesToLowercaseHex()
        {
            // 0.5 * 255 = 127.5 -> 7f, 0.1 * 255 = 25.5 -> 19.
            Assert.Equal("ff7f19", ClothColorControl.ColorToString(new Color(1f, 0.5f, 0.1f)));
        }

        [Fact]
        public void StringToColor_DividesBy255_WhiteForWrongLength_ThrowsOnBadHex()
        {
            Color c = ClothColorControl.StringToColor("ff8000");
            Assert.Equal(1f, c.r);
            // 0x80 is 128, and the channel is divided by 255, not 256.
            Assert.Equal(128f / 255f, c.g);
            Assert.Equal(0f, c.b);
            // Strings shorter or longer than six characters give white rather than throwing, while
            // six characters with non-hex digits throw FormatException.
            Assert.Equal(Color.white, ClothColorControl.StringToColor("fff"));
            Assert.Equal(Color.white, ClothColorControl.StringToColor("ff00000"));
            Assert.Throws<FormatException>(() => ClothColorControl.StringToColor("zz0000"));
        }
    }
}
