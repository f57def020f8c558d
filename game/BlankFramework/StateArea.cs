/*
 * Marks a scene area a game state plays in, found by areaID. BlankEngine moves the main camera to
 * cameraTarget and faces lookTarget if set. content falls back to the area's own object.
 */
using UnityEngine;
using System.Linq;

namespace BlankFramework
{	
	public class StateArea : MonoBehaviour 
	{
		public string areaID;
		public GameObject cameraTarget;		
		public GameObject lookTarget;

		[SerializeField]
		protected GameObject _content;

		public GameObject content
		{
			get
			{
				return _content != null ? _content : gameObject;
			} 

			set 
			{
				_content = value;
			}
		}

		public static StateArea FindStateArea(string areaID)
		{
			StateArea[] all = FindObjectsOfType<StateArea>();
			// Null when no area has this areaID.
			return all.FirstOrDefault(x => x.areaID == areaID);
		}				

	}
}
