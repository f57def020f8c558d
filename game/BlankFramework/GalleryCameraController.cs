/*
 * Gives the gallery camera vertical inertia. Input adds velocity through UpdateVelocity, and
 * UpdatePosition, called each frame, moves the camera, lets it overshoot its bounds by up to one
 * unit, and, once the mouse button is released, tweens it back inside the bounds or snaps it to
 * the nearest step.
 */
using UnityEngine;

namespace BlankFramework{
	public class GalleryCameraController:MonoBehaviour{
		
		public float minBound = 0;
		public float maxBound = 100;
		
		public float stepSize = 1;
		
		public float velocity = 0;
		public float drag = .05f;
		
		protected bool lerpingBack = false;
		
		public GalleryCameraController ()
		{
		}
		
		public void UpdateVelocity(float dy){
			velocity += dy;
			if(lerpingBack){
				// New input cancels a return tween that is running, so the drag takes over at
				// once.
				iTween.Stop(gameObject);
			}
			lerpingBack = false;
		}
		
		public void UpdatePosition(){
		
			//apply velocity with bounds
			Vector3 pos = transform.position;
			pos += new Vector3(0, velocity * Time.deltaTime, 0);
			// Allows up to 1 unit of overshoot past either bound, which the release logic below
			// pulls back.
			pos.y = Mathf.Clamp(pos.y, minBound - 1, maxBound + 1);
			
			transform.position = pos;
			
			// With drag 0.05 the camera keeps 95% of its speed each frame, so 20 becomes 19 and
			// then 18.05.
			velocity *= (1f -drag);
			
			if(!Input.GetMouseButton(0) && !lerpingBack){
				if(pos.y < minBound){
					iTween.MoveTo(gameObject, iTween.Hash("y", minBound, "oncomplete", "FinishLerp"));
					lerpingBack = true;
				}else if(pos.y > maxBound){
					lerpingBack = true;
					iTween.MoveTo(gameObject, iTween.Hash("y", maxBound, "oncomplete", "FinishLerp"));
				}else if(Mathf.Abs(velocity) < 1){
					// With minBound 0 and stepSize 1, y = 2.7 snaps to 3, and since it is 0.3 away
					// it tweens there; y = 2.9 is within 0.2 and stays put.
					float snapY = minBound + Mathf.Round((pos.y - minBound)/stepSize) * stepSize;
					if(Mathf.Abs(pos.y - snapY) > 0.2f){
						velocity = 0;
						lerpingBack = true;
						iTween.MoveTo(gameObject, iTween.Hash("y", snapY, "oncomplete", "FinishLerp", "easeType", iTween.EaseType.easeInOutQuad));
					}
				}
			}
		}
		
		public void FinishLerp(){
			lerpingBack = false;
		}
		
		public void Stop(){
			iTween.Stop(gameObject);
		}
		
	}
}
