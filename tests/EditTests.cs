// The edit screen's jobs: a new character, its body with the Bow, accessories, paint, decals, saving,
// the unsaved character kept, and the character limit.
using System.IO;
using System.Linq;
using System.Xml.Linq;
using BlankFramework;
using Player;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class EditTests : GameTest
	{
		/// <summary>
		/// Looked up again on every use, so it follows whatever Character sits under EditArea after
		/// a body is picked or a save is loaded. GameObject.Find gives null when EditArea is
		/// absent, which surfaces here as a NullReferenceException.
		/// </summary>
		static Character EditCharacter => GameObject.Find("EditArea").GetComponentInChildren<Character>();
		/// <summary>
		/// Single throws unless exactly one anchor under the character has this ID, so each use
		/// also checks that the anchor is unique.
		/// </summary>
		static AccessoryAnchorPoint Anchor(AccessoryAnchorID id) => EditCharacter.GetComponentsInChildren<AccessoryAnchorPoint>().Single(a => a.ID == id);
		static T Find<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();

		/// <summary>
		/// Taps the main menu's button and waits three seconds for the edit screen. A null body
		/// leaves the character as that screen opens it, which the unsaved-character test needs to
		/// see the earlier body come back.
		/// </summary>
		void NewCharacter(string body)
		{
			Do("tap NewCharacterButton", "wait 3");
			if (body != null)
				Do("tap " + body + "Button");
		}

		[Fact]
		public void ANewCharacterOpensTheDrawerAndTheFemaleBodyWearsTheBow()
		{
			Start();
			NewCharacter(null);
			Assert.Equal("CreateCharacterPanel", Find<Drawer>().Panels[Find<Drawer>().SelectedIndex].name);
			Assert.NotNull(GameObject.Find("CreateCharacterPanel/MaleButton"));
			// Before a body is tapped, the character holds no model.
			Assert.Null(EditCharacter.prefabModel);
			Do("tap FemaleButton");
			Assert.Equal("Female", EditCharacter.prefabId);
			// The Female body comes with the Bow on its HEAD anchor as its single child, and the
			// Bow's toggle shows as on.
			Assert.Equal("Bow", Anchor(AccessoryAnchorID.HEAD).CurrentAccessoryConfig.ID);
			Assert.Equal(1, Anchor(AccessoryAnchorID.HEAD).transform.childCount);
			Assert.True(GameObject.Find("Bow Toggle Button").GetComponent<ToggleButton>().Toggled);
		}

		[Fact]
		public void AnAccessoryGoesOnWithATapAndOffWithTheNext()
		{
			Start();
			NewCharacter("Male");
			// The mark is taken just before the tap, so Since holds only the lines that tap
			// printed.
			int mark = Mark();
			Do("tap Watch Toggle Button");
			Assert.Equal("Watch", Anchor(AccessoryAnchorID.ARM).CurrentAccessoryConfig.ID);
			Assert.Contains("[analytics] LogGameAction context=accessory action=applied type=Watch", Since(mark));
			Assert.True(GameObject.Find("Watch Toggle Button").GetComponent<ToggleButton>().Toggled);
			mark = Mark();
			Do("tap Watch Toggle Button");
			// The second tap takes the Watch off: no config, no child object under the ARM anchor,
			// and no analytics line at all.
			Assert.Null(Anchor(AccessoryAnchorID.ARM).CurrentAccessoryConfig);
			Assert.Equal(0, Anchor(AccessoryAnchorID.ARM).transform.childCount);
			Assert.DoesNotContain(Since(mark), l => l.StartsWith("[analytics]"));
		}

		[Fact]
		public void ThePaintPanelSetsTheProjectorAndAStrokeReachesTheCharacter()
		{
			Start();
			NewCharacter("Male");
			Do("tap PaintTab", "tap Blue Toggle Button", "tap Alpha Increase", "tap Size Decrease");
			var paint = Find<PaintController>();
			Color c = paint.paintProjector.material.color;
			// Alpha is rounded to three places before the tuple compare, while r, g and b must
			// match exactly.
			Assert.Equal((0f, 0.3f, 1f, 0.6f), (c.r, c.g, c.b, (float)System.Math.Round(c.a, 3)));
			// The projector size is expected at 0.05 + 0.4 × 0.3 = 0.17, compared to three decimal
			// places.
			Assert.Equal(0.05f + 0.4f * 0.3f, paint.paintProjector.orthographicSize, 3);
			// No target before any stroke. The drag of 60 screen pixels upward from the model's
			// on-screen point, plus 0.2 s of game time, must make the body the target.
			Assert.Null(paint.currentPaintTarget);
			var at = Commands.PointOf("EditArea/Character/Male(Clone)").Value;
			Commands.Drag(at, at + new Vector3(0, 60, 0));
			Do("wait 0.2");
			var body = EditCharacter.prefabModel.GetComponent<PaintableObject>();
			Assert.Same(body, paint.currentPaintTarget);
			// Once the body is the target, the compositor draws into the body's own texture.
			Assert.Same(body.paintableTexture, paint.compositor.outputTexture);
		}

		// The paint particles fall from the stroke's hit point and leave spatter on the ground.
		[Fact]
		public void AStrokeSpattersTheGround()
		{
			Start();
			NewCharacter("Male");
			// A drag given in screen coordinates, then three seconds so the particles can land.
			Do("tap PaintTab", "drag 300 300 340 500", "wait 3");
			Assert.NotEmpty(Find<PaintSpatter>().sprites);
		}

		[Fact]
		public void ADecalGoesOntoTheCharactersTexture()
		{
			Start();
			NewCharacter("Female");
			Do("tap DecalTab");
			var compositor = GameObject.FindGameObjectWithTag("CharacterCompositor").GetComponent<BlankCompositor>();
			// On opening the decal tab, the compositor's output is not yet the body's texture. The
			// Star tap both logs the decal and makes it so.
			Assert.NotSame(EditCharacter.prefabModel.GetComponent<PaintableObject>().paintableTexture, compositor.outputTexture);
			int mark = Mark();
			Do("tap Star");
			Assert.Contains("[analytics] LogGameAction context=decal action=applied type=Star", Since(mark));
			Assert.Same(EditCharacter.prefabModel.GetComponent<PaintableObject>().paintableTexture, compositor.outputTexture);
		}

		[Fact]
		public void SaveWritesTheCharacterAndItsImageThenOpensTheGallery()
		{
			Start();
			NewCharacter("Female");
			Do("tap Watch Toggle Button", "tap FinalizeTab", "tap Save Button", "wait 3");
			// Single fails on zero or several .data files, so the save wrote exactly one.
			var data = Directory.GetFiles(SaveDir, "*.data").Single();
			// The image sits beside the data file, with the same name and a .png extension.
			Assert.True(File.Exists(Path.ChangeExtension(data, ".png")));
			var xml = XDocument.Parse(File.ReadAllText(data)).Root;
			Assert.Equal("CharacterDataObject", xml.Name.LocalName);
			Assert.Equal("Female", xml.Element("characterId").Value);
			// Anchors are listed by id. The third has no configId, so ?.Value gives null and the
			// string ends in a space: "2 ".
			Assert.Equal(new[] { "0 Bow", "1 Watch", "2 " }, xml.Element("accessories").Elements()
				.Select(a => a.Element("id").Value + " " + a.Element("configId")?.Value));
			Assert.NotNull(Find<GalleryUIScreen>());
			// Unity's == null is used, which also counts a destroyed render texture as null. A
			// null targetTexture means the photo booth camera no longer renders into a texture.
			Assert.True(GameObject.Find("EditArea/PhotoBooth").GetComponent<PhotoBooth>().cam.targetTexture == null);
		}

		[Fact]
		public void AnUnsavedNewCharacterComesBackOnTheNextNewCharacter()
		{
			Start();
			NewCharacter("Male");
			Do("tap Watch Toggle Button", "tap MainMenuButton", "wait 3");
			Assert.NotNull(Find<MainMenuUIScreen>());
			// A null body here: the test expects the Male body and the Watch left unsaved before,
			// not a fresh character.
			NewCharacter(null);
			Assert.Equal("Male", EditCharacter.prefabId);
			Assert.Equal("Watch", Anchor(AccessoryAnchorID.ARM).CurrentAccessoryConfig.ID);
		}

		[Fact]
		public void AFullGalleryStopsANewCharacterAndSendsToTheGallery()
		{
			Start();
			NewCharacter("Male");
			Do("tap FinalizeTab", "tap Save Button", "wait 3", "tap MainMenuButton", "wait 3");
			var data = Directory.GetFiles(SaveDir, "*.data").Single();
			// The saved character plus copies 1 to 26 makes 27 characters, which must bring up the
			// limit popup on the next new character.
			for (int i = 1; i < 27; i++)
				foreach (var ext in new[] { ".data", ".png" })
					File.Copy(Path.ChangeExtension(data, ext), Path.Combine(SaveDir, "Copy" + i + ext));
			NewCharacter(null);
			Assert.True(Find<CharacterLimitPopup>().Open);
			// Copies 27 to 30 bring the folder to 31 characters while the popup is open, yet the
			// gallery must then hold 27 boxes.
			for (int i = 27; i < 31; i++)
				foreach (var ext in new[] { ".data", ".png" })
					File.Copy(Path.ChangeExtension(data, ext), Path.Combine(SaveDir, "Copy" + i + ext));
			Do("tap GoToGalleryButton", "wait 3");
			Assert.NotNull(Find<GalleryUIScreen>());
			Assert.Null(Find<CharacterLimitPopup>());
			Assert.Equal(27, GameObject.Find("GalleryArea").GetComponentsInChildren<CharacterBox>().Length);
			// No error line may appear over the whole run.
			Assert.DoesNotContain(Lines, l => l.StartsWith("[error]"));
		}
	}
}
