/*
 * Composites textured quads into a 1024x1024 render texture using the attached camera, which stays
 * disabled and renders only when Render is called. Each layer is a child quad placed at a local z
 * depth, with smaller depths nearer the camera. The self-render layer shows the output texture
 * itself, so RenderToSelf draws the previous result back underneath any new layers and content
 * accumulates across renders. Awake must run before layers are added, since it creates the output
 * texture and both standard layers.
 */
using UnityEngine;

namespace BlankFramework
{
    public class BlankCompositor : MonoBehaviour
    {
        // Protected
        protected bool showBackgroundLayer = true;

        public Texture2D backgroundTexture;
        public RenderTexture outputTexture;
        public GameObject backgroundLayer;
        public GameObject selfRenderLayer;
        public Material debugOutput;

        public Color clearColor;

        /// <summary>
        /// Keeps the flag and the background quad's renderer in step; backgroundLayer must already
        /// exist, so set this only after Awake.
        /// </summary>
        public bool ShowBackgroundLayer
        {
            get { return showBackgroundLayer; }
            set
            {
                showBackgroundLayer = value;
                backgroundLayer.renderer.enabled = value;
            }
        }

        public void Awake()
        {
            // An orthographic size of 0.5 gives a view one unit high, matching the unit quads made
            // by AddLayer on the square output texture.
            camera.orthographic = true;
            camera.orthographicSize = 0.5f;

            // Disabled so the camera never renders on its own; the output changes only through
            // Render.
            camera.enabled = false;

            outputTexture = new RenderTexture(1024, 1024, 16, RenderTextureFormat.ARGB32, RenderTextureReadWrite.Default);
            outputTexture.useMipMap = false;
            outputTexture.anisoLevel = 9;
            outputTexture.Create();

            backgroundLayer = AddLayer(backgroundTexture, 10);
            // Depth 9 puts the self-render quad just in front of the background at 10; it stays
            // hidden except during RenderToSelf.
            selfRenderLayer = AddLayer(outputTexture, 9); selfRenderLayer.renderer.enabled = false;

            if (debugOutput != null) debugOutput.mainTexture = outputTexture;

            camera.targetTexture = outputTexture;

            Render();
        }

        public void PreloadTexture()
        {
            Texture2D clearPixel = new Texture2D(1, 1);
            Color col = Color.white;
            col.a = 0;
            clearPixel.SetPixel(1, 1, col);
            clearPixel.Apply();

            Graphics.Blit(clearPixel, outputTexture);
            Destroy(clearPixel);
        }

        public void ClearOutput()
        {
        }

        public GameObject AddLayer(Texture t, float depth)
        {
            return AddLayer(t, depth, new Material(ShaderLibrary.GetShader("Unlit/TintedTexture")));
        }

        /// <summary>
        /// Each call creates a new quad with the given material; its collider is disabled so
        /// raycasts pass through it, and the name includes the depth, e.g. "layer8".
        /// </summary>
        public GameObject AddLayer(Texture t, float depth, Material m)
        {
            GameObject layer = GameObject.CreatePrimitive(PrimitiveType.Quad);
            layer.transform.parent = transform;
            layer.transform.localPosition = new Vector3(0, 0, depth);

            layer.layer = gameObject.layer;

            layer.renderer.material = m;
            layer.renderer.material.mainTexture = t;
            layer.name = "layer" + depth;

            layer.collider.enabled = false;

            return layer;
        }

        /// <summary>
        /// Adds a quad with the mask shader at depth 0.1, in front of every layer at a larger
        /// depth; the quad is not returned, so it stays for the object's lifetime.
        /// </summary>
        public void MaskOutput()
        {
            GameObject layer = GameObject.CreatePrimitive(PrimitiveType.Quad);
            layer.transform.parent = transform;
            layer.transform.localPosition = new Vector3(0, 0, 0.1f);

            layer.renderer.material = new Material(ShaderLibrary.GetShader("Masked/Mask"));

            layer.layer = gameObject.layer;

            layer.collider.enabled = false;
        }


        /// <summary>
        /// Redirects both the camera target and the self-render quad to the new texture, so later
        /// RenderToSelf calls accumulate into it.
        /// </summary>
        public void SetOutputTexture(RenderTexture output)
        {
            outputTexture = output;
            camera.targetTexture = outputTexture;
            selfRenderLayer.renderer.material.mainTexture = outputTexture;
        }

        public void RenderSingleTexture(Texture texture)
        {
            RenderSingleTexture(texture, new Rect(0, 0, 1, 1));
        }

        /// <summary>
        /// r is passed to the clip shader as xMin, yMin, width and height; the one-argument
        /// overload uses the full 0..1 rect.
        /// </summary>
        public void RenderSingleTexture(Texture texture, Rect r)
        {
            Material clipMaterial = new Material(ShaderLibrary.GetShader("Custom/DecalClip"));
            clipMaterial.SetVector("_Bounds", new Vector4(r.xMin, r.yMin, r.width, r.height));

            GameObject layer = AddLayer(texture, 0.5f, clipMaterial);

            RenderToSelf();

            // Destroy takes effect at the end of the frame, so the renderer is disabled first to
            // keep the quad out of any later render this frame.
            layer.renderer.enabled = false;

            Destroy(layer);
            Destroy(clipMaterial);
        }

        public void RenderToSelf()
        {
            selfRenderLayer.renderer.enabled = true;

            Render();

            selfRenderLayer.renderer.enabled = false;
        }

        /// <summary>
        /// The output texture is made active only around the camera render; MarkRestoreExpected
        /// tells Unity its previous contents are meant to be kept, so renders that skip clearing do
        /// not raise warnings.
        /// </summary>
        public void Render()
        {
            camera.backgroundColor = clearColor;

            RenderTexture.active = outputTexture;
            camera.Render();
            outputTexture.MarkRestoreExpected();
            RenderTexture.active = null;

        }

        public void Update ()
        {
		
		}
    }
}
