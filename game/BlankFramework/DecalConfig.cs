/*
 * Decal definitions are loaded lazily from Resources into one static cache of cloned, published
 * entries ordered by index. Lookups and hashtable round-trips resolve through that cache by ID.
 * The cache is rebuilt whenever it is null or empty, so if no decal is published, the folder is
 * reloaded on every access.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace BlankFramework
{
    public class DecalConfig : ScriptableObject
    {
        public string ID;
        public string textureName;
        public int index;
        public Sprite icon;

        /// <summary>
        /// Shared by all callers; it holds Instantiate clones, not the loaded assets themselves.
        /// </summary>
        protected static List <DecalConfig> availableDecls = null;

        /// <summary>
        /// Gets the available decals.
        /// 
        /// Include all ScriptableObject data found in Configs/Decals.
        /// </summary>
        /// <value>The available decals.</value>
        /// 

        public static List<DecalConfig> AvailableDecals
        {
            get
            {
                if (availableDecls == null || availableDecls.Count <= 0)
                {

                    Object[] informationObjects = Resources.LoadAll("Configs/Decals", typeof(DecalConfig));
                    availableDecls = new List<DecalConfig>();

                    foreach (Object informationObject in informationObjects)
                    {
                        availableDecls.Add(Object.Instantiate(informationObject) as DecalConfig);
                    }

                    // Unpublished entries are dropped after cloning, then sorted ascending by
                    // index, so indexes 3, 1, 2 become 1, 2, 3.
                    availableDecls = availableDecls.FindAll(x => x.published == true).ToList();
                    availableDecls.Sort(delegate (DecalConfig x, DecalConfig y) { return x.index.CompareTo(y.index); });
                }
                return availableDecls;
            }
        }
        public bool published = false;

        /// <summary>
        /// Linear scan returning the first match in sorted order, or null.
        /// </summary>
        public static DecalConfig GetConfig(string id)
        {
            foreach(DecalConfig cfg in AvailableDecals)
            {
                if(cfg.ID == id)
                {
                    return cfg;
                }
            }

            return null;
        }

        /// <summary>
        /// Only the ID is stored, under "Id"; FromHash resolves it back through GetConfig.
        /// </summary>
        public static System.Collections.Hashtable ToHash(DecalConfig cfg)
        {
            System.Collections.Hashtable hash = new System.Collections.Hashtable();
            hash["Id"] = cfg.ID;

            return hash;
        }

        public static DecalConfig FromHash(System.Collections.Hashtable h)
        {
            // A missing "Id" key throws here.
            DecalConfig cfg = GetConfig(h["Id"].ToString());

            return cfg;
        }

        public static string itemDirectory = "Assets/Resources/Configs/Decals/";
    }

}
