using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
#if UNITY_EDITOR
using UnityEditor;
#endif

namespace BlankFramework{
	public class PaintColorConfig:ScriptableObject{
		
		/* Instance Variables
		 * 
		 */
		public string ID;
		public Color color;
		public bool published = false;
		public int index;
		public Texture2D iconName;
		protected static List<PaintColorConfig> availablePaintColors = null;
		
		
		public static List<PaintColorConfig> AvailablePaintColors {
			get{
				Debug.Log("(availablePaintColors == null): " + (availablePaintColors == null));
				if(availablePaintColors == null){
					UnityEngine.Object[] list = Resources.LoadAll("Configs/Paint", typeof(PaintColorConfig));
					availablePaintColors = new List<PaintColorConfig>();
					foreach(PaintColorConfig item in list){
						availablePaintColors.Add(GameObject.Instantiate(item) as PaintColorConfig);
					}
					//filter configs
					availablePaintColors = availablePaintColors.FindAll(x => { return x.published == true; }).ToList();
					//order configs
					availablePaintColors.Sort((x,y) => {return x.index.CompareTo(y.index);});
				}
				return availablePaintColors;
			}
		}

		
		/* PaintColorConfig Methods
		 */
		public static PaintColorConfig GetConfig(string id){
			foreach(PaintColorConfig config in AvailablePaintColors){
				if(config.ID == id){
					return config;
				}
			}
			return null;
		}
		
		public static Hashtable ToHash(PaintColorConfig cfg){
			Hashtable hash = new Hashtable();
			hash["Id"] = cfg.ID;
			return hash;
		}
		
		public static PaintColorConfig FromHash(Hashtable h){
			PaintColorConfig cfg = GetConfig(h ["Id"].ToString());
			return cfg;
		}

		public static string itemDirectory = "Assets/Resources/Configs/Paint/";
	}
}
