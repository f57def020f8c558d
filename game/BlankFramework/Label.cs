/*
 * Displays a single base sprite and re-applies it on every view refresh; setting BaseState marks
 * the object dirty so the change appears next update.
 */
using UnityEngine;

namespace BlankFramework {
public class Label : InteractableFocusableObject
{
    [SerializeField]
    protected Sprite baseState;
    public Sprite BaseState  { get { return baseState; } set { baseState = value; DirtyFlag = true; } }

    public Label()
        : base()
    {
    }

    protected override void Initialize()
    {
        base.Initialize();

        spriteRenderer.sprite = BaseState;
    }

    protected override void UpdateView()
    {
        spriteRenderer.sprite = BaseState;
        
        base.UpdateView();
    }
}
}
