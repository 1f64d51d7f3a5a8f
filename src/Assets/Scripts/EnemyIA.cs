/*
 * Gives each enemy patrol, detection and shooting through its NavMeshAgent. When the player is not
 * detected, the enemy walks back and forth between its start point and positionPatrol. When the
 * player is detected, the agent chases the player and fires. Detection uses three tests: sight
 * ahead, closer sight behind, and hearing. Hearing relies on the one-second flags that StuffPlayer
 * and Weapon raise on throws and shots.
 */
using UnityEngine;
using UnityEngine.AI;

public class EnemyIA : MonoBehaviour
{
    public bool isPartrolling;
    public Vector3 positionPatrol;
    NavMeshAgent agent;
    GameObject player;

    bool isDetectingPlayer;
    Quaternion lookdirection;
    GameObject Spawner;
    GameObject Weapon;
    float MyTime;
    StuffPlayer scriptStuffPlayer;

    Vector3 positionInitial;
    Vector3 positionTmp;
    // Start is called before the first frame update
    void Start()
    {
        positionInitial = transform.position;
        // The first leg heads to positionPatrol. Update then swaps the target each time the enemy
        // comes within 1 unit of it.
        positionTmp = positionPatrol;
        agent = GetComponent<NavMeshAgent>();
        player = GameObject.FindGameObjectWithTag("Player");
        scriptStuffPlayer = player.GetComponent<StuffPlayer>();
        lookdirection = transform.rotation;
        // Child 1 is expected to be the weapon that ConfLevel attached. Its child 1 is the spawner
        // created by ContructSpawner, which bullets leave from.
        if (gameObject.transform.GetChild(1) && gameObject.transform.GetChild(1).GetChild(1)) 
        {
            Spawner = gameObject.transform.GetChild(1).GetChild(1).gameObject;


        }
    }
    void Fire()
    {
        // MyTime is the earliest time of the next shot. It starts at 0, so the first detection can
        // fire at once.
        if (MyTime < Time.time)
        {


            GameObject Temp;
            Rigidbody Rib;

            Vector3 playerDirection = player.transform.position - transform.position;
            float angle = Vector3.Angle(playerDirection, transform.forward);

            // Vector3.Angle returns 0 to 180, so this fires only when the player lies within 80
            // degrees of forward.
            if (!(angle < -80 || angle > 80))
            {
                Weapon = gameObject.transform.GetChild(1).gameObject;
                Temp = Instantiate(Weapon.GetComponent<Weapon>().Bullet, Spawner.transform.position, Spawner.transform.rotation);
                // User 2 marks this as an enemy bullet, which BulletScript lets hurt only the
                // Player.
                Temp.GetComponent<BulletScript>().User = 2;
                Temp.transform.Rotate(90, 0, -Weapon.GetComponent<Weapon>().RotateBullet);
                Rib = Temp.GetComponent<Rigidbody>();
                Temp.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = Weapon.GetComponent<Weapon>().SpriteBullet;
                Vector3 bullet = new Vector3(-Mathf.Sin(transform.eulerAngles.y / Mathf.Rad2Deg) * Weapon.GetComponent<Weapon>().BulletSpeed, 0, -Mathf.Cos(transform.eulerAngles.y / Mathf.Rad2Deg) * Weapon.GetComponent<Weapon>().BulletSpeed);
                // The bullet vector equals -forward times BulletSpeed, so negating it pushes the
                // bullet along the enemy's forward.
                Rib.AddForce(-bullet);
                // This per-enemy cooldown uses the Weapon's Delay. Firing is also gated on being
                // in detection range, so shots stop when detection ends.
                MyTime = Time.time + Weapon.GetComponent<Weapon>().Delay;
            }
           
        }

    }
    // Update is called once per frame
    void Update()
    {
        if (player != null)
            DetectPlayer();
        // While the player is detected, patrol is skipped and the agent keeps chasing. Enemies
        // with isPartrolling false get no destination except from DetectPlayer.
        if (isPartrolling)
        {
            if (!isDetectingPlayer)
            {
                agent.SetDestination(positionTmp);
                if (Vector3.Distance(positionTmp, transform.position) < 1.0f) positionTmp = (positionTmp == positionInitial) ? positionPatrol : positionInitial;

            }
        }


    }
    bool SeeForward(Quaternion rotation)
    {
        // The rotation is relative to the enemy, so a yaw in [0,90) or (270,360) means the front
        // half. A yaw of exactly 90 or 270 passes neither this test nor SeeBackward.
        if (((rotation.eulerAngles.y >= 0 && rotation.eulerAngles.y < 90) ||
           (rotation.eulerAngles.y < 360 && rotation.eulerAngles.y > 270)) &&
           Vector3.Distance(transform.position, player.transform.position) <= 5)
        {
            return true;
        }
        return false;
    }
    bool SeeBackward(Quaternion rotation)
    {
        // Behind the enemy, the sight range drops from 5 to 2.5.
        if ((rotation.eulerAngles.y > 90 && rotation.eulerAngles.y < 270) &&
           Vector3.Distance(transform.position, player.transform.position) <= 2.5F)
        {
            return true;
        }
        return false;
    }
    bool HearBullet()
    {
        Weapon PlayerWeapon = player.GetComponentInChildren<Weapon>();
        // Hearing works within 5 units in any direction. It triggers while the player's throw flag
        // or the held weapon's try-to-shoot flag is set.
        return (Vector3.Distance(transform.position, player.transform.position) <= 5 && 
            (scriptStuffPlayer.IsThrowWeapon() || (PlayerWeapon != null && PlayerWeapon.IsTryToShoot())));
    }
    void DetectPlayer()
    {
        Vector3 targetDir = player.transform.position - transform.position;
        Quaternion rotation = Quaternion.LookRotation(Quaternion.Inverse(transform.rotation) * targetDir);

        if (SeeForward(rotation) || SeeBackward(rotation) || HearBullet())
        {

            isDetectingPlayer = true;
            agent.SetDestination(player.transform.position);
            Fire();
        }
        else
        {
            isDetectingPlayer = false;
        }
    }
}
