/*
 * Checks how UIChangeSizeSlider's value moves: it starts at the range midpoint, SetValue blends
 * from 1.0 toward the target by the weight, and Reset returns to the start value.
 */
using UnityEngine;
using Xunit;

namespace DressingRoom.Tests
{
    public class UIChangeSizeSliderTests
    {
        [Fact]
        public void SetValue_BlendsTowardOne_ResetReturnsToMidpoint()
        {
            UIChangeSizeSlider s = new UIChangeSizeSlider("a", new Rect(0, 0, 50, 20), 0.8f, 1.2f);
            Assert.Equal(1.0f, s._slider_value, 5);
            s.SetValue(1.2f, 0.5f);
            // 1.0 + (1.2 − 1.0) × 0.5 = 1.1; weight 0 keeps 1.0, weight 1 gives 0.6 even below the
            // 0.8 minimum.
            Assert.Equal(1.1f, s._slider_value, 5);
            s.SetValue(0.6f, 0f);
            Assert.Equal(1.0f, s._slider_value, 5);
            s.SetValue(0.6f, 1f);
            Assert.Equal(0.6f, s._slider_value, 5);
            s.Reset();
            Assert.Equal(1.0f, s._slider_value, 5);
        }

        [Fact]
        public void SetRealValue_DividesByScale_ResetReturnsToStartValue()
        {
            UIChangeSizeSlider s = new UIChangeSizeSlider("b", new Rect(0, 0, 50, 20), 0.8f, 1.2f, 1.1f, 80f);
            s.SetRealValue(72f, false);
            // 72 / 80 = 0.9; Reset goes back to the given start value 1.1.
            Assert.Equal(0.9f, s._slider_value, 5);
            s.Reset();
            Assert.Equal(1.1f, s._slider_value, 5);
        }
    }
}
