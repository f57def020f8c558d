/*
 * Popup showing a success or failure image that fades in and closes itself.
 */
using UnityEngine;

namespace BlankFramework {
public class ExportNotificationPopup : PopupPanel {


    public Sprite successText, failureText;

    public SpriteRenderer textRenderer;

    protected override void Initialize() {
        base.Initialize();
    }

    public override void OpenPanel() {
        
        base.OpenPanel();

        // Without a renderer there is nothing to show, so the popup closes at once.
        if (textRenderer == null) {
            ClosePanel();
            return;
        }

        // fade in
        iTween.FadeTo(gameObject, 1.0f, 0.25f);

        // fade OUT after 2 seconds - automatically call Close when complete
        iTween.FadeTo(gameObject, iTween.Hash(
            "alpha"             , 0, 
            "time"              , .5f,
            "delay"             , 2,
            "oncompletetarget"  , gameObject,
            "oncomplete"        , "ClosePanel"));
    }

    /// <summary>
    /// true selects the success sprite; false selects the failure sprite.
    /// </summary>
    public void SetStatus(bool status) {
        if (status) {
            textRenderer.sprite = successText;
        } else {
            textRenderer.sprite = failureText;
        }
    }


    public override void ClosePanel() {
        base.ClosePanel();
    }
}

}
