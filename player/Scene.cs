// The player's scene: builds the objects the game's Unity scene would hold (it is not written as a
// scene file), with the fields the game's code reads set. BlankEngine is added last, so its Start
// finds everything. Layout: the GUI camera at (0, 0, -10); the three state areas side by side at
// floor height 0 (PaintSpatter treats y 0 as the ground), each PhotoBooth 30 units below its area.
using UnityEngine;
using BlankFramework;

namespace Player
{
	public static class Scene
	{
		const int CharacterLayer = 8, GUI = 10, PhotoBoothLayer = 11;

		public static void Build()
		{
			new GameObject("SoundManager").AddComponent<SoundManager>();
			new GameObject("NetworkUtil").AddComponent<NetworkUtil>();
			new GameObject("AndroidGallerySave").AddComponent<AndroidGallerySave>();
			var analytics = new GameObject("Analytics");
			analytics.tag = "Analytics";
			analytics.AddComponent<DMOAnalyticsWrapper>();
			analytics.AddComponent<ReferralStoreWrapper>();

			// Main Camera: perspective, sees everything but the GUI and the photo booths.
			var main = Obj("Main Camera", null, new Vector3(0, 1, 44));
			main.tag = "MainCamera";
			var cam = main.AddComponent<Camera>();
			cam.cullingMask = ~((1 << GUI) | (1 << PhotoBoothLayer));
			main.AddComponent<OffsetVanishing>();
			main.AddComponent<EditOrbitCameraController>();
			main.AddComponent<GalleryCameraController>();

			// GUI camera: screens are loaded as its children.
			var gui = Obj("GUICamera", null, new Vector3(0, 0, -10));
			gui.tag = "GUICamera";
			gui.layer = GUI;
			cam = gui.AddComponent<Camera>();
			cam.orthographic = true;
			cam.orthographicSize = 5;
			cam.cullingMask = 1 << GUI;
			cam.clearFlags = CameraClearFlags.Depth;
			cam.depth = 1;
			var version = Obj("VersionText", gui, Vector3.zero);
			version.layer = GUI;
			version.AddComponent<GUIText>();
			version.AddComponent<VersionText>();

			// Transition overlay: its own camera (off until a fade) and a spinner.
			var overlay = Obj("TransitionOverlay", null, new Vector3(0, 500, 0));
			cam = overlay.AddComponent<Camera>();
			cam.orthographic = true;
			cam.orthographicSize = 5;
			cam.clearFlags = CameraClearFlags.Depth;
			cam.depth = 2;
			cam.enabled = false;
			var spinner = Obj("Spinner", overlay, new Vector3(0, 0, 1));
			spinner.AddComponent<SpriteRenderer>();
			overlay.AddComponent<TransitionOverlay>().spinner = spinner.transform;

			BuildPaintRig();

			// State areas: 100 units apart, each with a camera target 6 units before its look target.
			var edit = Area("EditArea", new Vector3(0, 0, 50), 1f);
			Obj("Character", edit, Vector3.zero).AddComponent<BlankFramework.Character>();
			Booth(edit);

			var gallery = Area("GalleryArea", new Vector3(100, 0, 50), 1.5f);
			for (int i = 0; i < 9; i++)
			{
				var shelf = Obj("Shelf" + i, gallery, new Vector3(0, 3 * i, 0));
				for (int j = 1; j <= 3; j++)
				{
					var anchor = Obj("Anchor" + j, shelf, new Vector3((j - 2) * 2.2f, 0, 0));
					anchor.AddComponent<BoxCollider>().size = new Vector3(1.6f, 2.4f, 0.5f);
					var box = anchor.AddComponent<CharacterBox>();
					box.CharacterImage = Quad("CharacterImage", anchor, new Vector3(0, 0, -0.1f), new Vector3(1.5f, 2f, 1));
					box.BoxFront = Quad("BoxFront", anchor, new Vector3(0, 0, -0.3f), new Vector3(1.6f, 2.4f, 1));
				}
			}

			var option = Area("OptionArea", new Vector3(200, 0, 50), 1f);
			Obj("Character", option, Vector3.zero).AddComponent<BlankFramework.Character>();
			Booth(option);

			new GameObject("UIManager").AddComponent<UIManager>();
			new GameObject("BlankEngine").AddComponent<BlankEngine>();
		}

		// The paint rig: projector with PaintController, the two compositors, the paint particles.
		static void BuildPaintRig()
		{
			var rig = Obj("PaintRig", null, new Vector3(-100, 0, 0));
			var projObj = Obj("PaintProjector", rig, Vector3.zero);
			var projector = projObj.AddComponent<Projector>();
			projector.material = new Material(Shader.Find("Projector/Paint"));
			projector.material.color = Color.white;
			projector.ignoreLayers = ~(1 << CharacterLayer);
			var paint = projObj.AddComponent<PaintController>();
			paint.paintProjector = projector;
			paint.paintCompositor = Compositor("PaintCompositor", rig, new Vector3(0, 10, 0));
			paint.compositor = Compositor("CharacterCompositor", rig, new Vector3(0, 20, 0));
			paint.compositor.gameObject.tag = "CharacterCompositor";

			var particles = Obj("PaintParticles", rig, Vector3.zero);
			paint.paintParticles = particles.AddComponent<ParticleSystem>();
			var spatter = particles.AddComponent<PaintSpatter>();
			var prefab = Resources.Load("Effects/PaintSpatter", typeof(GameObject)) as GameObject;
			spatter.spatterPrefab = prefab != null ? new[] { prefab.GetComponent<SpriteRenderer>() } : new SpriteRenderer[0];
		}

		static BlankCompositor Compositor(string name, GameObject parent, Vector3 pos)
		{
			var go = Obj(name, parent, pos);
			go.AddComponent<Camera>();
			return go.AddComponent<BlankCompositor>();
		}

		static GameObject Area(string id, Vector3 pos, float eyeHeight)
		{
			var go = Obj(id, null, pos);
			var area = go.AddComponent<StateArea>();
			area.areaID = id;
			area.content = go;
			area.cameraTarget = Obj("CameraTarget", go, new Vector3(0, eyeHeight, -6));
			area.lookTarget = Obj("LookTarget", go, new Vector3(0, eyeHeight, 0));
			return go;
		}

		// A photo booth: its own character, and a camera that sees only the PhotoBooth layer.
		static void Booth(GameObject area)
		{
			var go = Obj("PhotoBooth", area, new Vector3(0, -30, 0));
			var booth = go.AddComponent<PhotoBooth>();
			booth.character = Obj("Character", go, Vector3.zero).AddComponent<BlankFramework.Character>();
			var camObj = Obj("Camera", go, new Vector3(0, 1, -7.5f));
			booth.cam = camObj.AddComponent<Camera>();
			booth.cam.cullingMask = 1 << PhotoBoothLayer;
			booth.cam.enabled = false;
		}

		static GameObject Quad(string name, GameObject parent, Vector3 pos, Vector3 scale)
		{
			var go = Obj(name, parent, pos);
			go.transform.localScale = scale;
			go.AddComponent<MeshRenderer>().material = new Material(Shader.Find("Unlit/Texture"));
			return go;
		}

		static GameObject Obj(string name, GameObject parent, Vector3 localPos)
		{
			var go = new GameObject(name);
			if (parent != null)
				go.transform.parent = parent.transform;
			go.transform.localPosition = localPos;
			return go;
		}
	}
}
