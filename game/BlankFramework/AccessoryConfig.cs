/*
 * Describes one accessory as an asset: its prefab, four icon sprites for button states, a sort
 * index, the anchor it fits and a published flag. AvailableAccessories builds a static list once
 * from every AccessoryConfig under Resources/Configs/Accessories, keeps only the published ones
 * sorted by index, and GetConfig looks entries up by ID in that list.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

namespace BlankFramework
{
    public class AccessoryConfig : ScriptableObject
    {
        public string ID;
        public GameObject prefab;
        public int index;
        public Sprite iconNormalState;
        public Sprite iconOverState;
        public Sprite iconActiveState;
        public Sprite iconDisabledState;
        public AccessoryAnchorID anchorID;

        /// <summary>
        /// Cache behind AvailableAccessories; it stays null until the first read and is not rebuilt
        /// after that, even if the list ends up empty.
        /// </summary>
        protected static List <AccessoryConfig> availableAccs = null;

        /// <summary>
        /// Gets the available accessories.
        /// 
        /// Include all ScriptableObject data found in Configs/Accessories.
        /// </summary>
        /// <value>The available accessories.</value>
        /// 

        public static List<AccessoryConfig> AvailableAccessories
        {
            get
            {
                if (availableAccs == null)
                {

                    Object[] informationObjects = Resources.LoadAll("Configs/Accessories", typeof(AccessoryConfig));
                    availableAccs = new List<AccessoryConfig>();

                    foreach (Object informationObject in informationObjects)
                    {
                        // Instantiate clones each loaded asset, so runtime edits to list entries
                        // do not change the assets themselves.
                        availableAccs.Add(Object.Instantiate(informationObject) as AccessoryConfig);
                    }

                    // The filter reads published, which is declared below; for example, indexes 3,
                    // 1 and 2 with the 2 unpublished leave 1 and then 3 after the sort.
                    availableAccs = availableAccs.FindAll(x => x.published == true).ToList();
                    availableAccs.Sort(delegate (AccessoryConfig x, AccessoryConfig y) { return x.index.CompareTo(y.index); });
                }
                return availableAccs;
            }
        }
        public bool published = false;

        /// <summary>
        /// Scans the published, sorted list in order and returns the first entry whose ID matches
        /// exactly, or null when none does.
        /// </summary>
        public static AccessoryConfig GetConfig(string id)
        {
            foreach(AccessoryConfig cfg in AvailableAccessories)
            {
                if(cfg.ID == id)
                {
                    return cfg;
                }
            }
            return null;
        }

        public static string itemDirectory = "Assets/Resources/Configs/Accessories/";
    }
}
