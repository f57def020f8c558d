using System.Collections.Generic;
using UnityEngine;

public class NormalDetector : MonoBehaviour
{
    public LayerMask testMask;
    public float brushSize = 1.0f;

		// Use this for initialization
		void Start ()
    {
		
		}
		
		// Update is called once per frame
		void Update ()
    {
        if (Input.GetMouseButton(0))
        {
            GetCharacterHits(Input.mousePosition, brushSize);
        }
    }

    public static List<CharacterHitInfo> GetCharacterHits(Vector3 mousePosition)
    {
        return GetCharacterHits(mousePosition, 0);
    }

    public static List<CharacterHitInfo> GetCharacterHits(Vector3 mousePosition, float size)
    {
        LayerMask characterLayerMask = (1 << LayerMask.NameToLayer("Character") | 1 << LayerMask.NameToLayer("UnselectedCharacter"));
        return GetCharacterHits(mousePosition, size, Camera.main, characterLayerMask);
    }

    public static List<CharacterHitInfo> GetCharacterHits(Vector3 mousePosition, float size, Camera cam, LayerMask layerMask)
    {
        Ray mouseRay = cam.ScreenPointToRay(mousePosition);
        RaycastHit hit;

        // If we directly impacted a character
        if (Physics.Raycast(mouseRay, out hit, 100, layerMask))
        {

            // Set up our normals list
            List<CharacterHitInfo> detectedNormals = new List<CharacterHitInfo>();

            // Let's grab the normal where we are going to hit
            Vector3 normal = hit.normal;

            // Let's lerp the normal toward the opposite direction of the direction of the ray for more accurate results.
            normal = Vector3.Lerp(normal, mouseRay.direction * -1, 0.95f);
                                  
            detectedNormals.Add(new CharacterHitInfo(normal, hit.point, hit.collider));

            return detectedNormals;
        }

        return new List<CharacterHitInfo>();
    }

    public static bool MouseNearCharacter(Vector3 mousePosition, float size, Camera cam)
    {
        LayerMask characterLayerMask = (1 << LayerMask.NameToLayer("Character") | 1 << LayerMask.NameToLayer("UnselectedCharacter"));

        Ray mouseRay = cam.ScreenPointToRay(mousePosition);
        return Physics.SphereCast(mouseRay, size, 1000, characterLayerMask);
    }
}
