/*
 * A point on a character model (HEAD, ARM or TORSO) that holds at most one accessory.
 * UpdateConfig puts the config's prefab here, replacing the one held; given the config it already
 * holds, it takes that one off instead, so a second tap on an accessory button removes it.
 * CurrentAccessoryConfig is the config held, or null.
 */
using UnityEngine;

namespace BlankFramework {
	public class AccessoryAnchorPoint : MonoBehaviour {
		public AccessoryAnchorID ID;

		public AccessoryConfig CurrentAccessoryConfig { get; protected set; }

		protected GameObject accessory;

		public void UpdateConfig(AccessoryConfig cfg) {
			bool holdsIt = cfg != null && CurrentAccessoryConfig != null && CurrentAccessoryConfig.ID == cfg.ID;

			ResetConfig();
			if (cfg == null || holdsIt)
				return;

			accessory = Instantiate(cfg.prefab, transform.position, transform.rotation) as GameObject;
			accessory.transform.parent = transform;
			CurrentAccessoryConfig = cfg;
		}

		public void ResetConfig() {
			// at once, so a load that follows finds only the new accessory
			if (accessory != null)
				DestroyImmediate(accessory);
			accessory = null;
			CurrentAccessoryConfig = null;
		}
	}
}
