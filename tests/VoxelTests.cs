/*
 * Checks that Voxel packs a position into one int key by 5-unit cells and unpacks it, and that
 * jointInt puts a value in the top byte above a 24-bit value and splits it back.
 */
using UnityEngine;
using Xunit;

namespace DressingRoom.Tests
{
    public class VoxelTests
    {
        // Cells are floor(v / 5) offset by 128, packed y<<16 | x<<8 | z; HashDecode gives the cells back.
        [Theory]
        [InlineData(0f, 0f, 0f, 0x808080)]
        [InlineData(-0.1f, 4.9f, 5f, (128 << 16) | (127 << 8) | 129)]
        [InlineData(639f, -640f, -5.01f, (0 << 16) | (255 << 8) | 126)]
        public void HashEncode_PacksFlooredCells_AndDecodeInvertsIt(float x, float y, float z, int expected)
        {
            Vector3 v = new Vector3(x, y, z);
            int key = Voxel.HashEncode(ref v);
            // E.g. (-0.1, 4.9, 5): x floors to cell -1, giving 127; y to 0, giving 128; z to 1,
            // giving 129.
            Assert.Equal(expected, key);

            int cx = 0, cy = 0, cz = 0;
            Voxel.HashDecode(key, ref cx, ref cy, ref cz);
            // Decode is checked against the signed cells, so it removes the 128 offset.
            Assert.Equal(Mathf.FloorToInt(x / Voxel.cubeSize), cx);
            Assert.Equal(Mathf.FloorToInt(y / Voxel.cubeSize), cy);
            Assert.Equal(Mathf.FloorToInt(z / Voxel.cubeSize), cz);
        }

        [Fact]
        public void JointInt_PutsMeshInTopByte_AndSplitsBack()
        {
            // 3 goes into the top byte above 0x123456, giving 0x03123456.
            int joined = Voxel.jointInt(3, 0x123456);
            Assert.Equal(0x03123456, joined);
            Assert.Equal(3, Voxel.jointInt_HighParam(joined));

            int high = 0, low = 0;
            Voxel.jointInt_split(joined, ref high, ref low);
            Assert.Equal(3, high);
            Assert.Equal(0x123456, low);
        }
    }
}
