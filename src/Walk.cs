/*
 * Drives the player body from the movement axes each frame and sets one pair of facing flags for
 * Estados. It also keeps child 0 placed and rotated toward the movement direction.
 */
using UnityEngine;

public class Walk : MonoBehaviour
{
    private Rigidbody2D body;
    private Transform child;
    public float NormalSpeed;
    public float DashSpeed;
    private float speed;
    public bool up = false;
    public bool down = false;
    public bool right = false;
    public bool left = false;


    // Start is called before the first frame update
    void Start()
    {
        body = GetComponent<Rigidbody2D>();
        child = transform.GetChild(0);
        
    }

    // Update is called once per frame
    void Update()
    {
        float x = Input.GetAxis("Horizontal");
        float y = Input.GetAxis("Vertical");
        Vector2 velocity = Vector2.zero;

        if (Input.GetAxis("Fire2") != 0)
        {
            // Holding Fire2 scales DashSpeed by the axis value, so a partial press gives a partial
            // dash.
            speed = DashSpeed * Input.GetAxis("Fire2");
        }else
        {
            speed = NormalSpeed;
        }
        
        if(x != 0)
        {
            velocity.x = x * speed;
            if(x > 0)
            {
                right = true;
                left = false;
            }else
            {
                right = false;
                left = true;
            }
        }
        if(y != 0)
        {
            velocity.y = y * speed;
            if (y > 0)
            {
                up = true;
                down = false;
            }else
            {
                down = true;
                up = false;
            }
        }
        // Only the dominant axis keeps its flags; a tie, including no input at all, clears up and
        // down.
        if(Mathf.Abs(x) >= Mathf.Abs(y))
        {
            up = false;
            down = false;
        }else
        {
            right = false;
            left = false;
        }

        body.velocity = velocity;
        if(x != 0 || y != 0)
        {
            child.position = (Vector3)velocity.normalized * 1.5f + transform.position + Vector3.down;
            // 57.29583 converts radians to degrees. Atan covers only -90 to 90 degrees, so
            // leftward motion subtracts 180: velocity (-1, 0) gives -180. A zero x gives an
            // infinite ratio and so ±90.
            float ang = Mathf.Atan(velocity.y/velocity.x) * 57.29583f;
            ang = (velocity.x < 0)? ang - 180 : ang;
            child.rotation = Quaternion.AngleAxis(ang, Vector3.forward);
        }
      
    }
}
