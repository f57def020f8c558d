// Rule tests of the UI framework: the first commit's elements (and the UIPrefabs they load) under a GUI
// camera, pressed through UIManager with the player's taps and drags.
using System.Collections.Generic;
using System.Linq;
using BlankFramework;
using Player;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class RuleTestsUI : GameTest
	{
		Camera cam;
		Transform gui;

		// The GUI camera as the player places it, and UIManager; time is moved past the buttons'
		// one-second click buffer, which counts from time 0.
		void Gui()
		{
			var go = new GameObject("GUICamera");
			go.tag = "GUICamera";
			go.layer = 10;
			go.transform.position = new Vector3(0, 0, -10);
			cam = go.AddComponent<Camera>();
			cam.orthographic = true;
			cam.orthographicSize = 5;
			cam.cullingMask = 1 << 10;
			gui = go.transform;
			new GameObject("UIManager").AddComponent<UIManager>();
			EngineHost.Run(1.1f);
		}

		GameObject Ui(string name, string sprite, Transform parent, Vector3 local)
		{
			var go = new GameObject(name);
			go.layer = 10;
			go.transform.parent = parent;
			go.transform.localPosition = local;
			if (sprite != null)
				go.AddComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>(sprite);
			return go;
		}

		// Press and release at a world point (the player's drag without a move).
		void Press(Vector3 world)
		{
			Vector3 p = cam.WorldToScreenPoint(world);
			Commands.Drag(p, p);
		}

		// The "Toggle Button Group" prefab holding three toggle buttons Tog0..Tog2 side by side.
		ToggleButtonGroup Group(out ToggleButton[] buttons)
		{
			Gui();
			var group = ((GameObject)Object.Instantiate(Resources.Load("UIPrefabs/Toggle Button Group"))).GetComponent<ToggleButtonGroup>();
			group.transform.parent = gui;
			group.transform.localPosition = new Vector3(0, 0, 1);
			buttons = new ToggleButton[3];
			for (int i = 0; i < 3; i++)
				buttons[i] = Ui("Tog" + i, "Art/Blank64", group.transform, new Vector3(i - 1, 0, 0)).AddComponent<ToggleButton>();
			group.ToggleButtons = buttons;
			return group;
		}

		[Theory]
		[InlineData(true)]
		[InlineData(false)]
		public void ToggleButtonGroupKeepsOneSelectionAndAllowNoneDecidesAReclick(bool allowNone)
		{
			var group = Group(out var buttons);
			group.AllowNone = allowNone;
			var reported = new List<InteractableFocusableObject>();
			group.OnChanged += b => reported.Add(b);

			Do("tap Tog0", "tap Tog2");
			Assert.Equal(2, group.SelectedIndex);
			Assert.False(buttons[0].Toggled);
			Assert.Same(buttons[2], reported[^1]);

			Do("tap Tog2");
			Assert.Equal(allowNone ? -1 : 2, group.SelectedIndex);
			Assert.Equal(allowNone ? null : buttons[2], reported[^1]);
		}

		[Fact]
		public void ToggleButtonGroupWithAllowMultipleKeepsEveryToggledButtonAndTheSweepKeepsTheFirst()
		{
			var group = Group(out var buttons);
			group.AllowMultiple = true;

			Do("tap Tog1", "tap Tog2", "tap Tog0");
			Assert.Equal(new[] { true, true, true }, System.Array.ConvertAll(buttons, b => b.Toggled));
			Do("tap Tog1");
			Assert.Equal(new[] { true, false, true }, System.Array.ConvertAll(buttons, b => b.Toggled));

			// Back to one selection: the per-frame sweep keeps only the first toggled button.
			group.AllowMultiple = false;
			EngineHost.Step();
			Assert.Equal(new[] { true, false, false }, System.Array.ConvertAll(buttons, b => b.Toggled));
		}

		[Theory]
		[InlineData(SlideMode.Horizontal)]
		[InlineData(SlideMode.Vertical)]
		public void SliderMapsValueToBarAndBackAndStepsWithinZeroToOne(SlideMode mode)
		{
			Gui();
			bool h = mode == SlideMode.Horizontal;
			var track = Ui("Track", h ? "Art/Blank256x64" : "Art/Blank64x256", gui, new Vector3(0, 0, 1));
			var slider = track.AddComponent<Slider>();
			slider.Mode = mode;
			slider.StepValueAsPercent = 0.1f;
			Vector3 axis = h ? Vector3.right : Vector3.up;
			slider.IncreaseIcon.transform.localPosition = axis * 2;
			slider.DecreaseIcon.transform.localPosition = -axis * 2;
			// Value 0 is left (horizontal) or top (vertical); the bar travels the track less the bar:
			// 1.28 - 0.32 units either way of the centre.
			float dir = h ? 1 : -1;
			foreach (float v in new[] { 0f, 0.25f, 1f })
			{
				Vector3 at = track.transform.position + axis * (dir * 0.96f * (2 * v - 1));
				slider.PercentValue = v;
				Assert.Equal(0, (at - slider.SliderBar.transform.position).magnitude, 3);
				slider.PercentValue = 0.3f;
				Press(at);
				Assert.Equal(v, slider.PercentValue, 3);
			}

			// Increase moves the bar towards the increase button by one step, stopping at the end.
			float end = h ? 1 : 0;
			slider.PercentValue = h ? 0.95f : 0.05f;
			Do("tap Slider Increase");
			Assert.Equal(end, slider.PercentValue, 4);
			Do("tap Slider Decrease");
			Assert.Equal(end - dir * 0.1f, slider.PercentValue, 4);
		}

		[Fact]
		public void ScrollBoxScrollsByADragWithoutClickingAndDisablesItemsOutsideIt()
		{
			Gui();
			var box = Ui("ScrollBox", null, gui, new Vector3(0, 0, 1));
			var content = Ui("Content", null, box.transform, Vector3.zero);
			content.AddComponent<BoxCollider>().size = new Vector3(3, 3, 1);
			var items = new Button[5];
			var released = new int[5];
			for (int i = 0; i < 5; i++)
			{
				int n = i;
				items[i] = Ui("Item" + i, "Art/Blank64", content.transform, new Vector3(-1, 1 - i, 0)).AddComponent<Button>();
				items[i].OnMouseReleased += _ => released[n]++;
			}
			content.AddComponent<ScrollContent>();
			var scroll = box.AddComponent<ScrollBox>();
			EngineHost.Step();
			// The box is 3 units high around its centre: items at y 1, 0, -1 are in, -2 and -3 out.
			Assert.Equal(new[] { false, false, false, true, true }, System.Array.ConvertAll(items, b => b.Disabled));

			float y1 = items[1].transform.position.y, y3 = items[3].transform.position.y;
			Vector3 from = cam.WorldToScreenPoint(items[1].transform.position);
			Commands.Drag(from, from + new Vector3(0, 100, 0));
			EngineHost.Step();
			Assert.Equal(0.5f, scroll.ScrollBar.PercentValue, 3);
			// the items span 4.64 units (y 1.32 to -3.32); a full scroll moves them 4.64 - 1.5 up
			float moved = items[1].transform.position.y - y1;
			Assert.Equal(0.5f * (4.64f - 1.5f), moved, 3);
			Assert.Equal(moved, items[3].transform.position.y - y3, 4);
			Assert.Equal(0, released[1]);
			Assert.Equal(new[] { true, true, false, false, false }, System.Array.ConvertAll(items, b => b.Disabled));

			// A tap without a move is a click and leaves the scroll where it was.
			Do("tap Item2");
			Assert.Equal(1, released[2]);
			Assert.Equal(0.5f, scroll.ScrollBar.PercentValue, 3);
		}

		[Fact]
		public void ButtonIgnoresATapWithinASecondOfItsLastClickAndSoundsAgainAfterIt()
		{
			Gui();
			new GameObject("SoundManager").AddComponent<SoundManager>();
			var go = (GameObject)Object.Instantiate(Resources.Load("UIPrefabs/Save Button"));
			go.transform.parent = gui;
			go.transform.localPosition = new Vector3(0, 0, 1);
			var button = go.GetComponent<Button>();
			int clicks = 0;
			button.OnMouseReleased += _ => clicks++;

			Press(go.transform.position);
			Assert.Equal(1, clicks);
			Press(go.transform.position);   // released about 0.6 s after the first
			Assert.Equal(1, clicks);
			EngineHost.Run(0.5f);
			Press(go.transform.position);
			Assert.Equal(2, clicks);
			// the tap within the buffer was silent; the one after it sounds again
			Assert.Equal(2, Lines.Count(l => l == "[sound] Click"));

			// pressed, the button holds the focus; disabled, it lets go of it
			EngineHost.Run(1.1f);
			EngineHost.SetPointer(cam.WorldToScreenPoint(go.transform.position), true);
			EngineHost.Step();
			Assert.Same(button, FocusManager.Instance.Focus);
			button.Disabled = true;
			Assert.Null(FocusManager.Instance.Focus);
		}

		// Without a GUI camera the slider still makes its bar and buttons, and maps through the main camera.
		[Fact]
		public void SliderWithoutAGuiCameraFallsBackToTheMainCamera()
		{
			var main = new GameObject("Main Camera");
			main.tag = "MainCamera";
			main.transform.position = new Vector3(0, 0, -10);
			var cam = main.AddComponent<Camera>();
			cam.orthographic = true;
			cam.orthographicSize = 5;
			var slider = Ui("Track", "Art/Blank256x64", null, Vector3.zero).AddComponent<Slider>();
			Assert.Contains("[warning] Could not get GUICamera ref", Lines);
			Assert.NotNull(slider.IncreaseIcon);
			Assert.NotNull(slider.SliderBar);
		}

		[Fact]
		public void DrawerSelectedIndexIsClampedToItsTabs()
		{
			Start();
			Do("tap NewCharacterButton", "wait 3", "tap FemaleButton");
			var drawer = Object.FindObjectOfType<Drawer>();
			var tabs = drawer.Tabs.ToggleButtons;

			drawer.SelectedIndex = 99;
			Assert.Equal(tabs.Length - 1, drawer.SelectedIndex);
			Assert.True(tabs[tabs.Length - 1].Toggled);
			drawer.SelectedIndex = -5;
			Assert.Equal(0, drawer.SelectedIndex);
			Assert.True(tabs[0].Toggled);

			Do("wait 2", "tap CreateTab");
			Assert.Equal(-1, drawer.SelectedIndex);

			// opened with no tab selected, the drawer still opens to a tab after it
			drawer.Toggle();
			Do("wait 2");
			drawer.OpenTo(0);
			Do("wait 2");
			Assert.Equal(0, (drawer.FullExpandedPosition - drawer.transform.position).magnitude, 3);
		}
	}
}
