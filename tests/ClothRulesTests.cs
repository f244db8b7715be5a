/*
 * Tables CheckDuplicate, the rule that decides whether two garments clash, over pairs of cloth
 * type and layer. Each row builds both garments alike except for type and layer, then compares the
 * answer from the first garment's side.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace DressingRoom.Tests
{
    public class ClothRulesTests
    {
        /// <summary>
        /// Everything but type and layer is fixed: a female top on a new GameObject, with an empty
        /// index list, body auto-skin type and a null last argument.
        /// </summary>
        static Cloth Make(eClothType type, int layer) =>
            new Cloth(1, "c", "u", type, eModelType.Female, layer, eClothIsTop.Top, new GameObject("c"), new List<int>(), eAutoSkinMeshType.Body, false, null);

        [Theory]
        // Shoes clash only with shoes, whatever the layer, from either side.
        [InlineData(eClothType.Shoe, 1, eClothType.Shoe, 2, true)]
        [InlineData(eClothType.Shoe, 5, eClothType.Accessories, 5, false)]
        [InlineData(eClothType.Upper, 5, eClothType.Shoe, 5, false)]
        [InlineData(eClothType.Accessories, 210, eClothType.Accessories, 210, true)]
        [InlineData(eClothType.Accessories, 210, eClothType.Accessories, 211, false)]
        [InlineData(eClothType.Suit, 5, eClothType.Accessories, 5, false)]
        // A suit clashes with everything but underwear in layers 111 to 150, from both sides.
        [InlineData(eClothType.Suit, 1, eClothType.Under, 111, false)]
        [InlineData(eClothType.Suit, 1, eClothType.Under, 150, false)]
        [InlineData(eClothType.Suit, 1, eClothType.Under, 110, true)]
        [InlineData(eClothType.Suit, 1, eClothType.Under, 151, true)]
        [InlineData(eClothType.Under, 120, eClothType.Suit, 1, false)]
        [InlineData(eClothType.Under, 100, eClothType.Suit, 1, true)]
        [InlineData(eClothType.Upper, 120, eClothType.Suit, 1, true)]
        [InlineData(eClothType.Suit, 1, eClothType.Upper, 120, true)]
        // Otherwise only the same type on the same layer clashes.
        [InlineData(eClothType.Upper, 10, eClothType.Upper, 10, true)]
        [InlineData(eClothType.Upper, 10, eClothType.Upper, 11, false)]
        [InlineData(eClothType.Upper, 10, eClothType.Under, 10, false)]
        public void CheckDuplicate(eClothType type, int layer, eClothType otherType, int otherLayer, bool clash)
        {
            // Only the first garment's CheckDuplicate is called, so the rows that swap the two
            // garments cover the other direction.
            Assert.Equal(clash, Make(type, layer).CheckDuplicate(Make(otherType, otherLayer)));
        }
    }
}
