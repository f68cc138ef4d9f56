/*
 * Copies the facing flags that Walk sets on the same GameObject into Animator booleans each frame.
 * The facing bools always follow the flags. The Move bools follow them only while a movement axis
 * is non-zero and are all cleared otherwise, so an idle pose keeps its facing.
 */
using UnityEngine;

public class Estados : MonoBehaviour
{
    private Animator anim;
    private Walk walk;
    // Start is called before the first frame update
    void Start()
    {
        anim = GetComponent<Animator>();
        walk = GetComponent<Walk>();
    }

    // Update is called once per frame
    void Update()
    {
        if (walk.up)
            anim.SetBool("Up", true);
        else
            anim.SetBool("Up", false);
        if (walk.down)
            anim.SetBool("Down", true);
        else
            anim.SetBool("Down", false);
        if (walk.left)
            anim.SetBool("Left", true);
        else
            anim.SetBool("Left", false);
        if (walk.right)
            anim.SetBool("Right", true);
        else
            anim.SetBool("Right", false);

       // Any non-zero axis value, however small, counts as moving.
       if(Input.GetAxis("Horizontal") != 0 || Input.GetAxis("Vertical") != 0)
        {
            if (walk.up)
                anim.SetBool("MoveUp", true);
            else
                anim.SetBool("MoveUp", false);
            if (walk.down)
                anim.SetBool("MoveDown", true);
            else
                anim.SetBool("MoveDown", false);
            if (walk.left)
                anim.SetBool("MoveLeft", true);
            else
                anim.SetBool("MoveLeft", false);
            if (walk.right)
                anim.SetBool("MoveRight", true);
            else
                anim.SetBool("MoveRight", false);

        }else
        {
            anim.SetBool("MoveUp", false);
            anim.SetBool("MoveDown", false);
            anim.SetBool("MoveLeft", false);
            anim.SetBool("MoveRight", false);
        }
    }
}
