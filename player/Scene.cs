/*
 * Rebuilds, by name, the object tree that the room's scripts look up, after clearing the static
 * registries and flags an earlier build could have left set. Build resets the engine loop, empties
 * ClothManager's asset lists and ModelData's table, and gives Application.persistentDataPath a new
 * temporary folder, all before any object is created, so each build starts from nothing. It then
 * creates the web access object, the T-show, the two bodies, the dressing room UI, the loader and
 * the waiting spinner. Body, Bone, Part and Rings shape each body, and share one scale factor
 * derived from that body's height.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds the room's scene as the engine would load it: the objects the scripts look up by name,
/// with their components, cameras, the T-show, and a blank placeholder body per model type.
/// </summary>
public static class Scene
{
    /// <summary>
    /// The sixteen measurement keys, in the order DressingRoom places a tip target for each; they
    /// equal BodyManager's own key list with its null entries dropped, so "head" comes last here,
    /// at position 15.
    /// </summary>
    public static readonly string[] StatureKeys = { "height", "weight", "chest", "waist", "butt", "shoulder", "armup", "armdown",
        "legup", "legdown", "armlength", "leguplength", "legdownlength", "bodylength", "chestgap", "head" };

    public static void Build(string web_base_url)
    {
        // Everything static is cleared before any object is made, so garments, assets and model
        // data from an earlier build cannot carry over into this one.
        EngineLoop.Reset();
        ClothManager._clothes.Clear();
        ClothManager._stage_assets.Clear();
        ClothManager._face_assets.Clear();
        ClothManager._hair_assets.Clear();
        ClothManager._nail_assets.Clear();
        ModelData._model_data.Clear();
        // Host.Wait runs the loop until both of these are false, so a flag left true by an earlier
        // build would hold every wait to its limit.
        LoadResource._is_processing = false;
        WaitingControl._is_busy = false;
        // Each build gets a new folder named from a fresh GUID, so files one run saves under the
        // persistent data path are not seen by the next.
        Application.persistentDataPath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "dressingroom-" + System.Guid.NewGuid().ToString("N"));
        System.IO.Directory.CreateDirectory(Application.persistentDataPath);

        GameObject web = new GameObject("WebAccess");
        web.AddComponent<WebAccess>().BaseUrl = web_base_url;

        GameObject tshow = new GameObject("TShow");
        BodyControl body_control = new GameObject("BodyControl").AddComponent<BodyControl>();
        body_control.normal_n = Shader.Find("Unlit/Tex color(remain n)");
        body_control.normal_n_2 = Shader.Find("Unlit/Tex color(remain n) 2 Side");
        // One Font object serves all four sizes.
        body_control._huge_font = body_control._large_font = body_control._mid_font = body_control._small_font = new Font();
        body_control._TShow_obj = tshow;
        body_control._TShow_renderer = Child(tshow, "TShow_stage").AddComponent<MeshRenderer>();
        body_control._TShow_Door_renderer = Child(tshow, "TShow_door").AddComponent<MeshRenderer>();
        TShowControl tshow_control = tshow.AddComponent<TShowControl>();
        GameObject tshow_camera = Child(tshow, "TShow_camera");
        tshow_camera.AddComponent<Camera>();
        tshow_control._camera = tshow_camera.transform;
        tshow_control._camera_anim = tshow_camera.AddComponent<Animation>();
        // Three camera clips, CameraPath1 to CameraPath3, each 3 seconds long.
        for (int i = 1; i <= 3; i++)
        {
            tshow_control._camera_anim.AddClip(new AnimationClip { length = 3 }, "CameraPath" + i);
        }
        tshow_control._audios = new AudioClip[] { new AudioClip() };
        tshow_control._tshow_audio = Child(tshow, "TShow_audio").AddComponent<AudioSource>();
        tshow_control._tshow_audio.clip = tshow_control._audios[0];
        // The door TShowControl holds is the same object as the door renderer BodyControl holds.
        tshow_control._door = body_control._TShow_Door_renderer.gameObject;
        // The show starts hidden; BodyManager.GoTShow switches it on and off through
        // BodyControl._TShow_obj.
        tshow.SetActive(false);

        GameObject all_model = new GameObject("AllModel");
        // The female is built at height 165 and radius 12, the male at 175 and radius 13; Body
        // scales by height / 165, so the female's factor is 1 and the male's about 1.061.
        Body("BodyManager_female", eModelType.Female, 165, 12, all_model.transform);
        Body("BodyManager_male", eModelType.Male, 175, 13, all_model.transform);
        new GameObject("Clothes");
        new GameObject("CurStage").AddComponent<MeshRenderer>();
        new GameObject("CurStage_ChangeStature").AddComponent<MeshRenderer>();

        new GameObject("ISiren").AddComponent<ISiren>();
        DressingRoom();

        LoadResource load = new GameObject("LoadResource").AddComponent<LoadResource>();
        // The empty stage comes from EngineLoop.MakeAsset, and its "image" child carries the
        // renderer.
        load.EmptyStageObject = EngineLoop.MakeAsset(new GameObject("EmptyStage"));
        Child(load.EmptyStageObject, "image").AddComponent<MeshRenderer>();

        GameObject waiting = new GameObject("Waiting");
        waiting.AddComponent<WaitingControl>();
        Child(waiting, "spinner").AddComponent<MeshRenderer>();
    }

    static GameObject Child(GameObject parent, string name)
    {
        GameObject go = new GameObject(name);
        // Passing false keeps the new object's local position, rotation and scale as they are
        // under the parent, rather than preserving its world pose.
        go.transform.SetParent(parent.transform, false);
        return go;
    }

    static UILabel Label(GameObject parent, string name)
    {
        return Child(parent, name).AddComponent<UILabel>();
    }

    static void DressingRoom()
    {
        GameObject room = new GameObject("DressingRoom");
        DressingRoomUI ui = room.AddComponent<DressingRoomUI>();

        GameObject main_camera = new GameObject("MainCamera");
        main_camera.tag = "MainCamera";
        // The main camera stands 400 units out on z and 100 up, looking along negative z toward
        // the bodies at the origin.
        main_camera.transform.position = new Vector3(0, 100, 400);
        main_camera.transform.rotation = Quaternion.LookRotation(new Vector3(0, 0, -1));
        ui._main_camera = main_camera.AddComponent<Camera>();
        ui._maincamera_blur = main_camera.AddComponent<BlurEffect>();
        GameObject ui_camera = Child(room, "UICamera");
        ui._ui_camera = ui_camera.AddComponent<Camera>();
        // With orthographic size 1, the UI camera sees two units from bottom to top.
        ui._ui_camera.orthographic = true;
        ui._ui_camera.orthographicSize = 1;
        ui._camera_blur = ui_camera.AddComponent<BlurEffect>();
        // Both blur effects start off.
        ui._camera_blur.enabled = ui._maincamera_blur.enabled = false;

        ui._change_stature_black = Child(room, "black").AddComponent<MeshRenderer>();
        ui._ui_dressed = Child(room, "dressed");
        ui._ui_dressed.SetActive(false);
        ui._dressed_tip = Child(room, "dressed_tip");
        ui._dressed_count_text = Label(ui._dressed_tip, "count");
        ui._shine_source = Child(room, "shine");

        // The hair list: a scroll view with a grid of tiles, and its close button.
        ui._scroll_items = Child(room, "hair_list");
        ui._item_container = Child(ui._scroll_items, "items");
        ui._item_container.AddComponent<UIGrid>();
        // The close button sends OnCloseItemSelector to the room object, which holds
        // DressingRoomUI.
        UIButtonMessage close = Child(ui._scroll_items, "close").AddComponent<UIButtonMessage>();
        close.target = room;
        close.functionName = "OnCloseItemSelector";
        ui._scroll_items.SetActive(false);
        // The tile each hair entry is built from: a picture, a name label and a button whose
        // message is OnClicked, with no target set here.
        ui._item_obj = EngineLoop.MakeAsset(new GameObject("hair_item"));
        SelectItem item = ui._item_obj.AddComponent<SelectItem>();
        item._texture = Child(ui._item_obj, "picture").AddComponent<UITexture>();
        item._item_name = Label(ui._item_obj, "name");
        item._btn_msg = ui._item_obj.AddComponent<UIButtonMessage>();
        item._btn_msg.functionName = "OnClicked";

        // The hair marker: tapping its collider (layer 10) opens the hair list.
        GameObject marker = new GameObject("hair_marker");
        // At y 160 the marker sits near the female's top, where her head mesh ends at 165.
        marker.transform.position = new Vector3(0, 160, 0);
        marker.AddComponent<ShiningControl>().shining_name = "hair";
        GameObject hit = Child(marker, "hit");
        hit.layer = 10;
        hit.AddComponent<SphereCollider>().radius = 10;

        // The garment tags: a grid on a draggable panel, one tag per dressed garment.
        GameObject panel = Child(room, "dressed_panel");
        panel.AddComponent<DragPanelContents>();
        ui._cloth_dressed_parent_panel = panel.transform;
        ui._cloth_dressed_parent = Child(panel, "grid").AddComponent<UIGrid>();
        ui._cloth_dressed_obj = ClothTag();
        ui._cloth_upper_target = Child(room, "upper_target").transform;
        ui._cloth_under_target = Child(room, "under_target").transform;
        ui._cloth_shoe_target = Child(room, "shoe_target").transform;
        ui._cloth_other_target = Child(room, "other_target").transform;
        // Target heights in body units: upper at 120, other at 100, under at 70 and shoe at 5,
        // against a female body that runs from 0 to 165.
        ui._cloth_upper_target.position = new Vector3(0, 120, 0);
        ui._cloth_under_target.position = new Vector3(0, 70, 0);
        ui._cloth_shoe_target.position = new Vector3(0, 5, 0);
        ui._cloth_other_target.position = new Vector3(0, 100, 0);

        // The measurement tip, with a target point on the body for each measurement.
        GameObject tip = Child(room, "stature_tip");
        tip.AddComponent<HUDText>();
        tip.AddComponent<UIFollowTarget>();
        StatureTipControl tip_control = tip.AddComponent<StatureTipControl>();
        tip_control._part_name = Label(tip, "part_name");
        tip_control._size = Label(tip, "size");
        tip_control._suggest = Label(tip, "suggest");
        tip_control._warning = Child(tip, "warning");
        tip_control._perfect = Child(tip, "perfect");
        tip_control._dlg = Child(tip, "dlg").transform;
        tip_control._face = Child(tip, "face").AddComponent<UISprite>();
        tip_control._size_obj = Child(tip, "size_obj").transform;
        tip_control._line_source = Child(tip, "line");
        ui._stature_tip = tip_control;
        ui._stature_tip_name = StatureKeys;
        // One target per key, each a child of the room at y = 10 × index, so "height" is at 0 and
        // "head" at 150.
        ui._stature_tip_obj = new Transform[StatureKeys.Length];
        for (int i = 0; i < StatureKeys.Length; i++)
        {
            ui._stature_tip_obj[i] = Child(room, "tip_" + StatureKeys[i]).transform;
            ui._stature_tip_obj[i].position = new Vector3(0, 10 * i, 0);
        }
    }

    // A garment's tag: brand, price and name labels, a background, and its undress button.
    static GameObject ClothTag()
    {
        // The tag is made as an asset; its own button sends OnClickTag with no target set, and its
        // undress child sends OnUndress to the tag itself.
        GameObject tag = EngineLoop.MakeAsset(new GameObject("cloth_tag"));
        tag.AddComponent<HUDText>();
        tag.AddComponent<UIFollowTarget>();
        ClothDressedSmallControl control = tag.AddComponent<ClothDressedSmallControl>();
        UIButtonMessage click = tag.AddComponent<UIButtonMessage>();
        click.functionName = "OnClickTag";
        control._offset_obj = Child(tag, "offset").transform;
        control._label_name = Label(control._offset_obj.gameObject, "name");
        control._label_price = Label(control._offset_obj.gameObject, "price");
        control._label_desc = Label(control._offset_obj.gameObject, "desc");
        control._bg = Child(tag, "bg").transform;
        control._bg_back = Child(tag, "bg_back").transform;
        GameObject undress = Child(tag, "undress");
        UIButtonMessage undress_click = undress.AddComponent<UIButtonMessage>();
        undress_click.target = tag;
        undress_click.functionName = "OnUndress";
        control._close_btn = undress.transform;
        return tag;
    }

    /// <summary>
    /// A blank placeholder body: ring meshes for body, under, upper (and head for the female)
    /// around a bone tree with the names BodyManager looks up, its morphs and pose clips.
    /// </summary>
    static void Body(string name, eModelType type, float height, float radius, Transform parent)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent, false);
        // Every vertical size below is multiplied by k. For a 175 body, k = 175 / 165 ≈ 1.061,
        // which puts the root bone at 95 × 1.061 ≈ 100.8. The sideways offsets of the clavicle,
        // upper arm, fingers and breasts are not scaled.
        float k = height / 165f;
        Animation anim = go.AddComponent<Animation>();
        anim.AddClip(new AnimationClip { length = 2 }, "pose1");
        anim.AddClip(new AnimationClip { length = 2 }, "pose2");

        // The body tube spans 0 to 150k in 31 rings, one every 5k; under and upper are 0.5 wider,
        // so they sit just outside it.
        GameObject body = Part(go, "body", Rings(0, 150 * k, radius, 31));
        MorphBody morph = body.AddComponent<MorphBody>();
        morph._model_type = type;
        body.AddComponent<MegaModifyObject>();
        body.AddComponent<MegaMorph>();
        // The aid morph lives on a child of its own, apart from the body's MegaMorph.
        morph._aid_morph = Child(go, "aid").AddComponent<MegaMorph>();
        Part(go, "under", Rings(75 * k, 95 * k, radius + 0.5f, 5));
        Part(go, "upper", Rings(110 * k, 130 * k, radius + 0.5f, 5));
        if (type == eModelType.Female)
        {
            Part(go, "head", Rings(150 * k, 165 * k, radius * 0.7f, 4));
        }

        // Heights chain up the spine: the root at 95k, the spine 5k above it, the chest 15k above
        // that, the neck 30k more and the head 8k more. This puts the female's head bone at 153.
        Transform root = Bone(go.transform, "Bip01", 0, 95 * k, 0);
        Transform pelvis = Bone(root, "Bip01 Pelvis", 0, 0, 0);
        Transform spine = Bone(root, "Bip01 Spine", 0, 5 * k, 0);
        Transform chest = Bone(spine, "Bip01 Spine1", 0, 15 * k, 0);
        Bone(Bone(chest, "Bip01 Neck", 0, 30 * k, 0), "Bip01 Head", 0, 8 * k, 0);
        string[] sides = { "L", "R" };
        for (int i = 0; i < 2; i++)
        {
            // L bones go to +x and R bones to −x.
            float x = i == 0 ? 1 : -1;
            string s = "Bip01 " + sides[i] + " ";
            Transform arm = Bone(Bone(chest, s + "Clavicle", 3 * x, 25 * k, 0), s + "UpperArm", 15 * x, 0, 0);
            Transform hand = Bone(Bone(arm, s + "Forearm", 27 * x * k, 0, 0), s + "Hand", 25 * x * k, 0, 0);
            Bone(Bone(hand, s + "Finger0", 8 * x, 0, 0), s + "Finger01", 3 * x, 0, 0);
            // The thigh sits 5k below the pelvis, and the calf and foot 42k each below that. A
            // female foot therefore sits at 95 − 5 − 42 − 42 = 6, with its toe 4 lower and 8
            // forward.
            Transform foot = Bone(Bone(Bone(pelvis, s + "Thigh", 9 * x, -5 * k, 0), s + "Calf", 0, -42 * k, 0), s + "Foot", 0, -42 * k, 0);
            Bone(foot, s + "Toe0", 0, -4 * k, 8);
            if (type == eModelType.Female)
            {
                // Breast bones exist only on the female, so BodyManager's breast offsets find
                // nothing to move on the male.
                Bone(chest, s + "Breast", 8 * x, 8, 6);
            }
        }

        BodyManager manager = go.AddComponent<BodyManager>();
        manager._model_type = type;
        manager._base_height = height;
        // The armpit is at the body's radius out on x and 120k up.
        manager._armpit = new Vector3(radius, 120 * k, 0);
        manager._skin_colors = new Color[] { Color.white, new Color(1f, 0.85f, 0.7f), new Color(0.8f, 0.6f, 0.45f) };
        manager._pose_names = new string[] { "pose1", "pose2" };
        if (type == eModelType.Male)
        {
            // The male has no head mesh, so he lists three meshes; the female keeps BodyManager's
            // default four.
            manager._mesh_names = new string[] { "body", "under", "upper" };
        }
    }

    static Transform Bone(Transform parent, string name, float x, float y, float z)
    {
        GameObject bone = new GameObject(name);
        bone.transform.SetParent(parent, false);
        bone.transform.localPosition = new Vector3(x, y, z);
        return bone.transform;
    }

    static GameObject Part(GameObject parent, string name, Mesh mesh)
    {
        GameObject go = Child(parent, name);
        // Only the shared mesh is set; no bones or bind poses are given to the renderer here.
        go.AddComponent<SkinnedMeshRenderer>().sharedMesh = mesh;
        return go;
    }

    /// <summary>
    /// An open tube around the y axis from y0 to y1: rings of 16 vertices with outward normals and
    /// triangles wound so that their normals point out.
    /// </summary>
    public static Mesh Rings(float y0, float y1, float radius, int rings)
    {
        const int n = 16;
        List<Vector3> vertices = new List<Vector3>();
        List<Vector3> normals = new List<Vector3>();
        List<int> triangles = new List<int>();
        for (int r = 0; r < rings; r++)
        {
            // Rings are spread evenly from y0 to y1; for example, Rings(75, 95, r, 5) puts rings
            // at 75, 80, 85, 90 and 95.
            float y = y0 + (y1 - y0) * r / (rings - 1);
            for (int i = 0; i < n; i++)
            {
                // Sixteen steps of 22.5 degrees go round the circle.
                float a = 2 * Mathf.PI * i / n;
                Vector3 normal = new Vector3(Mathf.Cos(a), 0, Mathf.Sin(a));
                vertices.Add(normal * radius + new Vector3(0, y, 0));
                normals.Add(normal);
                if (r > 0)
                {
                    // a0 and a1 are neighbours on the ring below, b0 and b1 on this ring. The
                    // modulo joins the last column back to column 0, so the tube closes. Each quad
                    // becomes two triangles, giving 30 × 16 × 2 = 960 triangles for a 31-ring
                    // body.
                    int a0 = (r - 1) * n + i, a1 = (r - 1) * n + (i + 1) % n, b0 = r * n + i, b1 = r * n + (i + 1) % n;
                    triangles.AddRange(new int[] { a0, b0, a1, a1, b0, b1 });
                }
            }
        }
        Mesh mesh = new Mesh();
        mesh.vertices = vertices.ToArray();
        mesh.normals = normals.ToArray();
        mesh.triangles = triangles.ToArray();
        return mesh;
    }
}
