/*
 * Handles the player's weapon. E picks up a weapon the player is standing on when the hands are
 * empty. The right mouse button throws the held weapon toward the cursor. While a throw is recent,
 * IsThrowWeapon stays true for one second so nearby enemies can hear it. Play is called by
 * BulletScript when a player bullet destroys an enemy.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StuffPlayer : MonoBehaviour
{
        public GameObject Weapon;
        public AudioSource WeaponTake;
        public AudioSource Death;
        public Sprite[] Bodies;
        Rigidbody rb; 
        bool isThrowWeapon;
    public void Play()
    {
        Death.Play();
    }
        void OnTriggerStay(Collider other)
        {

            // OnTriggerStay runs on each physics step while the overlap lasts, so holding E
            // anywhere inside the weapon's trigger picks it up. The !Weapon test limits the player
            // to one weapon.
            if (other.tag == "Weapon" && Input.GetKey(KeyCode.E) && !Weapon)
            {
                Weapon = other.gameObject;
                Weapon.transform.GetChild(0).GetComponent<SpriteRenderer>().enabled = false;
                WeaponTake.Play();
                Weapon.GetComponent<SphereCollider>().enabled = false;
                // The held sprite index comes from the first two characters of the weapon's name,
                // minus 1, the same scheme ConfLevel uses for enemies.
                gameObject.transform.GetChild(0).GetChild(3).GetComponent<SpriteRenderer>().sprite = Bodies[int.Parse(other.name.Substring(0, 2)) - 1];
                Weapon.transform.parent = transform;
                // The spawner is placed 1.2 units along the player's -forward, which faces the
                // cursor.
                Weapon.GetComponent<Weapon>().ContructSpawner(new Vector3(-Mathf.Sin(transform.eulerAngles.y / Mathf.Rad2Deg) * 1.2f, 0, -Mathf.Cos(transform.eulerAngles.y / Mathf.Rad2Deg) * 1.2f));

        }

        }
    public bool IsThrowWeapon()
    {
        return isThrowWeapon;
    }
    IEnumerator ThrowWeaponTrigger()
    {
        isThrowWeapon = true;
        yield return new WaitForSeconds(1.0f);
        isThrowWeapon = false;
    }
    // Update is called once per frame
    void Update()
    {
        // Weapon is cleared at the end of this block, so holding the button throws only once.
        if (Input.GetKey(KeyCode.Mouse1) && Weapon)
        {
            StartCoroutine(ThrowWeaponTrigger());
            Weapon.transform.GetChild(0).GetComponent<SpriteRenderer>().enabled = true;
            Weapon.GetComponent<SphereCollider>().enabled = true;
            // The spawner is removed before the weapon is unparented. A later pickup builds a new
            // spawner through ContructSpawner.
            Weapon.GetComponent<Weapon>().DestructSpawner();
            WeaponTake.Play();
            Weapon.transform.parent = null;
            gameObject.transform.GetChild(0).GetChild(3).GetComponent<SpriteRenderer>().sprite = null;
            Weapon.transform.position = transform.position;
            rb = Weapon.GetComponent<Rigidbody>();
            // A force of 800 along -forward sends the weapon toward the cursor. Its re-enabled
            // collider lets it be picked up again.
            rb.AddForce(new Vector3(-Mathf.Sin(transform.eulerAngles.y / Mathf.Rad2Deg) * 800, 0, -Mathf.Cos(transform.eulerAngles.y / Mathf.Rad2Deg) * 800));
            Weapon = null;
        }
        
    }
}
