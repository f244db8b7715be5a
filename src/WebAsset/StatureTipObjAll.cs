/*
 * Carries a return code and a list of StatureTipObj entries as plain settable properties.
 */
using System.Collections.Generic;
using UnityEngine;

namespace WebAsset
{
    public class StatureTipObjAll
    {
        public StatureTipObjAll()
        {
        }

        public int RetCode
        {
            get;
            set;
        }

        /// <summary>
        /// Starts null until assigned; the constructor creates no list.
        /// </summary>
        public List<StatureTipObj> StatureTipObj
        {
            get;
            set;
        }
    }
}
