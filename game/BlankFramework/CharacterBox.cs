/*
 * Holds references to a character's image and its front box.
 */
using UnityEngine;

namespace BlankFramework {
public class CharacterBox : MonoBehaviour {
    public GameObject CharacterImage;
    public GameObject BoxFront;
}

}
