/*
 * Moves the camera 10% of the remaining distance toward its target each frame. The target is a
 * fixed view while the player is left of x 9.13, and otherwise the player position clamped to x
 * 17.9 to 57.41604 and y -22 to 22.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Camera : MonoBehaviour
{
    public GameObject player;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if(player.transform.position.x < 9.13)
        {
            transform.position = Vector3.Lerp(transform.position, new Vector3(0.43f, 0f, transform.position.z),.1f);
        }
        else
        {
            Vector3 pos = player.transform.position;
            pos.x = Mathf.Clamp(pos.x, 17.9f, 57.41604f);
            pos.y = Mathf.Clamp(pos.y, -22, 22);
            transform.position = Vector3.Lerp(transform.position, new Vector3(pos.x, pos.y, transform.position.z), .1f);

        }
    }
}
