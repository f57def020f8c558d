/*
 * Holds one raycast hit on a character: a read-only normal and point, and the collider that was
 * hit.
 */
using UnityEngine;

public class CharacterHitInfo
{
  private Vector3 _normal;
  private Vector3 _point;
  public Collider collider;

    public CharacterHitInfo(Vector3 normal, Vector3 point, Collider collider)
    {
        this._normal = normal;
        this._point = point;
        this.collider = collider;
    }

    public Vector3 Normal { get { return this._normal; } }
    public Vector3 Point { get { return this._point; } }
  
}
