/*
 * Paints strokes onto characters by projecting paint where screen-space segments hit them.
 * Segments queued by AddPaintInput are drained by the DrawPaintArray coroutine, which each frame
 * runs BeginPaint, as many PaintTo calls as fit in maximumPaintTime, then EndPaint. Each hit moves
 * this object to face the surface and renders paintCompositor; EndPaint then draws
 * paintCompositor's output as a layer into compositor through RenderToSelf, so strokes accumulate.
 * The first hit on an unselected character makes it the paint target.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

namespace BlankFramework
{
public class PaintController : MonoBehaviour
{
    public Projector paintProjector;
    public PaintMode paintMode;

    protected GameObject paintLayer;

    protected Material bleedMaterial;

    protected bool didPaintLastFrame = false;

    /// <summary>
    /// Per-frame budget in real seconds for painting queued segments; the default 0.006 is 6 ms.
    /// </summary>
    public float maximumPaintTime = 0.006f;

    /// <summary>
    /// Segments still to paint; the head may be partly painted, with its start already advanced.
    /// </summary>
    private List<FromTo> _fromToArray = new List<FromTo>();

    public PaintableObject currentPaintTarget = null;

    public BlankCompositor paintCompositor;
    public BlankCompositor compositor;

    public ParticleSystem paintParticles;

    public void Start()
    {
        paintCompositor.ShowBackgroundLayer = false;
        // The paint camera sees the projector's own layer plus every layer not in the projector's
        // ignore mask.
        paintCompositor.camera.cullingMask = (1 << this.paintProjector.gameObject.layer) | ~paintProjector.ignoreLayers;


        paintCompositor.MaskOutput();

        RenderProjectionCamera();


        compositor.ShowBackgroundLayer = false;

        // Depth 8 puts the paint quad in front of compositor's self-render layer at 9, so new
        // paint draws over the accumulated result.
        paintLayer = compositor.AddLayer(paintCompositor.outputTexture, 8);

        SetColor(this.paintProjector.material.color);
        // A size of 0.5 gives a projector orthographic size of 0.05 + 0.15 = 0.2.
        SetSize(0.5f);
    }

    public void AddPaintInput(Vector3 fromPoint, Vector3 toPoint)
    {
        _fromToArray.Add(new FromTo(fromPoint, toPoint));
    }

    public void StartPaintRenderer()
    {
        Enabled = true;
        // The coroutine runs until StopPaintRenderer clears Enabled, which also discards any
        // queued segments.
        StartCoroutine(DrawPaintArray());
    }

    public void StopPaintRenderer()
    {
        Enabled = false;
        _fromToArray.Clear();
    }

    /// <summary>
    /// Seconds left before another splatter may start; Paint starts one once this reaches 0, and it
    /// only counts down on frames with queued input.
    /// </summary>
    public float paintSplatterDelay = 0;

    public IEnumerator SpawnPaintSplatter()
    {
        // The next splatter waits a random 1.25 to 2.5 seconds; particles play for 0.75 s, stop,
        // and are cleared 0.5 s later.
        paintSplatterDelay = UnityEngine.Random.Range(1.25f, 2.5f);

        paintParticles.Play();

        yield return new WaitForSeconds(0.75f);
        paintParticles.Stop();
        yield return new WaitForSeconds(0.5f);
        paintParticles.Clear();
    }

    public IEnumerator DrawPaintArray()
    {
        

        while (Enabled)
        {
            if (_fromToArray.Count > 0)
            {
                paintSplatterDelay -= Time.deltaTime;

                float startTime = Time.realtimeSinceStartup;

                BeginPaint();

                while (_fromToArray.Count > 0)
                {
                    FromTo f = _fromToArray[0];

                    // The remaining budget passed in shrinks with each segment and may be
                    // negative, in which case PaintTo still samples once before stopping.
                    bool finished = PaintTo(ref f, 30, startTime + maximumPaintTime - Time.realtimeSinceStartup);

                    if (finished)
                    {
                        _fromToArray.RemoveAt(0);
                    }
                    else
                    {
                        // f was advanced through ref, so the new start is written back before
                        // painting stops for this frame.
                        _fromToArray[0] = f;
                        break;
                    }

                    if (Time.realtimeSinceStartup - startTime > maximumPaintTime)
                    {
                        Debug.Log("Gone over time!" + (Time.realtimeSinceStartup - startTime) + " " + maximumPaintTime);
                        break;
                    }
                }

                EndPaint();
            }
            yield return null;
        }
    }

    public struct FromTo
    {
        public FromTo(Vector3 from, Vector3 to)
        {
            this.from = from;
            this.to = to;
        }

        public Vector3 from;
        public Vector3 to;
    }

    protected Texture2D GetColoredTexture(Color c)
    {
        Texture2D test = new Texture2D(1, 1);
        test.SetPixel(1, 1, c);
        test.Apply();
        return test;
    }

    public void RenderProjectionCamera()
    {
        paintCompositor.ClearOutput();
    }

    public bool Enabled
    {
        get;
        private set;
    }

    /// <summary>
    /// Maps size linearly to the projector's orthographic size: 0 gives 0.05 and 1 gives 0.35.
    /// </summary>
    public void SetSize(float size)
    {
        paintProjector.orthographicSize = 0.05f + (size * 0.3f);
    }

    /// <summary>
    /// Copies only RGB so the projector keeps the alpha set by SetAlpha, while the particles always
    /// get full opacity.
    /// </summary>
    public void SetColor(Color c)
    {
        Color col = paintProjector.material.color;

        col.r = c.r;
        col.b = c.b;
        col.g = c.g;
        paintProjector.material.color = col;

        col.a = 1;
        paintParticles.startColor = col;
    }

    public void SetAlpha(float c)
    {
        Projector ptj = (paintProjector.GetComponent<Projector>());
        Color col = ptj.material.color;
        col.a = c;
        ptj.material.color = col;
    }

    /// <summary>
    /// Makes the PaintableObject whose colliders include this one the current target, clears
    /// Paintable on all others, and points the object tagged "CharacterCompositor" at the target's
    /// texture. If none matches, the old target loses Paintable but currentPaintTarget still refers
    /// to it.
    /// </summary>
    public void SetColliderPaintable(Collider collider)
    {
        if (currentPaintTarget != null)
        {
            currentPaintTarget.Paintable = false;
        }

        PaintableObject[] paintable = GameObject.FindObjectsOfType<PaintableObject>();

        foreach (PaintableObject p in paintable)
        {

            if (p.colliders.Contains(collider))
            { 
                currentPaintTarget = p;
                p.Paintable = true;
                GameObject.FindGameObjectWithTag("CharacterCompositor").GetComponent<BlankCompositor>().SetOutputTexture(p.paintableTexture);
            }
            else
            {
                p.Paintable = false;
            }
        }
        
    }

    public void BeginPaint()
    {
        // Clears to the paint colour with zero alpha for the first render of this batch.
        Color cast = paintProjector.GetComponent<Projector>().material.color;
        cast.a = 0;
        paintCompositor.clearColor = cast;
        RenderProjectionCamera();
        paintProjector.enabled = true;
        didPaintLastFrame = false;

    }

    /// <summary>
    /// Samples the segment every stepSize screen units from its start, raycasting into characters
    /// and painting at the first hit; e.g. 70 units at step 30 gives floor(70/30) + 1 = 3 samples.
    /// Returns false when time runs out before the final sample.
    /// </summary>
    public bool PaintTo(ref FromTo placement, float stepSize, float availableTime)
    {
        // Once a target is chosen only the "Character" layer is hit; before that
        // "UnselectedCharacter" is included so a first hit can select one.
        int characterLayerMask = (1 << LayerMask.NameToLayer("Character"));
        if (currentPaintTarget == null)
        {
            characterLayerMask |= (1 << LayerMask.NameToLayer("UnselectedCharacter"));
        }

        List<CharacterHitInfo> chits = new List<CharacterHitInfo>();

        float scriptStartTime = Time.realtimeSinceStartup;

        Vector3 delta = placement.to - placement.from;

        float dist = delta.magnitude;
        int steps = Mathf.FloorToInt(dist / stepSize) + 1;

        float lastStepOverDistance = (steps * stepSize) - dist;


        for (int i = 0; i < steps; i++)
        {
            float time = i * stepSize;

            if ((i == (steps - 1)) && (i != 0))
            {
                time -= lastStepOverDistance;
            }
            Vector3 toMiddle = placement.from + ((delta.normalized * time));

            chits = NormalDetector.GetCharacterHits(toMiddle, 0, Camera.main, characterLayerMask);
            if (chits.Count > 0)
            {
                if (currentPaintTarget == null)
                {
                    SetColliderPaintable(chits[0].collider);
                }
                didPaintLastFrame = true;
                Paint(chits[0]);
            }
            else
            {
                // A sample that misses turns the projector off; Paint turns it back on at the next
                // hit.
                paintProjector.enabled = false;
            }

            if (i == 0)
            {
                // After the first render clears with the colour set in BeginPaint, clearing stops
                // so later stamps in the batch add to it until EndPaint restores SolidColor.
                paintCompositor.camera.clearFlags = CameraClearFlags.Nothing;
            }

            // Check to see if we are stepping out of our time budget
            if ((i != (steps - 1)) && ((Time.realtimeSinceStartup - scriptStartTime) > availableTime))
            {
                    Debug.Log("Time ran out for step: " + i);

                    // Moves the start to sample i+1 so the next call resumes there; e.g. stopping
                    // after i = 0 with step 30 advances 30 units.
                    placement.from = placement.from + (delta.normalized * stepSize * (i + 1));

                return false;
            }
        }

        return true;
    }

    public void EndPaint()
    {
        // compositor is re-rendered only if some sample in the batch hit a character.
        if (didPaintLastFrame)
        {
            paintLayer.renderer.enabled = true;
            compositor.RenderToSelf();
            paintLayer.renderer.enabled = false;
        }

        paintCompositor.camera.clearFlags = CameraClearFlags.SolidColor;
    }

    public bool Paint(CharacterHitInfo hit)
    {
        paintProjector.enabled = true;
        // Places this object 0.5 units out along the surface normal before it is turned toward the
        // hit point.
        this.transform.position = hit.Point + (hit.Normal.normalized * 0.5f);


        if (paintSplatterDelay <= 0)
        {
           StartCoroutine(SpawnPaintSplatter());
        }


        // A far clip of 0.58 reaches 0.08 beyond the 0.5 offset from the surface.
        paintProjector.farClipPlane = 0.58f;
        this.transform.LookAt(hit.Point);

        paintParticles.transform.position = hit.Point; 
        paintParticles.transform.forward = hit.Normal;
        paintCompositor.Render();

        return true;
    }
}
}
