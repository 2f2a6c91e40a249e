/*
 * A player that can be halted, zeroing its move direction, and placed at a world position.
 */
using UnityEngine;

public class Player : MonoBehaviour
{
    public Vector2Int moveDirection;

    public void StopMove()
    {
        moveDirection = Vector2Int.zero;
    }

    public void MoveToPosition(Vector3 position)
    {
        transform.position = position;
    }
}
