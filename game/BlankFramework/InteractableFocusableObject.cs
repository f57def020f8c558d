/*
 * Handles pointer callbacks (OnOver, OnExit, OnDown, OnUp) for a UI object, raises the matching
 * events, and tracks focus through the shared FocusManager.Instance.Focus. A press takes focus and
 * a release gives it up. Roll-over, press and release-over/out also bubble: each calls the handler
 * of the nearest ancestor carrying this component, and that handler dispatches and bubbles further
 * up. While Disabled, no events fire, focus is not taken, and HasStrictFocus reports false.
 */
using UnityEngine;

namespace BlankFramework
{
    public class InteractableFocusableObject : UIObject, IInteractable2D, IFocusable {

        // Declare events
        public event UIEvent OnMouseRollOver {
            add { OnMouseRollOverInvoker += value; }
            remove { OnMouseRollOverInvoker -= value; }
        }
        public event UIEvent OnMouseRollOut {
            add { OnMouseRollOutInvoker += value; }
            remove { OnMouseRollOutInvoker -= value; }
        }
        public event UIEvent OnMousePressed {
            add { OnMousePressedInvoker += value; }
            remove { OnMousePressedInvoker -= value; }
        }
        public event UIEvent OnMouseReleasedOver {
            add { OnMouseReleasedOverInvoker += value; }
            remove { OnMouseReleasedOverInvoker -= value; }
        }
        public event UIEvent OnMouseReleasedOut {
            add { OnMouseReleasedOutInvoker += value; }
            remove { OnMouseReleasedOutInvoker -= value; }
        }
        public event UIEvent OnMouseReleased {
            add { OnMouseReleasedInvoker += value; }
            remove { OnMouseReleasedInvoker -= value; }
        }

        // Define the variables used to make the events
        private UIEvent OnMouseRollOverInvoker;
        private UIEvent OnMouseRollOutInvoker;
        private UIEvent OnMousePressedInvoker;
        private UIEvent OnMouseReleasedOverInvoker;
        private UIEvent OnMouseReleasedOutInvoker;
        private UIEvent OnMouseReleasedInvoker;



        [SerializeField]
        protected bool disabled;

        protected bool Bubbles;


        /// <summary>
        /// RemoveFocus runs before the flag changes because HasStrictFocus is false while disabled.
        /// Setting disabled first would hide the current focus and leave FocusManager pointing at
        /// this object.
        /// </summary>
        public bool Disabled {
            get { return disabled; }
            set
            {
                RemoveFocus();
                disabled = value;
                DirtyFlag = true;
            }
        }


        public InteractableFocusableObject()
        {
            // Bubbling is on by default; a subclass can clear Bubbles to keep pointer events
            // local.
            Bubbles = true;
        }

        public bool DisableSoundEffect;

        public Sound SoundToPlay = Sound.Click;

        // Methods for dispatching events
        protected void DispatchOnMouseRollOver() {
            if(!Disabled)
            {
                if (OnMouseRollOverInvoker != null) OnMouseRollOverInvoker(this);

                if (Bubbles)
                {
                    // Walks up the parents and stops at the first one with this component. That
                    // ancestor's OnOver dispatches and bubbles again, so the event climbs through
                    // each enabled, bubbling interactable ancestor.
                    for (Transform t = this.transform.parent; t != null; t = t.parent)
                    {
                        if (t.GetComponent<InteractableFocusableObject>() != null)
                        {
                            t.GetComponent<InteractableFocusableObject>().OnOver();
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Roll-out and the plain released event do not bubble to ancestors.
        /// </summary>
        protected void DispatchOnMouseRollOut() {
            if (!Disabled)
            {
                if (OnMouseRollOutInvoker != null) OnMouseRollOutInvoker(this);
            }
        }

        protected void DispatchOnMousePressed() {
            if(!Disabled)
            {
                if (OnMousePressedInvoker != null) OnMousePressedInvoker(this);

                if (Bubbles)
                {
                    for (Transform t = this.transform.parent; t != null; t = t.parent)
                    {
                        if (t.GetComponent<InteractableFocusableObject>() != null)
                        {
                            t.GetComponent<InteractableFocusableObject>().OnDown();
                            break;
                        }
                    }
                }
            }
        }

        protected void DispatchOnMouseReleased() {
            if (!Disabled)
            {
                if (OnMouseReleasedInvoker != null) OnMouseReleasedInvoker(this);
            }
        }

        protected void DispatchOnMouseReleasedOver() {
            if(!Disabled)
            {
                if (OnMouseReleasedOverInvoker != null) OnMouseReleasedOverInvoker(this);

                if (Bubbles)
                {
                    for (Transform t = this.transform.parent; t != null; t = t.parent)
                    {
                        if (t.GetComponent<InteractableFocusableObject>() != null)
                        {
                            t.GetComponent<InteractableFocusableObject>().OnUp(true);
                            break;
                        }
                    }
                }
            }
        }

        protected void DispatchOnMouseReleasedOut() {
            if(!Disabled)
            {
                if (OnMouseReleasedOutInvoker != null) OnMouseReleasedOutInvoker(this);

                if (Bubbles)
                {
                    for (Transform t = this.transform.parent; t != null; t = t.parent)
                    {
                        if (t.GetComponent<InteractableFocusableObject>() != null)
                        {
                            t.GetComponent<InteractableFocusableObject>().OnUp(false);
                            break;
                        }
                    }
                }
            }
        }


        // Methods defined in the interfaces
        public virtual void OnOver() {
            DispatchOnMouseRollOver();
        }
        public virtual void OnExit() {
            DispatchOnMouseRollOut();
        }
        /// <summary>
        /// Bubbling runs before SetFocus. For a child inside an interactable parent, the parent
        /// takes focus first and the child then takes it over, so the child ends up with focus.
        /// </summary>
        public virtual void OnDown() {
            DispatchOnMousePressed();
            if (!Disabled)
            {
                SetFocus();
            }
        }
        /// <summary>
        /// The general release event fires first, then exactly one of release-over or release-out.
        /// The bubbled OnUp calls each ancestor's RemoveFocus, which clears focus while this child
        /// still holds it.
        /// </summary>
        public virtual void OnUp(bool over) {
            DispatchOnMouseReleased();

            if (over)
            {
                DispatchOnMouseReleasedOver();
            }
            else
            {
                DispatchOnMouseReleasedOut();
            }

            if (!Disabled)
            {
                RemoveFocus();
            }
        }
        /// <summary>
        /// Does nothing when this object is already the focus, so repeated presses do not reassign
        /// FocusManager.
        /// </summary>
        public virtual void SetFocus() {
            if(!Disabled && !HasStrictFocus())
            {
                FocusManager.Instance.Focus = this;
            }
        }
        /// <summary>
        /// Uses HasFocus, so calling this on an ancestor also clears focus held by any descendant.
        /// </summary>
        public virtual void RemoveFocus() {
            if (HasFocus())
            {
                FocusManager.Instance.Focus = null;
            }
        }
        public virtual bool HasStrictFocus() {
            return !Disabled && FocusManager.Instance.Focus == this;
        }
        public virtual bool HasFocus() {
            // this method differs from HasStrictFocus in that it checks if a child has focus too
            if (HasStrictFocus())
            {
                return true;
            }

            IFocusable childRef;
            bool focused = false;

            // Checks each direct child and the first component at or below it, recursing through
            // HasFocus. Once focused is true, the || skips any further calls.
            foreach (Transform child in transform)
            {
                childRef = child.GetComponent<InteractableFocusableObject>();
                if (childRef != null)
                {
                    focused = focused || childRef.HasFocus();
                }
                childRef = child.GetComponentInChildren<InteractableFocusableObject>();
                if (childRef != null)
                {
                    focused = focused || childRef.HasFocus();
                }
            }

            return focused;
        }
    }
}
