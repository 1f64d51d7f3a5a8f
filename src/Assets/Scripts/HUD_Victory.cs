/*
 * Updates the end-of-level panels and the weapon HUD every frame. The player is searched for again
 * each frame, so its destruction is noticed. BackMenu and Restart reload scenes.
 */
using UnityEngine;
using UnityEngine.UI;

public class HUD_Victory : MonoBehaviour
{
        public GameObject game_over;
        public GameObject victory;
        public GameObject hud;
        GameObject[] enemies;
        GameObject player;
        // Start is called before the first frame update
        void Start()
        {
             player = GameObject.FindGameObjectWithTag("Player");
        }

        // Update is called once per frame
        void Update()
        {
            player = GameObject.FindGameObjectWithTag("Player");
            // Victory needs no objects tagged Enemy and a living player. With the player gone,
            // only game over shows.
            if ((GameObject.FindGameObjectsWithTag("Enemy").Length == 0) && player != null)
            {
                victory.SetActive(true);

        }
            if (player == null)
            {
                game_over.SetActive(true);
            }
        if (player && player.GetComponent<StuffPlayer>().Weapon != null)
        {
            Debug.Log(player.GetComponent<StuffPlayer>().Weapon.name);
            // The HUD shows two lines: the held weapon's object name and its Armor value, which
            // Weapon decreases once per shot.
            hud.GetComponent<Text>().text = player.GetComponent<StuffPlayer>().Weapon.name + "\n" + player.GetComponent<StuffPlayer>().Weapon.GetComponent<Weapon>().Armor;
        }
        else if (player) hud.GetComponent<Text>().text = "No Weapon\n-";
    }
        public void BackMenu()
        {
            Application.LoadLevel("Menu");
        }
        public void Restart()
        {
            Application.LoadLevel(Application.loadedLevel);
        }
}
