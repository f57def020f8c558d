/*
 * Base behaviour for a screen: on Awake it finds the game engine and the GUI camera, then spawns a
 * main-menu button in the bottom-left corner whose tint cycles through a three-colour gradient in
 * Update. Releasing the button calls Dispose and pushes a main-menu state on the engine. The
 * static LoadUIScreen spawns a screen prefab in front of the GUI camera and returns its UIScreen.
 * Subclasses overriding Awake or Update must call the base version so the button exists and keeps
 * pulsing.
 */
using UnityEngine;
using System.Collections.Generic;

namespace BlankFramework
{

	public class UIScreen : MonoBehaviour
	{
		protected Camera guiCamera;

		protected BlankEngine blankEngineReference;
		
		protected Button menuButton;		
		
		Color YELLOWCOLOR;
		Color REDCOLOR;
		Color GREENCOLOR;
		
		Gradient menuButtonGradient;
		List<GradientAlphaKey> gak;
		List<GradientColorKey> gck;
		
		public UIScreen()
		{
			
		}


		//////////////////////////////////////////////////
///// INSTANCE FUNCTIONS
//////////////////////////////////////////////////
		/* Awake function
		 * called when UIScreen is created. UIScreen helps run some common functions that a screen will need. 
		 */
		public virtual void Awake()
		{
	
			blankEngineReference = FindObjectOfType(typeof(BlankEngine)) as BlankEngine;
			
			// The camera must be found before loadMainMenuButton, which positions the button from
			// its viewport.
			guiCamera = GameObject.FindGameObjectWithTag("GUICamera").GetComponent<Camera>();
			
			loadMainMenuButton();
			
		}
		
		
		public virtual void Start()
		{
			
		}
		
		private void loadMainMenuButton()
		{
			YELLOWCOLOR = new Color(1f, 0.82f, 0.24f);
			GREENCOLOR = new Color(0.23f, 0.85f, 0.36f);
			REDCOLOR = new Color(0.86f, 0.23f, 0.36f);
			
			//create the main menu button
			GameObject gmenuButton = Instantiate(Resources.Load("UIPrefabs/OpenMainMenuButton", typeof(GameObject)), new Vector3(0,0,0), Quaternion.identity) as GameObject;
			gmenuButton.transform.parent = gameObject.transform; //child the button to the UIScreen for proper rendering			
			gmenuButton.name = "MainMenuButton";
			
			
			(gmenuButton.GetComponent(typeof(BoxCollider2D)) as BoxCollider2D).size = new Vector3(2,2,0);
			
			
			
			menuButton = gmenuButton.GetComponent<Button>();
			
			menuButton.OnMouseReleased -= onMainMenuButtonReleased; //make sure that we don't accidentely add it twice
			menuButton.OnMouseReleased += onMainMenuButtonReleased;	//subscribe to the menu button			
			
			// World point of the camera's bottom-left viewport corner; adding the sprite's
			// half-extents puts the button inside the corner, shifted 0.1 left, at z 1.
			Vector3 vpt = guiCamera.ViewportToWorldPoint(new Vector3(0f,0f,0f));
			
			gmenuButton.transform.position = new Vector3(vpt.x + menuButton.renderer.bounds.extents.x - 0.1f, vpt.y + menuButton.renderer.bounds.extents.y,1);
			
			setMenuGradient();
			// Starts on GREENCOLOR, the gradient's colour at 0, so the first Update does not jump.
			menuButton.GetComponent<SpriteRenderer>().color = GREENCOLOR;
			
		}
		
		
		private void setMenuGradient() // resets the gradient for the main menu button
		{
			menuButtonGradient = new Gradient();
			
			// setup color keys (3 in this case)
			gck  = new List<GradientColorKey>();
			gck.Add( new GradientColorKey(GREENCOLOR, 0) );
			gck.Add( new GradientColorKey(YELLOWCOLOR, 0.5f) );
			gck.Add( new GradientColorKey(REDCOLOR, 1.0f) );
			
			// setup alpha keys
			gak = new List<GradientAlphaKey>();
			gak.Add( new GradientAlphaKey(1.0f, 0));
			gak.Add( new GradientAlphaKey(1.0f, 0.5f));
			gak.Add( new GradientAlphaKey(1.0f, 1.0f));
			
			// Set color and alpha keys
			menuButtonGradient.SetKeys(gck.ToArray(), gak.ToArray());
		}

		
		
		public static UIScreen LoadUIScreen(string screenName)
		{
			
			GameObject guicam = GameObject.FindGameObjectWithTag("GUICamera");
			
			Vector3 camPos = guicam.transform.position;
			
			Vector3 pos = new Vector3(camPos.x, camPos.y, camPos.z+1); // instatiate along same axes, but 1 in front of gui camera
			
			// The result's UIScreen is returned as found, so it is null when the prefab carries
			// none.
			GameObject uiscreen = Instantiate(Resources.Load("Screens/"+screenName, typeof(GameObject)), pos, Quaternion.identity) as GameObject;
						
			
			uiscreen.transform.parent = guicam.transform; // child it to the UI camera so that it renders properly

			UIUtils.ChangeLayersRecursively(uiscreen.transform, LayerMask.NameToLayer("GUI"));

			UIScreen script = uiscreen.GetComponent<UIScreen>();
			
			return script;
		}

		//Update function that updates once every game frame
		public virtual void Update(){
			
			
			// PingPong moves t from 0 to 1 and back over 20 seconds; example: t is 0.5 at both 5 s
			// and 15 s. The gradient check also guards menuButton, since both are set only in
			// loadMainMenuButton.
			float t = Mathf.PingPong(Time.time*0.1f, 1f);
			
			if(menuButtonGradient != null)
			{
				menuButton.GetComponent<SpriteRenderer>().color = menuButtonGradient.Evaluate(t);	
			}
		
		}
		
		/// <summary>
		/// Function handler that responds to when the main menu button is released
		/// </summary>
		protected virtual void onMainMenuButtonReleased(InteractableFocusableObject obj){
			//get rid of resources from current screen
			Dispose();
            // Dispose runs first, so this screen is unsubscribed from its button before the new
            // state is pushed.
            blankEngineReference.PushState(new MainMenuGameState(true));
		}

		public virtual void Dispose()
		{
			menuButton.OnMouseReleased -= onMainMenuButtonReleased; //unsubscribe from the menu button
		}
	}
}
