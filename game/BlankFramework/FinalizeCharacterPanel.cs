/*
 * Finalizes character editing: finds or creates a Save button and, when it is released, serializes
 * the current character, clears the edit state, logs an analytics event and pushes the gallery
 * state.
 */
using UnityEngine;
using System.Collections;

namespace BlankFramework
{
	public class FinalizeCharacterPanel:DrawerPanel
	{
		
		public Button SaveButton;

		protected BlankEngine engineRef;

		public FinalizeCharacterPanel ()
		{
		
		}
		
		protected override void Initialize ()
		{
			base.Initialize ();
			
			//look for em
			if(SaveButton == null){
				// Looks for a child named Save Button by path first, and instantiates the prefab
				// only when no such child exists.
				GameObject obj = GameObject.Find(name + "/Save Button");
				if(obj != null){
					if(obj.GetComponent<Button>() != null){
						SaveButton = obj.GetComponent<Button>();
					}
				}else{
					obj = (GameObject)GameObject.Instantiate(Resources.Load("UIPrefabs/Save Button"), transform.position, transform.rotation);
					obj.name = "Save Button";
					AddChild(obj);
					SaveButton = obj.GetComponent<Button>();
				}
			}
			
			//get the engines
			engineRef = GameObject.FindObjectOfType(typeof(BlankEngine)) as BlankEngine;
			if(engineRef == null){
				Debug.LogWarning("Could not get engineRef");
			}

			SaveButton.OnMouseReleased += HandleSaveButtonOnMouseReleased;
		}
			
		protected void HandleSaveButtonOnMouseReleased (InteractableFocusableObject obj)
		{
			if(engineRef != null){
				StartCoroutine(handleSave());
			}else{
				Debug.LogError("Did not have an engineRef, so the Character could not be retrieved and the GameState could not be changed.");
			}
		}

        IEnumerator handleSave(){
            // Waiting for the end of the frame delays the save until the current frame has
            // finished rendering.
            yield return new WaitForEndOfFrame();
            Character character = engineRef.CurrentGameState.GetCharacter();
            // An existing file name is reused, so saving again overwrites the same file; otherwise
            // a random and tick-based .data name is generated.
            string save = !string.IsNullOrEmpty(character.Filename) ? character.Filename : "Character_"+ UnityEngine.Random.Range(0,10000000) + "_" + System.DateTime.Now.Ticks.ToString() + ".data";
            character.Serialize(save);

            // Resets the static edit fields so that the next edit session starts without a loaded
            // or temporary file.
            EditGameState.CharacterFile = "";
            EditGameState.LastSavedTemp = false;

            // The reported type is the count of .data files after this save.
            CyteraAnalytics.LogGameAction(new CyteraAnalytics.EventContext("game_action", new string[]{
                "context", "character",
                "action", "saved",
                "type", FileManager.GetCharacterFiles().Length.ToString()
            }));

            engineRef.PushState(new GalleryGameState());
        }
	}
}
