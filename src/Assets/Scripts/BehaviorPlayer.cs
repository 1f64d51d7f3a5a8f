/*
 * Drives the player from keyboard and mouse on every physics step. The player turns to face the
 * cursor on the ground plane, then receives at most one force for one of eight directions. Escape
 * returns to scene 0.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class BehaviorPlayer : MonoBehaviour
{
    public float speed;
    private Rigidbody rb;

    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody>();
    }
    void Detecte_Input()
    {

        Vector3 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        // Forward points from the cursor toward the player, so the player's -forward faces the
        // cursor. StuffPlayer and Weapon send throws and shots along -forward.
        Quaternion look = Quaternion.LookRotation(transform.position - mousePos, -Vector3.up);
        transform.rotation = look;
        // Only the yaw is kept, and angular velocity is cleared, so collisions cannot tilt or spin
        // the body away from the cursor.
        transform.eulerAngles = new Vector3(0, transform.eulerAngles.y, 0);
        rb.angularVelocity = Vector3.zero;

        // Diagonal pairs are tested before single keys, so each step adds one force at most. A
        // diagonal uses 0.8 per axis and a straight move uses 1.4. For example, speed 10 gives
        // (8,0,-8), about 11.3, against 14 straight.
        if ((Input.GetKey(KeyCode.DownArrow) || Input.GetKey(KeyCode.S)) && (Input.GetKey(KeyCode.RightArrow) || Input.GetKey(KeyCode.D)))
        {
            rb.AddForce(new Vector3(speed * 0.8f, 0, speed * -0.8f));
        }
        else if ((Input.GetKey(KeyCode.DownArrow) || Input.GetKey(KeyCode.S)) && (Input.GetKey(KeyCode.LeftArrow) || Input.GetKey(KeyCode.Q)))
        {
            rb.AddForce(new Vector3(speed * -0.8f, 0, speed * -0.8f));
        }
        else if ((Input.GetKey(KeyCode.UpArrow) || Input.GetKey(KeyCode.Z)) && (Input.GetKey(KeyCode.LeftArrow) || Input.GetKey(KeyCode.Q)))
        {
            rb.AddForce(new Vector3(speed * -0.8f, 0, speed * 0.8f));
        }
        else if ((Input.GetKey(KeyCode.UpArrow) || Input.GetKey(KeyCode.Z)) && (Input.GetKey(KeyCode.RightArrow) || Input.GetKey(KeyCode.D)))
        {
            rb.AddForce(new Vector3(speed * 0.8f, 0, speed * 0.8f));
        }
        else if (Input.GetKey(KeyCode.UpArrow) || Input.GetKey(KeyCode.Z))
        {
            rb.AddForce(new Vector3(0, 0, speed * 1.4f));
        }
        else if (Input.GetKey(KeyCode.DownArrow) || Input.GetKey(KeyCode.S))
        {
            rb.AddForce(new Vector3(0, 0, speed * -1.4f));
        }
        else if (Input.GetKey(KeyCode.LeftArrow) || Input.GetKey(KeyCode.Q))
        {
            rb.AddForce(new Vector3(speed * -1.4f, 0, 0));
        }
        else if (Input.GetKey(KeyCode.RightArrow) || Input.GetKey(KeyCode.D))
        {
            rb.AddForce(new Vector3(speed * 1.4f, 0, 0));  
        }


        if (Input.GetKey(KeyCode.Escape))
        {
            SceneManager.LoadScene(0);
        }

    }
    void FixedUpdate()
    {
        Detecte_Input();
    }
}
