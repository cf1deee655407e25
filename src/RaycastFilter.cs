/*
 * Rejects every UI raycast, so this graphic never receives pointer events.
 */
using UnityEngine;

public class RaycastFilter : MonoBehaviour, ICanvasRaycastFilter {

    public bool IsRaycastLocationValid( Vector2 sp, Camera eventCamera ) {

        return false;
    }
}
