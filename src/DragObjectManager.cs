/*
 * Reports the puzzle solved when each piece, paired with its spot by index, lies within
 * snapDistance (0.1 by default); with no pieces it counts as solved.
 */
using UnityEngine;

public class DragObjectManager : MonoBehaviour {

    public GameObject[] dragObjects;
    public GameObject[] dropSpots;
    public float snapDistance = 0.1f;

    // True once every piece lies on its spot.
    public bool SceneComplete () {
        for (int i = 0; i < dragObjects.Length; i++) {
            if (Vector3.Distance (dragObjects[i].transform.position, dropSpots[i].transform.position) > snapDistance)
                return false;
        }
        return true;
    }
}
