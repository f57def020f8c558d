/*
 * Shifts a perspective camera's vanishing point sideways by rebuilding its projection each frame
 * as an off-centre frustum, offset in proportion to percent and the screen aspect; percent 0 keeps
 * the frustum centred.
 */
using UnityEngine;

namespace BlankFramework
{
public class OffsetVanishing : MonoBehaviour {

    public float percent = 0f;

    float lastAspect = 0f;

    void Update()
    {
        float aspect = (float)Screen.width / (float)Screen.height;

        // On an aspect change the projection is reset first, so the frustum size read below
        // matches the new aspect.
        if (lastAspect != aspect)
        {
            camera.ResetProjectionMatrix();
        }

        lastAspect = aspect;

        float absX = 0.065f * aspect * percent;        

        SetVanishingPoint(camera, new Vector2(absX, 0f));
    }

    private void SetVanishingPoint(Camera cam, Vector2 perspectiveOffset)
    {
  
        var proj = cam.projectionMatrix;

		// Near-plane width and height are recovered from the matrix, which also works on an
		// already-offset matrix because m00 equals 2·near/(right−left).
		var w = 2f * cam.nearClipPlane / proj.m00;
		var h  = 2f * cam.nearClipPlane / proj.m11;

		var left = -w / 2 - perspectiveOffset.x;
		var right = left + w;
		var bottom = -h / 2 - perspectiveOffset.y;
		var top = bottom + h;


		cam.projectionMatrix = PerspectiveOffCenter(left, right, bottom, top, cam.nearClipPlane, cam.farClipPlane);

    }

    private static Matrix4x4 PerspectiveOffCenter(float left, float right, float bottom, float top, float near, float far)
    {
        float x = (2.0F * near) / (right - left);
        float y = (2.0F * near) / (top - bottom);
        float a = (right + left) / (right - left);
        float b = (top + bottom) / (top - bottom);
        float c = -(far + near) / (far - near);
        float d = -(2.0F * far * near) / (far - near);
        float e = -1.0F;
        return new Matrix4x4 { [0,0] = x ,[0,1] = 0f,[0,2] = a,[0,3] = 0f
                    ,[1,0] = 0f,[1,1] = y,[1,2] = b,[1,3] = 0f
                    ,[2,0] = 0f,[2,1]=0f,[2,2] = c,[2,3] = d
                    ,[3,0] = 0f,[3,1] = 0f,[3,2] = e,[3,3] = 0f
        };
    }
}
}
