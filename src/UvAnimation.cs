/*
 * Wraps the object's local x back to startPosX once it passes endPosX. This component never moves
 * the object itself; it only resets it.
 */
using UnityEngine;

public class UvAnimation : MonoBehaviour {

    public float scrollSpeed;
    public float tileSizeZ;
    public float startPosX;
    public float endPosX;
    public bool isRight;

    /// <summary>
    /// Only x changes; y and z are copied from the current local position.
    /// </summary>
    public void RestartPosition()
    {
        transform.localPosition = new Vector3( startPosX, transform.localPosition.y, transform.localPosition.z);
    }

    void Update()
    {
        // isRight picks the crossing test: >= when moving right, <= when moving left.
        if (isRight)
        {
            if (transform.localPosition.x >= endPosX)
            {
                RestartPosition();
            }
        }
        else
        {
            if (transform.localPosition.x <= endPosX)
            {
                RestartPosition();
            }
        }
    }
}
