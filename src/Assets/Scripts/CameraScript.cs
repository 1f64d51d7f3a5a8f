/*
 * Follows the player from a fixed height of 10, copying only x and z.
 */
using UnityEngine;

public class CameraScript : MonoBehaviour
{
    public GameObject Player;
    void FixedUpdate()
    {

        // This is false once the player is destroyed, so the camera stays where it was.
        if (Player)
            transform.position = new Vector3(Player.transform.position.x, 10, Player.transform.position.z);
    }
}
