/*
 * Static registry of loaded garments and other assets, keyed by id, in which visibility marks what
 * is worn. DressCloth and UnDressCloth run the before hook, change visibility, run the after hook,
 * and then report the worn ids to ISirenCallObjC.OnAddClothDone. GetClothList supplies the visible
 * garments used by Cloth.CutInsideTriangles.
 */
using UnityEngine;
using System.Collections.Generic;

public class ClothManager {
    public delegate void ClothChanged(Cloth cloth);
    public static ClothChanged on_cloth_changed = null;

    public delegate void ClothBeforeChanged(Cloth cloth);
    public static ClothBeforeChanged on_cloth_before_changed = null;

    /// <summary>
    /// Holds every loaded garment, worn or not; IsVisible is what selects the worn ones.
    /// </summary>
    public static Dictionary<int, Cloth> _clothes = new Dictionary<int, Cloth>();
    public static Dictionary<int, Asset> _stage_assets = new Dictionary<int, Asset>();
    public static Dictionary<int, Asset> _face_assets = new Dictionary<int, Asset>();
    public static Dictionary<int, Cloth> _hair_assets = new Dictionary<int, Cloth>();
    public static Dictionary<int, Asset> _nail_assets = new Dictionary<int, Asset>();
    
    /// <summary>
    /// Ids come in dictionary enumeration order and include only visible garments.
    /// </summary>
    public static int[] GetClothIdList() {
        List<int> ids = new List<int>();
        
        foreach (KeyValuePair<int, Cloth> cloth_pair in _clothes) {
            if (cloth_pair.Value.IsVisible()) {
                ids.Add(cloth_pair.Key);
            }
        }
        
        return ids.ToArray();
    }

    public static Cloth[] GetClothList() {
        List<Cloth> clothes = new List<Cloth>();
        
        foreach (KeyValuePair<int, Cloth> cloth_pair in _clothes) {
            if (cloth_pair.Value.IsVisible()) {
                clothes.Add(cloth_pair.Value);
            }
        }
        
        return clothes.ToArray();
    }

    public static void DressCloth(Cloth thecloth) {
        if (on_cloth_before_changed != null) {
            on_cloth_before_changed(thecloth);
        }
        
        foreach (KeyValuePair<int, Cloth> cloth_pair in _clothes) {
            // Each worn garment is asked whether it clashes with the new one, and the new one
            // itself is skipped so it isn't hidden.
            if (cloth_pair.Value != thecloth && cloth_pair.Value.IsVisible() && cloth_pair.Value.CheckDuplicate(thecloth)) {
                cloth_pair.Value.Hide();
            }
        }

        thecloth.Show();

        if (on_cloth_changed != null) {
            on_cloth_changed(thecloth);
        }
        
        // The id list is read after Show, so it reflects the new garment.
        ISirenCallObjC.OnAddClothDone(ClothManager.GetClothIdList(), eClothChangeType.Add);
    }

    public static void UnDressCloth(Cloth thecloth) {
        if (on_cloth_before_changed != null) {
            on_cloth_before_changed(thecloth);
        }

        thecloth.Hide();

        if (on_cloth_changed != null) {
            on_cloth_changed(thecloth);
        }

        ISirenCallObjC.OnAddClothDone(ClothManager.GetClothIdList(), eClothChangeType.Remove);
    }

    /// <summary>
    /// Hooks receive null here, so handlers must accept a null garment.
    /// </summary>
    public static void UnDressAll() {
        if (on_cloth_before_changed != null) {
            on_cloth_before_changed(null);
        }

        foreach (KeyValuePair<int, Cloth> cloth_pair in _clothes) {
            cloth_pair.Value.Hide();
        }

        if (on_cloth_changed != null) {
            on_cloth_changed(null);
        }
        
        ISirenCallObjC.OnAddClothDone(ClothManager.GetClothIdList(), eClothChangeType.Remove);
    }

    public static void ChangeClothColor(int id, string color_name) {
        // The dictionary indexer throws KeyNotFoundException for an id that was never registered.
        _clothes[id].SetColor(color_name);
    }

    public static Dictionary<int, Cloth> GetHairs() {
        return _hair_assets;
    }

    /// <summary>
    /// Any type other than Face or Nail gets the stage assets.
    /// </summary>
    public static Dictionary<int, Asset> GetOtherAssets(eAssetType atype) {
        if (atype == eAssetType.Face) {
            return _face_assets;
        }
        else if (atype == eAssetType.Nail) {
            return _nail_assets;
        }

        return _stage_assets;
    }
}
