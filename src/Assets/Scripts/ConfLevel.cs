/*
 * Sets up a level in Awake. It gives every Enemy and the Player random body and head sprites, arms
 * each enemy with a random weapon, and places a random weapon at every SpawnWeapon point. Start
 * then shows the HUD and destroys this object, so the setup runs once per scene load. Because all
 * Awake calls finish before any Start, enemies are armed before EnemyIA.Start looks for the
 * weapon's spawner.
 */
using UnityEngine;

public class ConfLevel : MonoBehaviour
{
    public Sprite[] bodies;
    public Sprite[] heads;
    public Sprite[] spritesWeapon;
    public GameObject[] weapon;

    GameObject[] enemies;
    GameObject[] spawnweapon;
    Renderer[] sprits;
    GameObject player;
    public GameObject hud;
    void Randombodies(Renderer sp)
    {

        int randomBody = Random.Range(0, bodies.Length);
        sp.gameObject.GetComponent<SpriteRenderer>().sprite = bodies[randomBody];
    }
    void Randomhead(Renderer sp)
    {

        int randomHead = Random.Range(0, heads.Length);
        sp.gameObject.GetComponent<SpriteRenderer>().sprite = heads[randomHead];
    }
    void SkinCharacter(GameObject character)
    {
        // The sprite group is chosen from the renderer's sorting layer. Renderers on other layers
        // keep their sprite.
        sprits = character.GetComponentsInChildren<Renderer>();
        for (int i = 0; i < sprits.Length; i++)
        {
            if (sprits[i].sortingLayerName == "Body")
            {
                Randombodies(sprits[i]);
            }
            else if (sprits[i].sortingLayerName == "Head")
            {
                Randomhead(sprits[i]);
            }
        }
    }
    void SpawnRandom(GameObject spawn)
    {
        int randomweapon = Random.Range(0, weapon.Length);
        Instantiate(weapon[randomweapon], spawn.transform.position, spawn.transform.rotation);
    }
    void Awake()
    {
        enemies = GameObject.FindGameObjectsWithTag("Enemy");
        player = GameObject.FindGameObjectWithTag("Player");
        spawnweapon = GameObject.FindGameObjectsWithTag("SpawnWeapon");

        for (int i = 0; i < enemies.Length; i++)
        {
            SkinCharacter(enemies[i]);
            GameObject oW;
            int randomweapon = Random.Range(0, weapon.Length);
            // The weapon is added as the enemy's last child. EnemyIA reads child 1 as the weapon,
            // and that weapon's child 1 as its bullet spawner.
            oW = Instantiate(weapon[randomweapon], Vector3.zero, Quaternion.identity);
            oW.transform.parent = enemies[i].transform;
            // The ground sprite and the pickup collider are turned off, so an enemy's weapon
            // cannot be picked up or seen lying on the floor.
            oW.transform.GetChild(0).GetComponent<SpriteRenderer>().enabled = false;
            oW.GetComponent<SphereCollider>().enabled = false;
            // The held sprite index comes from the first two characters of the instance name,
            // minus 1. For example, a name starting "03" selects spritesWeapon[2].
            oW.transform.parent.GetChild(0).GetChild(3).GetComponent<SpriteRenderer>().sprite = spritesWeapon[int.Parse(oW.gameObject.name.Substring(0, 2)) - 1];

            // Here -sin·(-1.2) is +1.2·sin, so the spawner sits 1.2 units along the enemy's
            // forward, the direction EnemyIA fires.
            oW.GetComponent<Weapon>().ContructSpawner(new Vector3(-Mathf.Sin(enemies[i].transform.eulerAngles.y / Mathf.Rad2Deg) * -1.2f, 0, -Mathf.Cos(enemies[i].transform.eulerAngles.y / Mathf.Rad2Deg) * -1.2f));

        }
        SkinCharacter(player);
        for (int i = 0; i < spawnweapon.Length; i++)
        {
            SpawnRandom(spawnweapon[i]);
        }
    }
    private void Start()
    {
        hud.SetActive(true);
        Destroy(this.gameObject);
    }
    // Update is called once per frame
    void Update()
    {


    }
}
