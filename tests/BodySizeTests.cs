using System;
using UnityEngine;
using Xunit;

namespace DressingRoom.Tests
{
    public class BodySizeTests
    {
        // BodySize is internal, so it is built and read through reflection.
        static float Field(object o, string name) => (float)o.GetType().GetField(name).GetValue(o);

        // Female 165 scaled by 1.05, male 175 scaled by 1.1: weight by 2*ratio-1, legs 1.5x faster,
        // chest linearly, chest gap untouched; other types stay zero.
        [Theory]
        [InlineData(eModelType.Female, 173.25f, 173.25f, 55f, 88.2f, 40.635f, 18f)]
        [InlineData(eModelType.Male, 192.5f, 192.5f, 84f, 101.2f, 57.5f, 20f)]
        [InlineData((eModelType)0, 170f, 0f, 0f, 0f, 0f, 0f)]
        public void Rescales_DefaultsToHeight(eModelType type, float height, float h, float weight, float chest, float legup, float gap)
        {
            Type t = typeof(ModelData).Assembly.GetType("BodySize");
            object size = Activator.CreateInstance(t, type, height);
            Assert.Equal(h, Field(size, "s_height"), 3);
            Assert.Equal(weight, Field(size, "s_weight"), 3);
            Assert.Equal(chest, Field(size, "s_chest"), 3);
            Assert.Equal(legup, Field(size, "s_legup"), 3);
            Assert.Equal(gap, Field(size, "s_chest_gap"), 3);
        }
    }
}
