/*
 * Spawns foreground decoration prefabs just right of the camera view at randomized intervals and
 * destroys them once they pass the left edge. Update checks the timer and calls GenerateNewObject;
 * in forest mode that picks a day or night tree, and GenerateNewObjectFromPrefab instantiates,
 * tracks and positions it. Start sets building mode, where GenerateNewObject spawns nothing, so
 * objects appear only after SwitchToForest. Nothing runs while Logic is paused or in the menu
 * state.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ForegroundGenerator : MonoBehaviour {
	public GameObject[] pillars;
	public GameObject[] trees;
	public GameObject[] nightTrees;
	public GenerationMode generationMode;

	public float timeInterval;
	public float intervalRandomness;

	float _nextTimeToGenerate;

	ArrayList _createdObjs;
	ArrayList _toRemoveObjs;

	// Use this for initialization
	void Start ()
	{
		generationMode = GenerationMode.MODE_BUILDING;
		_createdObjs = new ArrayList ();
		_toRemoveObjs = new ArrayList ();
		CalculateNextGenerationTime ();
	}

	void CalculateNextGenerationTime ()
	{
		// Random.Range with floats returns a value between both bounds inclusive; for example,
		// interval 3 and randomness 1 give a delay between 2 and 4 seconds.
		float extraTime = Random.Range (timeInterval - intervalRandomness, timeInterval + intervalRandomness);
		_nextTimeToGenerate = Time.time + extraTime;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (Logic.GetInstance ().isPaused) {
			return;
		}

		if (Logic.GetInstance ().GetGameState () == Logic.GameState.STATE_MENU) {
			return;
		}


		if (Time.time > _nextTimeToGenerate) {
			GenerateNewObject ();
			CalculateNextGenerationTime ();
		}
		foreach (GameObject obj in _createdObjs) {
			// Skips entries already destroyed elsewhere, which Unity's object test reports as
			// false.
			if (!obj)
				continue;
			float objX = obj.transform.position.x + obj.GetComponent<BoxCollider2D> ().bounds.size.x;
			if (CameraInfo.IsXToTheLeft (objX)) {
				// Removal is deferred to a second list because changing an ArrayList while foreach
				// enumerates it throws.
				_toRemoveObjs.Add (obj);

			}
		}
		for (int i = _toRemoveObjs.Count - 1; i >= 0; i--) {
			GameObject obj = (GameObject)_toRemoveObjs [i];
			_toRemoveObjs.Remove (obj);
			_createdObjs.Remove (obj);
			Destroy (obj);
		}
		_toRemoveObjs.Clear ();
	}

	void GenerateNewObject ()
	{
		switch (generationMode) {
		case GenerationMode.MODE_FOREST:
			GenerateNewTree ();
			break;


		}
	}

	void GenerateNewObjectFromPrefab (GameObject prefab)
	{

		if (prefab == null) {
			return;
		}
		GameObject newObj = Instantiate (prefab);
		_createdObjs.Add (newObj);
		newObj.transform.parent = transform.parent;
		Bounds viewBounds = CameraUtils.OrthographicBounds ();
		// Spawns past the right view edge by twice the collider width; for example, a view max of
		// 10 and a width of 1.5 give 13.
		float generationStartX = viewBounds.max.x + newObj.GetComponent<BoxCollider2D> ().bounds.size.x * 2;
		if (generationMode == GenerationMode.MODE_BUILDING) {
			Area act = Logic.GetInstance ().GetSectionGenerator ().GetActiveArea ();
			if (act != null) {
				float rightMostX = act.GetRightmostX ();
				// In building mode, a spawn point beyond a stopped active area's rightmost x
				// discards the object.
				if ((rightMostX > 0) && (generationStartX > rightMostX) && (act.isStopped == true)) {
					Destroy (newObj);
					return;
				}
			}
		}
		Vector3 pos = newObj.transform.localPosition;
		// Only x is changed; y and z keep the prefab's local values.
		newObj.transform.localPosition = new Vector3 (generationStartX, pos.y, pos.z);
	}

	void GenerateNewPillar ()
	{
		GameObject prefab;
		int index = Random.Range (0, pillars.Length);
		if (index >= pillars.Length) {
			return;
		}
		prefab = pillars [index];
		GenerateNewObjectFromPrefab (prefab);
	}

	void GenerateNewTree ()
	{
		GameObject prefab;
		if (Logic.GetInstance ().dayNightCycle.IsNight ()) {
			int index = Random.Range (0, nightTrees.Length);
			prefab = nightTrees [index];
		} else {
			int index = Random.Range (0, trees.Length);
			prefab = trees [index];
		}
		GenerateNewObjectFromPrefab (prefab);
	}

	public void SwitchToForest ()
	{
		generationMode = GenerationMode.MODE_FOREST;
	}


}
