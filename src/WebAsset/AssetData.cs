using UnityEngine;

namespace WebAsset
{
    public class AssetData : MonoBehaviour
    {
        public AssetData()
        {
        }

        /// <summary>
        /// Static, so one copy is shared program-wide; each stays null until assigned.
        /// </summary>
        public static FacesAndHairs TheFacesAndHairs = null;

        public static FacepartAll TheFacepartAll;
        public static StatureTipObjAll TheStatureTipObjAll;

        // Use this for initialization
        private void Start()
        {
        }

        // Update is called once per frame
        private void Update()
        {
        }
    }
}
