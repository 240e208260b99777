/*
 * Advances to the next page when clicked after the drag puzzle is complete, then removes the
 * current level once its panel animation finishes.
 */
using UnityEngine;

public class nextLevelScript : MonoBehaviour {

    public GameObject thisLevelRoot;
    public GameObject thisPanelToAnimate;
    public DragObjectManager thisDragManager;
    /// <summary>
    /// Set on the first successful click, so later clicks do nothing and Update starts waiting for
    /// the animation to finish.
    /// </summary>
    bool endScene = false;
    AudioManager audioManager;

    // Use this for initialization
    void Start () {
        // The audio manager is optional, so every later use checks it for null.
        GameObject audioManagerGO = GameObject.Find ("AudioManager");
        if (audioManagerGO != null)
                audioManager = audioManagerGO.GetComponent<AudioManager> ();
    }

    void OnClick() {
		if (!endScene && thisDragManager.SceneComplete()) {
			// Moves the current level 0.5 units along z before the next page is loaded alongside
			// it.
			thisLevelRoot.transform.position = new Vector3 (
				thisLevelRoot.transform.position.x,
				thisLevelRoot.transform.position.y,
				thisLevelRoot.transform.position.z - 0.5f
			);
			// Loads the page for the index plus one before incrementing it, e.g. index 2 loads
			// "Page3", then the index becomes 3.
			Application.LoadLevelAdditive ("Page" + (LevelManager.GetLevelIndex () + 1).ToString ());
			LevelManager.IncrementLevelIndex();
			thisPanelToAnimate.GetComponent<Animator>().SetBool("Forward", true);
			endScene = true;

			// The audio manager receives the index after it has been incremented.
			if (audioManager != null)
                audioManager.OnLevelWasLoaded(LevelManager.GetLevelIndex());
		}
	}
	
	// Update is called once per frame
	void Update () {
	 
		if (endScene == true) {
            // Checked every frame once endScene is set; the level root is destroyed when animator
            // layer 0 reaches "DoneState2".
            if (thisPanelToAnimate.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("DoneState2")) {
				Destroy(thisLevelRoot);
			}
		}

	}
}
