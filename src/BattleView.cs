/*
 * Dresses the battle board for the current environment and wave: it tints the camera background,
 * places the wave's border layout, and builds mirrored shadow and light-overlay sprites.
 * Initialise must be called first, because it caches the environment view, the wave data and the
 * board width that the builders read.
 */
using UnityEngine;

public class BattleView : MonoBehaviour {
	[SerializeField] private GameObject bordersContainer;
	[SerializeField] private GameObject shadowsContainer;
	[SerializeField] private GameObject lightOverlayContainer;

	private IBattleEnvironmentView _battleEnvironmentView;
	private WaveData _waveData;
	private float _totalWidth;

	public void Initialise() {
		_battleEnvironmentView = BattleModel.BattleEnvironmentView;
		_waveData = BattleModel.GetCurrentWaveData();
		// The board width is TileSize × Columns; with a tile size of 1 and 8 columns the width is
		// 8, so the quadrant pieces sit at x = −2 and x = 2.
		_totalWidth = GameModel.TileSize * BattleModel.Columns;

		Camera.main.backgroundColor = _battleEnvironmentView.CameraTint;
		BuildEnvironmentBorders();
		BuildShadows();
		BuildLightOverlay();
	}

	private void BuildEnvironmentBorders() {
		// borderLayout from the wave data indexes into the environment's Borders array.
		GameObject borderPrefab = _battleEnvironmentView.Decoration.Borders[_waveData.borderLayout];
		GameObject border = Instantiate(borderPrefab);
		border.transform.position = new Vector3(0f, GameModel.BoardOffsetY);
		border.transform.SetParent(bordersContainer.transform);
	}

	private void BuildShadows() {
		// An environment without a shadow sprite gets no shadows.
		if (_battleEnvironmentView.Decoration.GridShadow.Shadow == null) {
			return;
		}
		
		// Four copies are placed around the board's centre line, flipped by negative x and/or y
		// scale so that one sprite covers all four quadrants.
		CreateShadow(new Vector3(-_totalWidth / 4f, GameModel.BoardOffsetY, 0f), new Vector3(1f, 1f, 1f));
		CreateShadow(new Vector3(_totalWidth / 4f, GameModel.BoardOffsetY, 0f), new Vector3(-1f, 1f, 1f));
		CreateShadow(new Vector3(-_totalWidth / 4f, GameModel.BoardOffsetY, 0f), new Vector3(1f, -1f, 1f));
		CreateShadow(new Vector3(_totalWidth / 4f, GameModel.BoardOffsetY, 0f), new Vector3(-1f, -1f, 1f));
	}

	private void CreateShadow(Vector3 pos, Vector3 scale) {
		BattleGridShadow gridShadow = _battleEnvironmentView.Decoration.GridShadow;
		GameObject border = Instantiate(gridShadow.Shadow, pos, Quaternion.identity) as GameObject;

		if (border == null) {
			throw new System.NullReferenceException("Border was null, has it been set in the environment prefab.");
		}
		
		SpriteRenderer sr = border.GetComponent<SpriteRenderer>();
		sr.color = gridShadow.Tint;

		border.transform.localScale = scale;

		border.transform.SetParent(shadowsContainer.transform);
	}
	
	private void BuildLightOverlay() {
		// The overlay uses the same four mirrored placements as the shadows, without an early
		// check for a missing prefab.
		CreateLightOverlay(new Vector3(-_totalWidth / 4f, GameModel.BoardOffsetY, 0f), new Vector3(1f, 1f, 1f));
		CreateLightOverlay(new Vector3(_totalWidth / 4f, GameModel.BoardOffsetY, 0f), new Vector3(-1f, 1f, 1f));
		CreateLightOverlay(new Vector3(-_totalWidth / 4f, GameModel.BoardOffsetY, 0f), new Vector3(1f, -1f, 1f));
		CreateLightOverlay(new Vector3(_totalWidth / 4f, GameModel.BoardOffsetY, 0f), new Vector3(-1f, -1f, 1f));
	}

	private void CreateLightOverlay(Vector3 pos, Vector3 scale) {
		BattleGridLightOverlay gridOverlay = _battleEnvironmentView.Decoration.GridOverlay;
		GameObject border = Instantiate(gridOverlay.LightOverlay, pos, Quaternion.identity) as GameObject;

		if (border == null) {
			throw new System.NullReferenceException("Border was null, has it been set in the environment prefab.");
		}

		SpriteRenderer sr = border.GetComponent<SpriteRenderer>();
		sr.color = gridOverlay.Tint;

		border.transform.localScale = scale;

		border.transform.SetParent(lightOverlayContainer.transform);
	}
}
