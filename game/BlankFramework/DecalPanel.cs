/*
 * Fills the decal drawer with one DecalButton for each non-null entry in
 * DecalConfig.AvailableDecals, in a three-column grid. Clicking a decal points the character
 * compositor at the character's paintable texture, renders the decal texture into it, and logs an
 * analytics event. Both the compositor, found by the "CharacterCompositor" tag, and the engine
 * must be found for a click to do anything.
 */
using UnityEngine;
using System.Collections.Generic;

using BlankFramework;

namespace BlankFramework
{
	public class DecalPanel : DrawerPanel 
	{
		//--------------------------------------------------
		//  Public Variables
		//--------------------------------------------------
		
		//--------------------------------------------------
		//  Protected Variables
		//--------------------------------------------------
		protected BlankEngine engineRef;
		protected BlankCompositor compositorRef;
		
		//--------------------------------------------------
		//  Constructor
		//--------------------------------------------------

		//--------------------------------------------------
		//  Get / Set
		//--------------------------------------------------
			
		//--------------------------------------------------
		//  Initialization
		//--------------------------------------------------
		protected override void Initialize() 
		{
			compositorRef = GameObject.FindGameObjectWithTag("CharacterCompositor").GetComponent<BlankCompositor>();
			if (!compositorRef)
			{
				Debug.LogWarning("Could not get reference to BlankCompositor");
			}
			
			engineRef = FindObjectOfType<BlankEngine>();
			if (!engineRef)
			{
				Debug.LogWarning("Could not get reference to BlankEngine");
			}
			
			List<DecalConfig> decalConfigurations = DecalConfig.AvailableDecals;
			if (decalConfigurations != null)
			{
				int numColumns = 3;
				int currentColumn = 0;
				int currentRow = 0;
				float xMove = 0;
				float yMove = 0;
				float padding = 0.01f;
				float yOffset = 8;
		  	// Null entries are skipped but still count toward the i % numColumns row breaks, so a
		  	// row holding a skipped entry ends up short.
		  	for (int i = 0, l = decalConfigurations.Count; i < l; i++)
				{
					if (!decalConfigurations[i]) continue;
					
					if (i > 0 && i % numColumns == 0)
					{
						currentRow += 1;
						currentColumn = 0;
					}
					GameObject decal = Instantiate(Resources.Load("UIPrefabs/DecalButton"), transform.position, transform.rotation) as GameObject;
					decal.GetComponent<DecalButton>().Config = decalConfigurations[i];
					decal.GetComponent<DecalButton>().OnMouseReleased += OnButtonClick;
					decal.name = decalConfigurations[i].ID;
					AddChild(decal);
					decal.transform.localScale = Vector3.one;
					Bounds spriteBounds = ((SpriteRenderer)decal.renderer).sprite.bounds;
					Vector3 size = spriteBounds.size;
					// Spacing is measured once, from the first created button, and reused for all
					// of them; the first button also lowers yOffset by one row height.
					if (xMove == 0)
					{
						xMove = size.x + padding;
						yMove = -(size.y + padding);
						yOffset += yMove;
					}
					// Columns sit at -xMove, 0 and +xMove. Example: a 1 x 1 sprite gives xMove
					// 1.01, yMove -1.01 and yOffset 6.99, so row 1 lands at y = 5.98.
					decal.transform.localPosition = new Vector3((currentColumn - 1) * xMove, currentRow * yMove + yOffset, 0);
					currentColumn += 1;
				}
			}
			
			// The base initialization runs after every decal button has been added with AddChild.
			base.Initialize();
		}
		
		protected void OnButtonClick(InteractableFocusableObject obj) 
		{
			DecalButton button = (DecalButton)obj;
			if (compositorRef && engineRef)
			{
				Character character = engineRef.CurrentGameState.GetCharacter();
				if (character == null)
				{
					Debug.LogWarning("Could not find appropriate Character, bailing.");
					return;
				}
				PaintableObject paintableObject = character.GetComponentInChildren<PaintableObject>();
				if (paintableObject == null)
				{
					Debug.LogWarning("Could not find appropriate PaintableObject, bailing.");
					return;
				}

				// The output texture must be set before rendering, so that the decal is drawn onto
				// this character's paintable texture.
				compositorRef.SetOutputTexture(paintableObject.paintableTexture);

	            // Characters whose prefabId starts with "fe" (any case) load the "bow_" variant of
	            // the decal texture.
	            string tex = character.prefabId.ToLower().StartsWith("fe") ? "bow_" + button.Config.textureName : button.Config.textureName;
	            Texture2D decalTexture = Resources.Load("Decals/" + tex) as Texture2D;
				// A missing texture skips rendering, but the analytics event below is still
				// logged.
				if (decalTexture != null)
					compositorRef.RenderSingleTexture(decalTexture);
				
				Debug.Log("Cytera analytics logging decal selection");
				CyteraAnalytics.LogGameAction(new CyteraAnalytics.EventContext("game_action",
					"context", "decal",
					"action", "applied",
					"type", button.Config.ID));
			}
		}
	}
}
