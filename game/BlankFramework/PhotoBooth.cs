using UnityEngine;
using System.Collections;

namespace BlankFramework
{
    //This class is responsible for generating png files and saving them to the character gallery folder
    //for later use
    public class PhotoBooth : MonoBehaviour
    {
        public Camera cam;
        public Character character;
		public Texture2D CapturedTexture = null;
		

        public PhotoBooth()
        {
        }
        void Start()
        {
        }
        public void SaveCharacterImage(Character c)
        {
            if (character == null)
            {
                Debug.LogError("Could not do anything because character is null.");
                return;
            }
            this.character.Deserialize(c.Filename);
            this.character.transform.ChangeLayersRecursively(LayerMask.NameToLayer("PhotoBooth"));
            StartCoroutine(saveImage(c));
        }
        public void TakePicture(string fileName)
        {
            Debug.Log("Taking Picture");
            if (this.character != null)
            {
                this.character.Deserialize(fileName);

                this.character.transform.ChangeLayersRecursively(LayerMask.NameToLayer("PhotoBooth"));
            }

			StartCoroutine(captureImage());
        }

		IEnumerator captureImage()
		{
			FileManager.EnsureDirectoriesExist ();
			
			// wait until rendering is done, otherwise ReadPixels may spit out an error. 
			yield return new WaitForEndOfFrame();
			// create a new texture based off the rect that represents how our thumbnail preview should be rendered
			
			if(cam == null)
			{
				yield break;
			}
			
			cam.transform.localPosition = new Vector3(0f, 1f, -2.5f);
			RenderTexture renderTexture = new RenderTexture(Screen.width, Screen.height, 24);
			cam.targetTexture = renderTexture;
			Texture2D CapturedTexture = new Texture2D(cam.targetTexture.width, cam.targetTexture.height, TextureFormat.RGB24, false);
			cam.Render();
			
			RenderTexture.active = renderTexture;
			
			CapturedTexture.ReadPixels(new Rect(0, 0, cam.targetTexture.width, cam.targetTexture.height), 0, 0);
			CapturedTexture.Apply();
			RenderTexture.active = null;
			cam.targetTexture = null;
			Destroy(renderTexture);
			this.CapturedTexture = CapturedTexture;
			string imagePath = FileManager.SaveImageToFile (CapturedTexture);
			OptionUIScreen optionScreen = GameObject.FindObjectOfType<OptionUIScreen> ();
			if (optionScreen != null) {
				optionScreen.currentExportPath = imagePath;	
			}
		}

        IEnumerator saveImage(Character c)
        {
            // wait until rendering is done, otherwise ReadPixels may spit out an error.
            yield return new WaitForEndOfFrame();

            if (cam == null)
            {
                Debug.LogError("Could not save the image, because camera is null.");
                yield break;
            }

            // create a new texture based off the rect that represents how our thumbnail preview should be rendered
            cam.transform.localPosition = new Vector3(0f, 1f, -7.5f);
            int w = Screen.width;
            int h = Screen.height;     

            RenderTexture renderTexture = new RenderTexture(w, h, 24);
            
            cam.targetTexture = renderTexture;


            int hh = Mathf.RoundToInt(h*0.5f);
            int hw = Mathf.RoundToInt(hh/1.34f);

            int ohw = Mathf.RoundToInt(w*0.5f);

            Texture2D texture = new Texture2D(hw, hh, TextureFormat.RGB24, false);
   


            cam.Render();
            
            RenderTexture.active = renderTexture;

            int qw = Mathf.RoundToInt(hw*0.5f);
            int qh = Mathf.RoundToInt(hh*0.5f);
            Debug.LogWarning("w: " + w + " h: " + h + " hw: " + hw + " hh: " + hh + " qw: " + qw + " qh: " + qh);
            texture.ReadPixels(new Rect(ohw-qw, qh, hw, hh), 0, 0);
            texture.Apply();
            RenderTexture.active = null;
            cam.targetTexture = null;
            Destroy(renderTexture);

            this.CapturedTexture = texture;
            FileManager.SaveCharacterForGallery(c, texture);
        }
    }
}
