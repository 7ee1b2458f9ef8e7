/*
 * Shows the cursor for choosing an ally or enemy. It is either a single arrow moved to one of the
 * positions given by SetCursorPositions, or, for whole-side targeting, a spawned arrow at every
 * position. Hide turns off the arrow and destroys the spawned copies.
 */
using UnityEngine;
using System.Collections.Generic;

public class TargetRing : MonoBehaviour
{
    public SpriteAnimationManager sprite;
    public Renderer arrowRenderer;
    public GameObject extraArrows;

    private Vector3[] arrowPositions; 
    private List<GameObject> instantiatedArrows = new List<GameObject>();

    private void Awake()
    {
        // Starts at the parent's origin until a selection moves it.
        transform.localPosition = Vector3.zero;
    }
    public void SetCursorPositions(Vector3[] newArrowPositions)
    {
        arrowPositions = newArrowPositions;
    }
    public void Hide()
    {
        arrowRenderer.enabled = false;
        DestroyAllExtraCursors();
    }
    public void Show()
    {
        arrowRenderer.enabled = true;
    }
    public void SetCurrentSelection(int index)
    {
        // An index past the last position logs a message and leaves the arrow where it was.
        if (arrowPositions.Length > index) {
            transform.position = arrowPositions[index];
        } else {
            Debug.Log("attempted to move arrow to position " + index +" but position does not exist.");
        }
    }
    public void ShowAllExtraCursors()
    {
        arrowRenderer.enabled = false;
        // Needs at least one position set. The main arrow is hidden but still moved to the first
        // position.
        transform.position = arrowPositions[0];
        foreach (Vector3 arrowPosition in arrowPositions)
        {
            // A position equal to the origin is skipped, so it gets no arrow.
            if (arrowPosition != Vector3.zero)
            {
                GameObject newArrow = Instantiate(extraArrows,arrowPosition,Quaternion.identity) as GameObject;
                instantiatedArrows.Add(newArrow);
            }
        }
    }
    public void DestroyAllExtraCursors()
    {
        foreach (GameObject destroyableArrow in instantiatedArrows)
        {
            Destroy(destroyableArrow);
        }
        // Clearing the list keeps the next Hide from touching arrows that are already destroyed.
        instantiatedArrows.Clear();
    }
}
