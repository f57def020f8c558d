/*
 * A button whose every visual state shows the icon from a DecalConfig. Assigning a config swaps
 * the sprite and flags the 2D collider for rebuilding, and UpdateView then replaces the collider
 * over one or two view updates.
 */
using UnityEngine;
namespace BlankFramework
{
    public class DecalButton : ButtonWithOverlay
    {
        protected bool ResetBoxCollider2D = false;
        protected DecalConfig _config = null;
        public DecalConfig Config
        {
            get { return _config;}
            set 
            { 
                _config = value;
                // A config without an icon is stored but changes no sprite and leaves the collider
                // alone.
                if (_config.icon != null)
                {
                    this.NormalState = _config.icon;
                    this.OverState = _config.icon;
                    this.ActiveState = _config.icon;
                    this.DisabledState = _config.icon;
                    if (gameObject.GetComponent<SpriteRenderer>() != null) {
                        this.gameObject.GetComponent<SpriteRenderer>().sprite = _config.icon;
                    }
                    this.ResetBoxCollider2D = true;
                    this.DirtyFlag = true;
                }
            }
        }
        public DecalButton (DecalConfig config) : base()
        {
            if (config != null)
            {
                Config = config;
            }
        }
        protected override void Initialize ()
        {
            base.Initialize ();
            // The child is found by its scene path, this object's name plus "/Label", so the decal
            // shows only its icon.
            GameObject.DestroyImmediate(GameObject.Find(this.name + "/Label"));
            Overlay.transform.localPosition = Vector3.zero;
        }
        protected override void UpdateView ()
        {
            // If a collider exists, this pass only destroys it and keeps DirtyFlag set. The next
            // pass adds a new one, which Unity fits to the new sprite, and then clears both flags.
            // An object without a collider finishes in a single pass.
            if (ResetBoxCollider2D == true)
            {
                if (gameObject.GetComponent<BoxCollider2D>() != null )
                {
                        GameObject.DestroyImmediate(gameObject.GetComponent<BoxCollider2D>());
                        this.DirtyFlag = true;                  
                        return;
                }
                else
                {
                    gameObject.AddComponent<BoxCollider2D>();
                    this.ResetBoxCollider2D = false;
                }
            }
            this.DirtyFlag = false;
        }
    }
}
