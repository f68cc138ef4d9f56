/*
 * While Fire1 is pressed, picks up a touched Furniture or Ingredient object by parenting it to
 * this object's parent, and drops it on the next separate press. isClic latches each press so that
 * one press cannot both grab and drop; it clears only when Fire1 reads zero. Ask and Bake call
 * GiveFurniture to take the held object away.
 */
using UnityEngine;

public class Grab : MonoBehaviour
{
    private GameObject grabbed;
    private bool isGrabbing;
    private float radius;
    private float angle;
    public bool isClic = false;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetAxis("Fire1") == 0)
            isClic = false;
        if (Input.GetAxis("Fire1") != 0 && isGrabbing && isClic == false)
        {
            isClic = true;
            isGrabbing = false;
            grabbed.transform.parent = null;
            grabbed = null;
            this.transform.parent.GetComponent<Animator>().SetBool("Hands", isGrabbing);
        }
        if(isGrabbing == true)
        {
            // While an object is held, its world rotation is reset to zero each frame so it stays
            // upright whatever its parent does.
            grabbed.transform.rotation = Quaternion.AngleAxis(0, Vector3.forward);

        }
    }
    void OnTriggerStay2D(Collider2D collision)
    {
        if (Input.GetAxis("Fire1") != 0 && isGrabbing == false)
        if(collision.transform.tag == "Furniture" || collision.transform.tag == "Ingredient")
        {
            if(isClic == false)
            {
                isGrabbing = true;
                grabbed = collision.gameObject;
                this.transform.parent.GetComponent<Animator>().SetBool("Hands", isGrabbing);

                grabbed.transform.parent = this.transform.parent;
                isClic = true; 
            }
        }
    }

    public void GiveFurniture()
    {
        // Setting isClic stops a Fire1 press that is still held from grabbing again at once. Call
        // this only while an object is held, since grabbed is used directly.
        isClic = true;
        isGrabbing = false;
        grabbed.transform.parent = null;
        grabbed = null;
        this.transform.parent.GetComponent<Animator>().SetBool("Hands", false);
    }
    public GameObject getGrabbed()
    {
        return grabbed;
    }

    public Sprite GrabbedSprite()
    {
        if(isGrabbing)
            return grabbed.GetComponent<SpriteRenderer>().sprite;

        return null;
    }
}
