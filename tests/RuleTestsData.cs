// Rule tests of the data side: the config reader, the character's XML file, the save folder's file
// lists, the analytics helpers and the paint spatters, called as the game calls them.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using BlankFramework;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class RuleTestsData : GameTest
	{
		/// <summary>
		/// Opaque red: Color's three-argument constructor sets alpha to 1.
		/// </summary>
		static readonly Color Red = new Color(1, 0, 0);

		// GlobalConfig keeps its state in protected statics; this gives a test a config of its own text.
		class Config : GlobalConfig
		{
			/// <summary>
			/// Sets the asset's text through its private m_Text field by reflection. It then
			/// empties the configs read so far, so no earlier value stays, and reads this text as
			/// the config file.
			/// </summary>
			public static void Use(string text)
			{
				var asset = new TextAsset();
				typeof(TextAsset).GetField("m_Text", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(asset, text);
				configs.Clear();
				configFile = asset;
				ReadConfig(asset);
			}

			/// <summary>
			/// Makes the protected FindConfig callable from the tests.
			/// </summary>
			public static bool Find(string path) => FindConfig(path);
		}

		[Fact]
		public void GlobalConfigSkipsCommentsLoadsSubConfigsAndReadsTypedValues()
		{
			try
			{
				// The text holds two comment styles, a blank line and a whitespace line, a spaced
				// count = 7, one line without "=" and a load of BuildConfig, whose buildConfig is
				// "release".
				Config.Use("// skipped=1\r\n# skipped=2\r\n\r\n   \r\ncount = 7\r\nno equals sign\r\n@LoadConfig Configs/Build/BuildConfig\r\n");
				Assert.Null(GlobalConfig.GetProperty("// skipped"));
				Assert.Null(GlobalConfig.GetProperty("# skipped"));
				// Only the line without "=" is reported as malformed.
				Assert.Single(Lines, l => l.StartsWith("[error] MALFORMED CONFIG FILE"));
				Assert.Equal("release", GlobalConfig.GetProperty("buildConfig"));
				Assert.Equal(7, GlobalConfig.GetProperty<int>("count"));
				Assert.Equal(7, GlobalConfig.GetProperty("count", 3));
				// A missing key gives the type's default, 0, unless a default is passed.
				Assert.Equal(0, GlobalConfig.GetProperty<int>("missing"));
				Assert.Equal(3, GlobalConfig.GetProperty("missing", 3));
			}
			finally
			{
				// Reload in finally puts the game's own config back for later tests, even when an
				// assertion fails.
				GlobalConfig.Reload();
			}
		}

		// GetConfig reads LocalConfig when FindConfig answers false for BuildConfig: a path without a
		// config answers false, warns and leaves the values read so far; one with a config reads it.
		[Fact]
		public void GlobalConfigFindsAFallbackOnlyWhenTheFirstConfigIsMissing()
		{
			try
			{
				Config.Use("count=7");
				Assert.False(Config.Find("Configs/Build/Missing"));
				Assert.Contains("[warning] NO CONFIG FOUND AT: Configs/Build/Missing", Lines);
				// A failed find leaves count at "7" from the earlier text.
				Assert.Equal("7", GlobalConfig.GetProperty("count"));
				Assert.True(Config.Find("Configs/Build/BuildConfig"));
				Assert.Equal("1.0.0", GlobalConfig.GetProperty("version"));
			}
			finally
			{
				GlobalConfig.Reload();
			}
		}

		[Fact]
		public void CharacterFileGivesBackTheBodyAccessoriesAndPaint()
		{
			Start();
			Do("tap NewCharacterButton", "wait 3", "tap FemaleButton");
			var edit = GameObject.Find("EditArea/Character").GetComponent<Character>();
			// The Watch is attached straight through Character, not by a tap.
			edit.AttachAccessory(AccessoryConfig.GetConfig("Watch"));
			// A 512×512 texture with one red pixel at (10, 20). Apply commits the change before
			// the body loads the texture.
			var red = new Texture2D(512, 512);
			red.SetPixel(10, 20, Red);
			red.Apply();
			edit.prefabModel.GetComponent<PaintableObject>().LoadTexture(red);
			edit.Serialize("RoundTrip.data");

			// A bare Character on a new object, so everything it ends up with comes from the file.
			var copy = new GameObject("Copy").AddComponent<Character>();
			copy.Deserialize("RoundTrip.data");
			Assert.Equal("Female", copy.prefabId);
			// Three anchors: the Female's Bow, the Watch, and an empty one read as null through
			// ?.ID.
			Assert.Equal(new[] { "Bow", "Watch", null },
				copy.GetComponentsInChildren<AccessoryAnchorPoint>().Select(a => a.CurrentAccessoryConfig?.ID));
			var paint = ImageUtil.ConvertToTexture2D(copy.prefabModel.GetComponent<PaintableObject>().paintableTexture);
			Assert.Equal(Red, paint.GetPixel(10, 20));
			// The neighbour not being red shows the pixels came back one by one, not as a single
			// colour.
			Assert.NotEqual(Red, paint.GetPixel(11, 20));
		}

		[Fact]
		public void FileManagerListsCharactersAndImagesAndDeletes()
		{
			// Of four names, only the .data one counts as a character, since "d.data.bak" ends in
			// .bak, and only the .png counts as an image. The .txt is in neither list.
			foreach (var name in new[] { "a.data", "b.png", "c.txt", "d.data.bak" })
				FileManager.SaveContentsToFile("x", name);

			Assert.Equal(new[] { "a.data" }, FileManager.GetCharacterFiles().Select(Path.GetFileName));
			Assert.Equal(new[] { "b.png" }, FileManager.GetCharacterImageFiles().Select(Path.GetFileName));
			Assert.Equal("x", FileManager.LoadContentsFromFile("a.data"));
			FileManager.DeleteFile("a.data");
			Assert.Empty(FileManager.GetCharacterFiles());
			// Loading a deleted file gives null.
			Assert.Null(FileManager.LoadContentsFromFile("a.data"));
		}

		[Fact]
		public void AnalyticsContextTakesKeyValuePairsAndDropsAnOddLast()
		{
			var even = new CyteraAnalytics.EventContext("e", "k1", "v1", "k2", "v2");
			Assert.Equal(new[] { "k1=v1", "k2=v2" }, even.context.Select(p => p.Key + "=" + p.Value));
			Assert.DoesNotContain(Lines, l => l.StartsWith("[error]"));

			// An odd count keeps the complete pairs, drops the lone last key and logs an error.
			var odd = new CyteraAnalytics.EventContext("e", "k1", "v1", "k2");
			Assert.Equal(new[] { "k1=v1" }, odd.context.Select(p => p.Key + "=" + p.Value));
			Assert.Contains("[error] EventContext args not a multiple of 2! key, value required", Lines);
		}

		[Fact]
		public void AnalyticsTimeTrackingMeasuresGameTimeOncePerStart()
		{
			// A fresh id, so no tracking from another test shares it.
			string id = Guid.NewGuid().ToString();
			CyteraAnalytics.StartTrackTime(id);
			// Starting the same id twice throws ArgumentException.
			Assert.Throws<ArgumentException>(() => CyteraAnalytics.StartTrackTime(id));
			// Two seconds of game time pass, so the measure must be 2 to three places.
			EngineHost.Run(2f);
			Assert.Equal(2f, CyteraAnalytics.EndTrackTime(id), 3);
			// Ending a second time, or ending an id never started, gives 0.
			Assert.Equal(0f, CyteraAnalytics.EndTrackTime(id));
			Assert.Equal(0f, CyteraAnalytics.EndTrackTime("never started"));
		}

		// Each new spatter fades the older ones by 0.75 / maxSprites; past maxSprites the oldest goes.
		[Fact]
		public void PaintSpattersFadeAsNewOnesComeAndAreCapped()
		{
			var spatter = new GameObject("PaintParticles").AddComponent<PaintSpatter>();
			spatter.spatterPrefab = new[] { Resources.Load<GameObject>("Effects/PaintSpatter").GetComponent<SpriteRenderer>() };
			int max = spatter.maxSprites;

			spatter.AddSpatter(Vector3.zero, Red);
			var first = spatter.sprites.Peek();
			var firstObject = first.gameObject;
			// Red comes out with r 0.5 and alpha 0.75.
			Assert.Equal(new Color(0.5f, 0, 0, 0.75f), first.color);
			spatter.AddSpatter(Vector3.zero, Red);
			// The second spatter fades the first by 0.75 / max: with max 10, that gives 0.75 -
			// 0.075 = 0.675.
			Assert.Equal(0.75f - 0.75f / max, first.color.a, 4);

			for (int i = 2; i < max; i++)
				spatter.AddSpatter(Vector3.zero, Red);
			Assert.Equal(max, spatter.sprites.Count);
			// After max - 1 fades the first still shows: 0.75 - (max - 1) × 0.75 / max = 0.75 /
			// max, which is above 0.
			Assert.True(first.color.a > 0);
			spatter.AddSpatter(Vector3.zero, Red);
			// Destroy takes effect at the end of the frame, so a step is needed before the oldest
			// sprite compares equal to null.
			EngineHost.Step();
			Assert.Equal(max, spatter.sprites.Count);
			// Unity's == null is true for the destroyed sprite and its object.
			Assert.True(first == null);
			Assert.True(firstObject == null);
			Assert.DoesNotContain(spatter.sprites, s => s == first);
		}
	}
}
