/*
 * Implements a button that shows one of four sprites for normal, over, active and disabled states,
 * falling back to another sprite when one is missing. Pointer events move the state between
 * Normal, Over and Active, and each state change sets DirtyFlag so UpdateView refreshes the
 * sprite. A one-second buffer after each release ignores further presses and releases and mutes
 * their sound. On initialization the button ensures a 2D box collider and a child Label exist.
 */
using UnityEngine;

namespace BlankFramework {
public class Button : InteractableFocusableObject
{
    [SerializeField]
    protected Sprite normalState;
    [SerializeField]
    protected Sprite overState;
    [SerializeField]
    protected Sprite activeState;
    [SerializeField]
    protected Sprite disabledState;

    public Label Label;

    protected ButtonState state;

    /// <summary>
    /// Each sprite setter sets DirtyFlag so the new sprite is shown on the next update.
    /// </summary>
    public Sprite NormalState { get { return normalState; } set { normalState = value; DirtyFlag = true; } }
    public Sprite OverState { get { return overState; } set { overState = value; DirtyFlag = true; } }
    public Sprite ActiveState { get { return activeState; } set { activeState = value; DirtyFlag = true; } }
    public Sprite DisabledState { get { return disabledState; } set { disabledState = value; DirtyFlag = true; } }

    /// <summary>
    /// mouseDown tracks a press that began on this button, so hover changes do not replace the
    /// Active state while it is held.
    /// </summary>
    protected bool mouseDown;
    protected bool WasDisableSoundEffect;
    /// <summary>
    /// True while the buffer has forced sounds off, so that forced value is not saved as the
    /// button's own setting.
    /// </summary>
    protected bool soundOffByBuffer;

    public ButtonState State
    {
        get
        {
            return state;
        }

        set
        {
            state = value;

            DirtyFlag = true;
        }
    }

    protected float timeOfClick = 0;
    
    public Button()
        : base()
    {
        mouseDown = false;
    }

    protected override void Initialize()
    {
        base.Initialize();

        if (this.gameObject.GetComponent<BoxCollider2D>() == null)
        {
            this.gameObject.AddComponent<BoxCollider2D>();
        }

        // Looks for an existing child named "Label" by path under this object's name; otherwise
        // instantiates the UIPrefabs/Label resource and adds it as a child.
        if (GameObject.Find(this.name + "/Label") != null)
        {
            Label = GameObject.Find(this.name + "/Label").GetComponent<Label>();
        }
        else
        {
            GameObject labelGO = Instantiate(UnityEngine.Resources.Load("UIPrefabs/Label"), transform.position, transform.rotation) as GameObject; labelGO.name = "Label"; AddChild(labelGO);
            Label = labelGO.GetComponent<Label>();
        }

        State = ButtonState.Normal;
    }
    
    #region Event Forwarding
    
    public override void OnOver()
    {
        base.OnOver();
        
        if (!mouseDown)
            State = ButtonState.Over;
    }
    
    public override void OnExit()
    {
        base.OnExit();
        
        if (!mouseDown)
            State = ButtonState.Normal;
    }
    
    public override void OnDown()
    {
        // The current sound setting is saved before clickBufferPassed overwrites it, and restored
        // once the buffer has passed.
        if (!soundOffByBuffer)
            WasDisableSoundEffect = DisableSoundEffect;
        if (!clickBufferPassed()) return;
        DisableSoundEffect = WasDisableSoundEffect;

        base.OnDown();
        mouseDown = true;
        State = ButtonState.Active;
    }

    public override void OnUp(bool over)
    {
        if (!soundOffByBuffer)
            WasDisableSoundEffect = DisableSoundEffect;
        if (!clickBufferPassed()) return;
        DisableSoundEffect = WasDisableSoundEffect;

        // timeOfClick updates before the mouseDown check, so even a release that is otherwise
        // ignored starts a new one-second buffer.
        timeOfClick = Time.time;

        // A release that is neither over the button nor preceded by a press here does nothing
        // further.
        if (over == false && mouseDown == false)
            return;
       
        

        base.OnUp(over);
        mouseDown = false;
        State = (over ? ButtonState.Over : ButtonState.Normal);
    }

    /// <summary>
    /// Passes only when more than one second has gone by since timeOfClick; e.g. a press 0.8 s
    /// after a release fails and its sound is muted.
    /// </summary>
    protected bool clickBufferPassed()
    {
        bool passed = false;

        float difference = Time.time - timeOfClick;
        if (difference <= 1f)
        {
            passed = false;
        }
        else
        {
            passed = true;
        }

        DisableSoundEffect = soundOffByBuffer = !passed;

        return passed;
    }

    #endregion
    
    #region UI Object Overrides
    
    /// <summary>
    /// Returns the first non-null sprite in a state-specific order; e.g. Over with no over sprite
    /// falls back to Normal, then Active, then Disabled.
    /// </summary>
    protected Sprite ClosestStateTo(ButtonState s)
    {
        System.Collections.Generic.List<Sprite> search = null;
        
        switch(s)
        {
        case ButtonState.Normal:
            search = new System.Collections.Generic.List<Sprite>(new Sprite[] {
                NormalState, OverState, ActiveState, DisabledState
            });
            break;
        case ButtonState.Over:
            search = new System.Collections.Generic.List<Sprite>(new Sprite[] {
                OverState, NormalState, ActiveState, DisabledState
            });
            break;
        case ButtonState.Active:
            search = new System.Collections.Generic.List<Sprite>(new Sprite[] {
                ActiveState, OverState, NormalState, DisabledState
            });
            break;
        case ButtonState.Disabled:
            search = new System.Collections.Generic.List<Sprite>(new Sprite[] {
                DisabledState, NormalState, ActiveState, OverState
            });
            break;
        }
        
        return search.Find(st => st != null);
    }
    
    protected override void UpdateView()
    {
        // The disabled sprite is used directly, without fallback, whenever Disabled is set.
        if (Disabled)
            spriteRenderer.sprite = DisabledState;
        else
            spriteRenderer.sprite = ClosestStateTo(State);
        
        base.UpdateView();
    }
    
    #endregion
}
}
