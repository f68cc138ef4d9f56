using UnityEngine;

public class Eat : MonoBehaviour
{
    public Ask pregunta;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Only objects tagged Furniture are passed on to be checked against the request.
    /// </summary>
    void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.tag == "Furniture")
        {
            pregunta.CheckSprites(collision.GetComponent<SpriteRenderer>().sprite);
        }
    }
}
