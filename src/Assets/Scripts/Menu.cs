using UnityEngine;

/// <summary>
/// Exactly one of the two panels is visible at a time.
/// </summary>
public class Menu : MonoBehaviour
{
    public GameObject PanelControls;
    public GameObject PanelChoice;
    // Start is called before the first frame update
    void Start()
    {
        PanelControls.SetActive(false);
        PanelChoice.SetActive(true);
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void StartLevel()
    {
        // The scene name must be in the build list.
        Application.LoadLevel("LevelUltime");
    }
    public void ExitGame()
    {
        Application.Quit();
    }
    public void Controls(bool toOpen)
    {
        PanelControls.SetActive(toOpen);
        PanelChoice.SetActive(!toOpen);
    }
}
