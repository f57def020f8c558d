// The gallery's and the option screen's jobs, and the back key.
using System.IO;
using System.Linq;
using BlankFramework;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class GalleryTests : GameTest
	{
		static T Find<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();

		// Saves a Female character through the game (which then shows the gallery) and copies its files
		// until there are count characters.
		string[] SaveCharacters(int count)
		{
			Start();
			Do("tap NewCharacterButton", "wait 3", "tap FemaleButton", "tap FinalizeTab", "tap Save Button", "wait 3");
			var data = Directory.GetFiles(SaveDir, "*.data").Single();
			for (int i = 1; i < count; i++)
				foreach (var ext in new[] { ".data", ".png" })
					File.Copy(Path.ChangeExtension(data, ext), Path.Combine(SaveDir, "Copy" + i + ext));
			return Directory.GetFiles(SaveDir);
		}

		[Fact]
		public void TheGalleryShowsEachCharacterScrollsByRowsAndOpensOne()
		{
			SaveCharacters(7);
			Do("tap MainMenuButton", "wait 1");
			Assert.True(Find<MainMenuUIScreen>().MenuOpen);   // the main-menu button opens the menu at once
			Do("wait 2", "tap GalleryButton", "wait 3");
			var boxes = GameObject.Find("GalleryArea").GetComponentsInChildren<CharacterBox>();
			Assert.Equal(7, boxes.Length);
			var png = new Texture2D(1, 1);
			// LoadImage resizes the 1×1 texture to the saved PNG's size, so its width is the one
			// each box's image must have.
			png.LoadImage(File.ReadAllBytes(Directory.GetFiles(SaveDir, "*.png")[0]));
			Assert.All(boxes, b => Assert.Equal(png.width, b.CharacterImage.renderer.material.mainTexture.width));
			var camera = Find<GalleryCameraController>();
			// With seven characters, the gallery camera's scroll bounds are 1.5 and 4.5.
			Assert.Equal((1.5f, 4.5f), (camera.minBound, camera.maxBound));
			var images = boxes.Select(b => b.CharacterImage.renderer.material.mainTexture).ToList();
			// Shelf0/Anchor1 holds a saved character; tapping it opens the option screen showing
			// that Female.
			Do("tap Shelf0/Anchor1", "wait 3");
			Assert.NotNull(Find<OptionUIScreen>());
			Assert.Equal("Female", GameObject.Find("OptionArea").GetComponentInChildren<Character>().prefabId);
			// Unity's == null is true for a destroyed texture, which Assert.Null would not treat
			// as null.
			Assert.All(images, t => Assert.True(t == null));   // released when the gallery was left
		}

		[Fact]
		public void AnEmptyGalleryOffersANewCharacter()
		{
			Start();
			Do("tap GalleryButton", "wait 3");
			Assert.True(Find<NoSavedCharactersPopup>().Open);
			Do("tap GoToEditButton", "wait 3");
			Assert.NotNull(Find<Drawer>());
			Assert.Null(Find<NoSavedCharactersPopup>());
		}

		[Fact]
		public void TheOptionScreenExportsTheImageThenGoesBack()
		{
			SaveCharacters(1);
			Do("tap Shelf0/Anchor1", "wait 3", "tap ExportButton");
			Assert.True(GameObject.Find("OptionArea/PhotoBooth").GetComponent<PhotoBooth>().cam.targetTexture == null);
			// The export lands in DeviceGallery under the test's data folder, as one file named
			// ScreenShot_ and more, while the temporary image folder is left empty.
			var exported = Directory.GetFiles(Path.Combine(DataDir, "DeviceGallery"));
			Assert.Single(exported);
			Assert.StartsWith("ScreenShot_", Path.GetFileName(exported[0]));
			Assert.Empty(Directory.GetFiles(Path.Combine(DataDir, "PersistentData", "cytera", "TemporaryImages")));
			Assert.True(Find<ExportNotificationPopup>().Open);
			Do("wait 3");
			Assert.Null(Find<ExportNotificationPopup>());   // it closes itself
			Do("tap BackButton", "wait 3");
			Assert.NotNull(Find<GalleryUIScreen>());
		}

		[Fact]
		public void TheOptionScreenDeletesAfterConfirming()
		{
			SaveCharacters(1);
			Do("tap Shelf0/Anchor1", "wait 3", "tap DeleteButton");
			Assert.True(Find<DeleteConfirmPopup>().Open);
			// Before confirming, nothing is deleted: one .data and one .png remain.
			Assert.Equal(2, Directory.GetFiles(SaveDir).Length);
			Do("tap DeleteConfirm", "wait 3");
			Assert.Empty(Directory.GetFiles(SaveDir));
			Assert.NotNull(Find<GalleryUIScreen>());
		}

		[Fact]
		public void TheOptionScreenEditsItsCharacterAndIgnoresTheBackKey()
		{
			SaveCharacters(1);
			// The back key is ignored on the option screen: it is still there three seconds later.
			Do("tap Shelf0/Anchor1", "wait 3", "back", "wait 3");
			Assert.NotNull(Find<OptionUIScreen>());
			Do("tap EditButton", "wait 3");
			Assert.NotNull(Find<Drawer>());
			var character = GameObject.Find("EditArea").GetComponentInChildren<Character>();
			Assert.Equal("Female", character.prefabId);
			// Filename holds the file's name only, not its folder.
			Assert.Equal(Path.GetFileName(Directory.GetFiles(SaveDir, "*.data")[0]), character.Filename);
		}

		[Fact]
		public void TheBackKeyLeavesTheGalleryForThePreviousScreen()
		{
			Start();
			// From the gallery, the back key returns to the main menu it was opened from.
			Do("tap GalleryButton", "wait 3", "back", "wait 3");
			Assert.Null(Find<GalleryUIScreen>());
			Assert.NotNull(Find<MainMenuUIScreen>());
		}
	}
}
