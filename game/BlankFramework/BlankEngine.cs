/*
 * The start of the game: the scene's "BlankEngine" object. Start pushes the main menu and starts
 * analytics with the key and secret of the build config (analyticsKey, analyticsSecret). It keeps
 * the stack of states: PushState fades the transition overlay in, exits the current state, makes
 * the new one current (before its screen loads, since the screen's panels read it), moves the main
 * camera to the state's area, sets the state up and fades out. Each frame the current state is
 * updated; the back key returns to the previous state when the current one agrees (HandleBack),
 * setting that state up again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace BlankFramework {
	public class BlankEngine : MonoBehaviour {
		public List<GameState> gameStates = new List<GameState>();

		public GameState CurrentGameState { get; protected set; }

		protected bool transitioning = false;

		void Start() {
			PushState(new MainMenuGameState(false));

			CyteraAnalytics.InitWithAnalyticsKeySecret(GlobalConfig.GetProperty("analyticsKey"), GlobalConfig.GetProperty("analyticsSecret"));
			CyteraAnalytics.LogAppStart();
		}

		void OnApplicationPause(bool paused) {
			CyteraAnalytics.LogAppPause(paused);
		}

		void Update() {
			if (CurrentGameState == null)
				return;

			CurrentGameState.OnUpdate();

			if (Input.GetKeyDown(KeyCode.Escape) && !transitioning && CurrentGameState.HandleBack() && gameStates.Count > 1) {
				StartCoroutine(changeState(gameStates[gameStates.Count - 2], true));
			}
		}

		public void PushState(GameState state) {
			StartCoroutine(changeState(state, false));
		}

		protected IEnumerator changeState(GameState state, bool back) {
			transitioning = true;

			TransitionOverlay overlay = FindObjectOfType<TransitionOverlay>();
			if (overlay != null)
				yield return StartCoroutine(overlay.FadeIn());

			if (CurrentGameState != null)
				CurrentGameState.OnExit();

			if (back)
				gameStates.RemoveAt(gameStates.Count - 1);
			else
				gameStates.Add(state);
			CurrentGameState = state;

			moveCamera(state.GetStateArea());
			state.Setup();

			if (overlay != null)
				yield return StartCoroutine(overlay.FadeOut());

			transitioning = false;
		}

		protected void moveCamera(StateArea area) {
			Camera cam = Camera.main;
			if (cam == null || area == null || area.cameraTarget == null)
				return;

			cam.transform.position = area.cameraTarget.transform.position;
			if (area.lookTarget != null)
				cam.transform.LookAt(area.lookTarget.transform);
			else
				cam.transform.rotation = area.cameraTarget.transform.rotation;
		}
	}
}
