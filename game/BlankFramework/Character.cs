/*
 * Builds a character in the scene from a CharacterConfig prefab, attaches accessories to its
 * anchor points, and saves or restores the character as XML. Saving wraps the current state in a
 * CharacterDataObject, which holds the character ID, a PNG of the painted body texture and one
 * entry per anchor. That object is serialized to the PlayerPrefs key "tempsave", and Serialize
 * also writes it to a file and has a PhotoBooth take a picture. Loading reads the XML back,
 * replaces the model through _LoadCharacter, paints the body texture onto it, and reattaches each
 * saved accessory through AttachAccessory with its saved texture.
 */
using UnityEngine;
using System.Xml;
using System.Xml.Serialization;
using System.IO;

namespace BlankFramework
{
    public class Character : MonoBehaviour
    {

        public string prefabId;

        public string Filename;
        public string ImageFilename;

        public GameObject prefabModel;

        public Character()
        {
        }

        /// <summary>
        /// Anchors are reset before the model is swapped. FindObjectsOfType resets every active
        /// anchor in the scene, not only this character's. A "Female" character then always gets
        /// the "Bow" accessory.
        /// </summary>
        public void LoadCharacter(string characterId)
        {
            ResetAnchors();
            _LoadCharacter(characterId);

            Debug.Log("CHARACTER ID: " + characterId);

            if (characterId == "Female")
            {
                AccessoryConfig cfg = AccessoryConfig.GetConfig("Bow");

                if (cfg != null)
                {
                    AttachAccessory(cfg);
                }
                else
                {
                    Debug.Log("Can't find the bow!");
                }
            }
        }

        private void ResetAnchors()
        {
            var anchors = FindObjectsOfType(typeof(AccessoryAnchorPoint)) as AccessoryAnchorPoint[];

            foreach(AccessoryAnchorPoint anchor in anchors)
            {
                anchor.ResetConfig();
            }
        }

        /// <summary>
        /// Destroys the previous model with DestroyImmediate, so its components no longer show up
        /// in later GetComponentsInChildren calls in the same frame. It then instantiates the
        /// configured prefab at this object's position and rotation and parents it here. prefabId
        /// keeps the loaded ID, which CharacterDataObject saves.
        /// </summary>
        private void _LoadCharacter(string characterId)
        {
            Debug.Log("LoadCharacter || characterID: " + characterId);
            BlankFramework.CharacterConfig cfg = BlankFramework.CharacterConfig.GetConfig(characterId);

            if (prefabModel != null)
            {
                Debug.Log("Destroying " + prefabModel.ToString());
                DestroyImmediate(prefabModel);
            }

            Debug.Log("Loading " + cfg.prefab.ToString());
            prefabModel = Instantiate(cfg.prefab, transform.position, transform.rotation) as GameObject;
            prefabModel.transform.parent = transform;

            prefabId = characterId;

            
        }

        /// <summary>
        /// Both file names are cleared, so the saved previewImage is empty. Only PlayerPrefs is
        /// written; no file or photo is made.
        /// </summary>
        public void SaveAsTemp(string filename)
        {
            this.Filename = "";
            this.ImageFilename = "";

            // Save data to PlayerPrefs
            var serializer = new XmlSerializer(typeof(CharacterDataObject));
            var stringWriter = new StringWriter(); //Write to string and return
            serializer.Serialize(stringWriter, new CharacterDataObject(this));

            PlayerPrefs.SetString("tempsave", stringWriter.ToString()); // The index you're saving at
        }

        public void Serialize(string filename)
        {
            this.Filename = filename;
            // The image name follows the data name, so "hero.data" becomes "hero.png".
            // CharacterDataObject stores it as previewImage.
            this.ImageFilename = Filename.Replace(".data", ".png");

            var serializer = new XmlSerializer(typeof(CharacterDataObject));
            var stringWriter = new StringWriter(); //Write to string and return
            serializer.Serialize(stringWriter, new CharacterDataObject(this));

            // The same XML goes to the temp slot and to the file. Both are written before the
            // photo step, so a missing engine or PhotoBooth still leaves the data saved.
            PlayerPrefs.SetString("tempsave", stringWriter.ToString()); // The index you're saving at
            FileManager.SaveContentsToFile(stringWriter.ToString(), Filename);


            BlankEngine engineRef = FindObjectOfType<BlankEngine>();
            if (engineRef == null)
            {
                Debug.LogError("Could not save image, engineRef was null");
                return;
            }

            // The PhotoBooth is searched for under the area of the engine's current game state, so
            // saving the image depends on which state is active.
            PhotoBooth pb = engineRef.CurrentGameState.GetStateArea().GetComponentInChildren<PhotoBooth>();

            if (pb == null)
            {
                Debug.LogError("Could not save image, pb was null");
                return;
            }

            // Save Image
            pb.SaveCharacterImage(this);

        }

        public void DeserializeTemp(string filename)
        {
            // Without the key there is nothing to read, so the method stops before the file names
            // or the model change.
            if (PlayerPrefs.HasKey("tempsave") == false)
            {
                Debug.LogError("Cannot deserialize a temporary file if none exists");
                return;
            }

            this.Filename = filename;
            this.ImageFilename = Filename.Replace(".data", ".png");

            var serializer = new XmlSerializer(typeof(CharacterDataObject));
            var stringReader = new StringReader(PlayerPrefs.GetString("tempsave"));
            // DTD processing is prohibited and no resolver is set, so the XML cannot pull in
            // external entities.
            var xmlReader = XmlReader.Create(stringReader, new XmlReaderSettings { ProhibitDtd = true, XmlResolver = null });
            CharacterDataObject characterData = (CharacterDataObject)serializer.Deserialize(xmlReader);

            _LoadCharacter(characterData.characterId);

            // The 512 by 512 size is only a starting point; LoadImage replaces it with the size of
            // the stored PNG.
            Texture2D texture = new Texture2D(512, 512);
            texture.LoadImage(characterData.characterTexture); // This will auto-resize the texture dimension.
            texture.Apply();

            prefabModel.GetComponent<PaintableObject>().LoadTexture(texture);

            foreach (CharacterDataObject.AccessoryDataObject accessoryData in characterData.accessories)
            {
                // Entries with no configId come from anchors that held no accessory at save time,
                // and they are skipped.
                if (string.IsNullOrEmpty(accessoryData.configId) == false)
                {
                    Texture2D accessoryTexture = new Texture2D(512, 512);
                    accessoryTexture.LoadImage(accessoryData.texture); // This will auto-resize the texture dimension.
                    accessoryTexture.Apply();

                    // Looks up the published accessory by its saved ID and attaches it to the
                    // child anchor whose ID matches the config's anchorID.
                    BlankFramework.AccessoryConfig cfg = BlankFramework.AccessoryConfig.GetConfig(accessoryData.configId);
                    AccessoryAnchorPoint anchor = AttachAccessory(cfg);
                    PaintableObject po = anchor.GetComponentInChildren<PaintableObject>();
                    if (po != null)
                    {
                        po.LoadTexture(accessoryTexture);
                    }
                }
            }
        }

        /// <summary>
        /// Follows the same steps as DeserializeTemp, but reads the XML from the named file through
        /// FileManager and needs no PlayerPrefs key.
        /// </summary>
        public void Deserialize(string filename)
        {
            this.Filename = filename;
            this.ImageFilename = Filename.Replace(".data", ".png");

            var serializer = new XmlSerializer(typeof(CharacterDataObject));
            var stringReader = new StringReader(FileManager.LoadContentsFromFile(Filename));
            var xmlReader = XmlReader.Create(stringReader, new XmlReaderSettings { ProhibitDtd = true, XmlResolver = null });
            CharacterDataObject characterData = (CharacterDataObject)serializer.Deserialize(xmlReader);

            _LoadCharacter(characterData.characterId);

            Texture2D texture = new Texture2D(512, 512);
            texture.LoadImage(characterData.characterTexture); // This will auto-resize the texture dimension.
            texture.Apply();

            prefabModel.GetComponent<PaintableObject>().LoadTexture(texture);

            foreach (CharacterDataObject.AccessoryDataObject accessoryData in characterData.accessories)
            {
                if (string.IsNullOrEmpty(accessoryData.configId) == false)
                {
                    Texture2D accessoryTexture = new Texture2D(512, 512);
                    accessoryTexture.LoadImage(accessoryData.texture); // This will auto-resize the texture dimension.
                    accessoryTexture.Apply();

                    BlankFramework.AccessoryConfig cfg = BlankFramework.AccessoryConfig.GetConfig(accessoryData.configId);
                    AccessoryAnchorPoint anchor = AttachAccessory(cfg);
                    PaintableObject po = anchor.GetComponentInChildren<PaintableObject>();
                    if (po != null)
                    {
                        po.LoadTexture(accessoryTexture);
                    }
                }
            }
        }

        /// <summary>
        /// Searches the active anchors under this character and gives the config to the first one
        /// whose ID equals cfg.anchorID. Returns that anchor, or null when no anchor matches.
        /// </summary>
        public AccessoryAnchorPoint AttachAccessory(AccessoryConfig cfg)
        {
            AccessoryAnchorPoint[] anchors = GetComponentsInChildren<AccessoryAnchorPoint>();

            foreach(AccessoryAnchorPoint anchor in anchors)
            {
                if (anchor.ID == cfg.anchorID)
                {
                    anchor.UpdateConfig(cfg);
                    return anchor;
                }
            }

            return null;
        }
    }

    [System.Serializable]
    public class CharacterDataObject
    {
        /// <summary>
        /// This field is not public, so XmlSerializer does not write it.
        /// </summary>
        protected Character c;

        public byte[] characterTexture;
        public string characterId;
        public string previewImage;
        public AccessoryDataObject[] accessories;

        /// <summary>
        /// Used when a character is loaded
        /// </summary>
        public CharacterDataObject()
        {
        }

        /// <summary>
        /// Used when a character is saved
        /// </summary>
        public CharacterDataObject(BlankFramework.Character c)
        {
            // Captures the prefab ID, the preview image name and the painted body texture as PNG
            // bytes.
            this.c = c;
            this.characterId = c.prefabId;
            this.previewImage = c.ImageFilename;
            this.characterTexture = ImageUtil.ConvertToTexture2D(c.prefabModel.GetComponent<PaintableObject>().paintableTexture).EncodeToPNG();

            // Makes one entry per active anchor in the character hierarchy, in
            // GetComponentsInChildren order. Anchors without an accessory keep a null configId and
            // texture.
            AccessoryAnchorPoint[] anchors = c.GetComponentsInChildren<AccessoryAnchorPoint>();
            this.accessories = new AccessoryDataObject[anchors.Length];

            for (int i = 0; i < anchors.Length; i++)
            {
                // The array holds structs, so writing through the index changes the stored element
                // itself.
                this.accessories[i].id = (int)anchors[i].ID;

                if (anchors[i].CurrentAccessoryConfig != null)
                {
                    this.accessories[i].configId = anchors[i].CurrentAccessoryConfig.ID;
                    BlankFramework.PaintableObject po = anchors[i].GetComponentInChildren<PaintableObject>();

                    if (po != null)
                    {
                        this.accessories[i].texture = ImageUtil.ConvertToTexture2D(po.paintableTexture).EncodeToPNG();
                    }
                    else
                    {
                        // An accessory without a PaintableObject is saved with a plain white
                        // texture, so the loader always has image bytes for it.
                        this.accessories[i].texture = ImageUtil.GetColorTexture(Color.white).EncodeToPNG();
                    }
                }
            }
        }

        /// <summary>
        /// Holds public fields, so XmlSerializer writes each anchor slot: the anchor ID as an int,
        /// the accessory ID, and the PNG bytes of its texture.
        /// </summary>
        public struct AccessoryDataObject
        {
            public int id; // The anchor ID.
            public string configId; // The accessory ID.
            public byte[] texture;
        }
    }
}
