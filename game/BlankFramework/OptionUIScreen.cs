/*
 * Option screen for one saved character, with edit, export, delete and back buttons. Deleting
 * opens a confirmation popup; while the popup is open, the main button handlers are removed and
 * the popup's handlers are added, and closing the popup reverses that swap. Confirming deletes the
 * character data and its image and then returns to the gallery. OnImageSaveSuccess reports an
 * export result and removes the temporary image.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BlankFramework
{
    public class OptionUIScreen : UIScreen, IDisposable
    {
        public GameObject Buttons;
        public Button editButton;
        public Button exportButton;
        public Button deleteButton;
        public Button backButton;

        public DeleteConfirmPopup confirmationPopup;
        public ExportNotificationPopup exportPopup;

        /// <summary>
        /// PhotoBooth's capture stores the saved image path here; a successful export deletes that
        /// file and clears the field.
        /// </summary>
        public string currentExportPath = null;
        private string characterFile;
        /// <summary>
        /// Write-only: OptionState sets the full path of the character file when it loads this
        /// screen.
        /// </summary>
        public string CharacterFile
        {
            set { characterFile = value; }
        }
        public OptionUIScreen()
            : base()
        {
        }
        public override void Awake()
        {
            base.Awake();
            gameObject.name = "OptionScreen";
        }
        public override void Start()
        {
            base.Start();
            addButtonHandlers();
            positionAssets();
        }
        private void positionAssets()
        {
            Vector3 screenScale = this.transform.localScale;

            Vector3 editButtonScale = this.editButton.transform.localScale;
            Vector3 exportButtonScale = this.exportButton.transform.localScale;
            Vector3 deleteButtonScale = this.deleteButton.transform.localScale;
            Vector3 backButtonScale = this.backButton.transform.localScale;

            // Each button's scale is divided by the screen's scale, so that the parent scaling
            // cancels out. A screen scale of 2 and a button scale of 1 give 0.5, which keeps the
            // button at its unscaled world size.
            editButtonScale = new Vector3(editButtonScale.x / screenScale.x, editButtonScale.y / screenScale.y, editButtonScale.z / screenScale.z);
            exportButtonScale = new Vector3(exportButtonScale.x / screenScale.x, exportButtonScale.y / screenScale.y, exportButtonScale.z / screenScale.z);
            deleteButtonScale = new Vector3(deleteButtonScale.x / screenScale.x, deleteButtonScale.y / screenScale.y, deleteButtonScale.z / screenScale.z);
            backButtonScale = new Vector3(backButtonScale.x / screenScale.x, backButtonScale.y / screenScale.y, backButtonScale.z / screenScale.z);

            this.editButton.transform.localScale = editButtonScale;
            this.exportButton.transform.localScale = exportButtonScale;
            this.deleteButton.transform.localScale = deleteButtonScale;
            this.backButton.transform.localScale = backButtonScale;

            // Fixed local offsets place the four buttons in a diagonal stack, each about 1.83
            // units lower and 0.33 to 0.34 units further left.
            this.editButton.transform.localPosition = new Vector3(1.34f, 0f, 1f);
            this.exportButton.transform.localPosition = new Vector3(1f, -1.83f, 1f);
            this.deleteButton.transform.localPosition = new Vector3(.34f, -3.66f, 1f);
            this.backButton.transform.localPosition = new Vector3(-.34f, -5.5f, 1f);

        }
        private void onEditClick(InteractableFocusableObject obj)
        {
            if (blankEngineReference != null)
            {
                // EditGameState takes the file name with the save directory prefix removed.
                string localName = characterFile.Remove(0, FileManager.CharacterSaveDirectory.Length);
                blankEngineReference.PushState(new EditGameState(localName));
            }
        }
        private void onExportClick(InteractableFocusableObject obj)
        {
            Debug.Log("Export Button Clicked - Doesn't do anything yet");
        }
        private void onDeleteClick(InteractableFocusableObject obj)
        {
            if (confirmationPopup != null)
            {
                confirmationPopup.OpenPanel();
                // The main handlers are removed so that they no longer fire while the confirmation
                // is open.
                removeButtonHandlers();
                addConfirmationHandlers();
            }
            if (exportPopup != null) 
            {
                exportPopup.ClosePanel();
            }

            if(Buttons != null){
                // The whole button group is hidden along with the handlers.
                Buttons.SetActive(false);
            }
        }
        private void onBackClick(InteractableFocusableObject obj)
        {
            if (blankEngineReference != null)
            {
                blankEngineReference.PushState(new GalleryGameState());
            }
        }
        public override void Dispose()
        {
            // The handlers are removed before the base class tears the screen down.
            removeButtonHandlers();
            base.Dispose();
        }
        private void addButtonHandlers()
        {
            this.editButton.OnMouseReleased += onEditClick;
            this.exportButton.OnMouseReleased += onExportClick;
            this.deleteButton.OnMouseReleased += onDeleteClick;
            this.backButton.OnMouseReleased += onBackClick;
        }
        private void addConfirmationHandlers()
        {
            if (this.confirmationPopup != null)
            {
                this.confirmationPopup.Confirm.OnMouseReleased += HandleOnConfirmReleased;
                this.confirmationPopup.Cancel.OnMouseReleased += HandleOnCancelReleased;
            }
        }
        private void removeConfirmationHandlers()
        {
            if (this.confirmationPopup != null)
            {
                this.confirmationPopup.Confirm.OnMouseReleased -= HandleOnConfirmReleased;
                this.confirmationPopup.Cancel.OnMouseReleased -= HandleOnCancelReleased;
            }
        }

        public void OnImageSaveSuccess(string msg) 
        {
            exportPopup.OpenPanel();
            confirmationPopup.ClosePanel();
            
            // The message is compared without regard to case. Only a success deletes the temporary
            // image and clears the path; a failure keeps the path.
            if (msg.ToUpper() == "SUCCESS")
            {
                exportPopup.SetStatus(true);
                FileManager.DeleteFileByFullPath(currentExportPath);
                currentExportPath = null;
            }
            else 
            {
                exportPopup.SetStatus(false);
            }
        }

        private void HandleOnCancelReleased(InteractableFocusableObject obj)
        {
            if (confirmationPopup != null)
            {
                confirmationPopup.ClosePanel();
                removeConfirmationHandlers();
                addButtonHandlers();
            }

            if(Buttons != null){
                Buttons.SetActive(true);
            }
        }
        private void HandleOnConfirmReleased(InteractableFocusableObject obj)
        {
            if (confirmationPopup != null)
            {
                confirmationPopup.ClosePanel();
                removeConfirmationHandlers();
                addButtonHandlers();
            }

            if(Buttons != null){
                Buttons.SetActive(true);
            }

            // The character's data file and its matching image are deleted. "hero.data" also
            // removes "hero.png".
            string localName = characterFile.Remove(0, FileManager.CharacterSaveDirectory.Length);
            FileManager.DeleteFile(localName);
            FileManager.DeleteFile(localName.Replace(".data", ".png"));

            // The back handler is reused to push the gallery state after the delete.
            onBackClick(this.backButton);
        }
        private void removeButtonHandlers()
        {
            this.editButton.OnMouseReleased -= onEditClick;
            this.exportButton.OnMouseReleased -= onExportClick;
            this.deleteButton.OnMouseReleased -= onDeleteClick;
            this.backButton.OnMouseReleased -= onBackClick;
        }
    }
}
