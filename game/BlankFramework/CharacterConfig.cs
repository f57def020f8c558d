/*
 * Builds a static, lazily filled cache of character configs from every CharacterConfig asset under
 * the Resources "Configs/Characters" folder, and looks entries up by ID. On first access each
 * asset is copied, only copies with published set are kept, and they are ordered by index; later
 * calls reuse that list without reloading.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

namespace BlankFramework
{
    public class CharacterConfig : ScriptableObject
    {
        public string ID;
        public GameObject prefab;
        public int index;

        public Texture2D iconName;


        public static string itemDirectory = "Assets/Resources/Configs/Characters/";

        protected static List<CharacterConfig> availableChars = null;

        public static List<CharacterConfig> AvailableCharacters
        {
            get
            {
                if (availableChars == null)
                {
                    Object[] loaded = Resources.LoadAll("Configs/Characters", typeof(CharacterConfig));

                    availableChars = new List<CharacterConfig>();
                    foreach (Object o in loaded)
                    {
                        // Instantiate makes copies, so changes to cached entries do not alter the
                        // loaded assets.
                        availableChars.Add(Instantiate(o) as CharacterConfig);
                    }
                    availableChars = availableChars.FindAll(x => x.published == true).ToList();
                    // Ascending by index, so configs with index 2, 0, 1 end up ordered 0, 1, 2.
                    availableChars.Sort((x, y) => x.index.CompareTo(y.index));
                    
                }
                return availableChars;
            }
        }



        public static CharacterConfig GetConfig(string id)
        {

            // Linear scan that returns the first matching published config, or null when no ID
            // matches.
            foreach (CharacterConfig character in AvailableCharacters)
            {
                if (character.ID == id)
                {
                    return character;
                }
            }

            return null;

        }

        public bool published = false;

    }
}
