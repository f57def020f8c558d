/*
 * Base for sprite-based UI objects: Awake calls the overridable Initialize, which ensures a
 * SpriteRenderer, raises child sorting orders and marks the object dirty. Each Update checks the
 * dirty flags of this object and its descendants; if any is set, all are marked dirty, moved to
 * the "GUI" layer, and UpdateView runs. Subclasses override UpdateView to apply their sprite, then
 * call the base, which clears the flag. Children added through AddChild are tracked in order and
 * drawn above their parent.
 */
using UnityEngine;
using System.Collections.Generic;

namespace BlankFramework {
public class UIObject : MonoBehaviour {

    #region UI Management
    
    #region Fields
    
    protected SpriteRenderer spriteRenderer;
    
    [HideInInspector]
    public bool DirtyFlag;
    [HideInInspector]
    public bool Initialized { get; private set; }
    
    protected List<Transform> Children;
    
    #endregion
    
    #region Constructors
    
    public UIObject()
    {
        Initialized = false;
        Children = new List<Transform>();
    }
    
    #endregion
    
    #region Monobehaviour
    
    public void Awake()
    {
        Initialize();
    }

    /// <summary>
    /// Ratio of screen height to width, read once when the object is created; e.g. a 1920x1080
    /// screen gives 0.5625.
    /// </summary>
    private float screenResolutionScale = (float)Screen.height / (float)Screen.width;
    

    /// <summary>
    /// Sprite texture width in pixels times the screen ratio; a 200-pixel sprite on 1920x1080 gives
    /// 112.5, and no sprite gives 0.
    /// </summary>
    public float Width
    {
        get
        {
            Debug.Log("screenResolutionScale: " + screenResolutionScale);
            if (spriteRenderer.sprite != null)
                return spriteRenderer.sprite .textureRect.width * screenResolutionScale;
            return 0;
        }
    }

    public float Height
    {
        get
        {
            if (spriteRenderer.sprite != null)
                return spriteRenderer.sprite.textureRect.height * screenResolutionScale;
            return 0;
        }
    }
    
    public virtual void Update()
    {
        // GetComponentsInChildren includes this object, so its own flag is part of the check.
        UIObject[] components = this.GetComponentsInChildren<UIObject>();

        for (int i = 0, max = components.Length; i < max; i++)
            DirtyFlag |= components[i].DirtyFlag;

        if (DirtyFlag)
        {
            // Every descendant is marked dirty so each one refreshes its view in its own Update.
            System.Array.ForEach(components, uobj => { uobj.DirtyFlag = true; });
            changeLayersRecursively(gameObject.transform, LayerMask.NameToLayer("GUI"));
            UpdateView();
        }
    }
    
    #endregion
    
    #region UI Functions
    
    protected virtual void Initialize()
    {
        if (GetComponent<SpriteRenderer>() != null)
        {
            spriteRenderer = GetComponent<SpriteRenderer>();
        }
        else
        {
            spriteRenderer = gameObject.AddComponent<SpriteRenderer>();
        }
            
        ResetSortingOrders(transform, spriteRenderer);
        
        DirtyFlag = true;
        
        Initialized = true;
    }
    
    protected virtual void UpdateView()
    {
        DirtyFlag = false;
    }
    
    /// <summary>
    /// Raises each descendant renderer's order to at least one above its nearest ancestor renderer;
    /// e.g. with the root at 3, a child at 1 becomes 4 and its child at 0 becomes 5. Orders are
    /// only raised.
    /// </summary>
    protected void ResetSortingOrders(Transform _transform, SpriteRenderer _renderer)
    {
        if (_transform == null || _renderer == null)
            return;
        
        foreach (Transform t in _transform)
        {
            if (t == null)
                continue;
            
            SpriteRenderer r = t.GetComponent<SpriteRenderer>();
            if (r != null)
                r.sortingOrder = System.Math.Max(r.sortingOrder, _renderer.sortingOrder + 1);
            
            if (t.childCount > 0)
                ResetSortingOrders(t, r != null ? r : _renderer);
        }
    }
    
    public virtual void AddChild(GameObject gameobject)
    {
        if (gameobject == null) return;

        AddChild(gameobject.transform);
    }
    
    /// <summary>
    /// Re-adding a tracked transform moves it to the end of Children instead of duplicating it.
    /// </summary>
    public virtual void AddChild(Transform t)
    {
        if (t == null) return;
        
        t.parent = transform;
        
        if (!Children.Contains(t))
        {
            Children.Add(t);
        }
        else
        {
            Children.RemoveAt(Children.IndexOf(t));
            Children.Add(t);
        }
        
        ResetSortingOrders(transform, spriteRenderer);
    }
    
    public virtual GameObject RemoveChild(GameObject gameobject)
    {
        if (gameobject == null) return null;

        RemoveChild(gameobject.transform);
        return gameobject;
    }
    
    public virtual Transform RemoveChild(Transform t)
    {
        if (t == null) return null;
        
        if (Children.Contains(t))
        {
            t.parent = null;
            Children.Remove(t);
        }
        else
        {
            // An untracked transform is still detached if it is a direct child of this object.
            if (t.parent == this.transform)
                t.parent = null;
        }
        
        return t;
    }

    protected void changeLayersRecursively(Transform trans, int layer)
    {
        trans.gameObject.layer = layer;

        foreach (Transform child in trans)
        {
            changeLayersRecursively(child, layer);
        }
    }
    
    #endregion
    
    #region Encapsulated Getters and Setters
    
    public SpriteRenderer _SpriteRenderer { get { return spriteRenderer; } }
    
    #endregion

    #endregion
}
}
