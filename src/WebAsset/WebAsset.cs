/*
 * Holds plain data shapes with no logic: FacesAndHairs carries a return code with face and hair
 * lists and their counts, FacepartAll lists Faceparts that each hold their Selections, and
 * StatureTipObj holds the size range and suggestion values for one named measure.
 */
using System.Collections.Generic;
using UnityEngine;

namespace WebAsset
{
    public class Face
    {
        /// <summary>
        /// Face and Hair have identical members; img_texture is a plain field rather than a
        /// property, and nothing here fills it from the string values.
        /// </summary>
        public Texture2D img_texture;
        public string id { get; set; }
        public string uid { get; set; }
        public string name { get; set; }
        public string src { get; set; }
        public string img { get; set; }
        public string hair_autoskin { get; set; }
        public string hide_hair { get; set; }
    }

    public class Hair
    {
        public Texture2D img_texture;
        public string id { get; set; }
        public string uid { get; set; }
        public string name { get; set; }
        public string src { get; set; }
        public string img { get; set; }
        public string hair_autoskin { get; set; }
        public string hide_hair { get; set; }
    }

    public class FacesAndHairs
    {
        public int RetCode { get; set; }
        /// <summary>
        /// FaceCount and HairCount are stored apart from the lists, and nothing here keeps them
        /// equal to Faces.Count or Hairs.Count.
        /// </summary>
        public int FaceCount { get; set; }
        public List<Face> Faces { get; set; }

        public int HairCount { get; set; }
        public List<Hair> Hairs { get; set; }
    }

    public class Selection
    {
        public string id { get; set; }
        public string facepart_id { get; set; }
        public string facepart_select_name { get; set; }
        public string effect_param { get; set; }
    }

    public class Facepart
    {
        public string id { get; set; }
        public string sex { get; set; }
        public string facepart_name { get; set; }
        public string icon { get; set; }
        public List<Selection> selection { get; set; }
    }

    public class FacepartAll
    {
        public int RetCode { get; set; }
        public List<Facepart> facepart { get; set; }
    }

    public class StatureTipObj
    {
        public string name { get; set; }
        public string showname { get; set; }

        /// <summary>
        /// The size bounds and suggestions are strings, so callers must parse them before comparing
        /// them or doing arithmetic.
        /// </summary>
        public string sizemin { get; set; }

        public string sizemax { get; set; }

        public string minsuggust { get; set; }

        public string normalsuggust { get; set; }

        public string maxsuggust { get; set; }
    }
}
