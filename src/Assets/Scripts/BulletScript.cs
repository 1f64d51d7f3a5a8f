/*
 * Resolves a bullet's hit. User marks the shooter: Weapon sets 1 for the player and EnemyIA sets 2
 * for enemies.
 */
using UnityEngine;

public class BulletScript : MonoBehaviour
{
    public AudioSource Death;
    public AudioSource Hit;
    public int User;
    private void OnCollisionEnter(Collision collision)
    {
        Hit.Play();
        Debug.Log(collision.transform.tag);
        Debug.Log(User);
        // Only an enemy bullet kills the player, and only a player bullet kills an enemy. An enemy
        // kill also plays StuffPlayer's death sound on the object named "Player".
        if (collision.transform.tag == "Player" && User == 2)
        {
            Destroy(collision.gameObject);
        }
        if (collision.transform.tag == "Enemy" && User == 1)
        {
            Destroy(collision.gameObject);

            GameObject.Find("Player").GetComponent<StuffPlayer>().Play();
        }
        // Both branches destroy the bullet, so it disappears on its first collision.
        if (!(collision.transform.tag == "Enemy") || User != 2 || (collision.transform.tag == "Player" && User == 1))
        {
            Destroy(this.gameObject);
        }
        else
        {
           Destroy(this.gameObject);
        }
    }

}
