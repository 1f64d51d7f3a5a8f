/*
 * Fires a player's held weapon, and gives every weapon the bullet-spawner setup that owners call.
 * ContructSpawner must run after the weapon is parented, because it snaps the weapon to the
 * parent's position. Enemy-held weapons never fire here; EnemyIA reads Bullet, Delay, BulletSpeed,
 * RotateBullet and SpriteBullet to fire them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Weapon : MonoBehaviour
{
    public GameObject Bullet;
    public float Delay;
    public float BulletSpeed;
    public int Armor;
    public GameObject BulletSpawner;
    public Sprite SpriteBullet;
    public float RotateBullet;
    public AudioSource SoundWeapon;
    public BulletScript BulletScript;
    private GameObject Spawner;
    private Rigidbody Rb;

    private float MyTime;
    GameObject Clone;
    bool isTryToShoot;
    void Start()
    {
        // Delay is added at Start, so a newly created weapon cannot fire until Delay seconds have
        // passed.
        MyTime = Time.time + Delay;
        Bullet.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = SpriteBullet;
    }
    public void ContructSpawner(Vector3 Target)
    {
        transform.position = transform.parent.position;
        // Target is an offset from the owner's position. Owners pass 1.2 units along the direction
        // their shots travel.
        Spawner = Instantiate(BulletSpawner, transform.position + Target, Quaternion.identity);       
        Spawner.transform.parent = transform;
        
    }
    public void DestructSpawner()
    {
        Destroy(Spawner);
    }
    public bool IsTryToShoot()
    {
        return isTryToShoot;
    }
    IEnumerator TryToShootTrigger()
    {
        isTryToShoot = true;
        yield return new WaitForSeconds(1.0f);
        isTryToShoot = false;
    }
    void Update()
    {
        // Weapons whose parent is tagged Enemy are skipped, so left-click fires only the weapon
        // the player holds.
        if (MyTime < Time.time && Input.GetKey(KeyCode.Mouse0) && transform.parent && transform.parent.tag != "Enemy")
        {
            // The hearing flag is raised even when Armor is 0, so a click with no ammo can still
            // alert enemies within 5 units.
            StartCoroutine(TryToShootTrigger());
            if (Armor > 0 && transform.parent != null)
            {
                SoundWeapon.Play();
                transform.position = transform.parent.position;
                // Bullet sprites named "5" or "12" produce a bullet at the spawner with no force.
                // WaitAnim removes it after 0.2 seconds.
                if (SpriteBullet.name == "5" || SpriteBullet.name == "12")
                {
                    Clone = Instantiate(Bullet, Spawner.transform.position, transform.parent.transform.rotation);
                    Clone.GetComponent<BulletScript>().User = 1;
                    Clone.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = SpriteBullet;
                    Clone.transform.Rotate(90, 0, -RotateBullet);
                    StartCoroutine(WaitAnim(0.2f));
                }
                else
                {
                    // Other bullets start at child 1 of the weapon and are pushed along the
                    // owner's -forward at BulletSpeed, toward the cursor.
                    Clone = Instantiate(Bullet, transform.GetChild(1).transform.position, transform.parent.transform.rotation);
                    Clone.GetComponent<BulletScript>().User = 1;
                    Clone.transform.Rotate(90, 0, -RotateBullet);
                    Rb = Clone.GetComponent<Rigidbody>();
                    Clone.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = SpriteBullet;
                    Vector3 bullet = new Vector3(-Mathf.Sin(transform.parent.transform.eulerAngles.y / Mathf.Rad2Deg) * BulletSpeed, 0, -Mathf.Cos(transform.parent.transform.eulerAngles.y / Mathf.Rad2Deg) * BulletSpeed);
                    Rb.AddForce(bullet);
                }

                // Each shot restarts the cooldown and uses one Armor. For example, Armor 3 allows
                // three shots; after that, clicks only raise the hearing flag.
                MyTime = Time.time + Delay;
                Armor--;
            }
        }
    }
    IEnumerator WaitAnim(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        // Clone holds the most recent bullet, so this destroys whichever bullet was stored last
        // when the wait ends.
        Destroy(Clone);
    }
}
