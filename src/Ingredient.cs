using UnityEngine;

/// <summary>
/// Starts hidden until a delivery releases it and hands itself to the oven on contact.
/// </summary>
public class Ingredient : MonoBehaviour
{
    private GameObject Oven;
    public GameObject Familiar;
    // Start is called before the first frame update
    void Start()
    {
        // Looks up the oven by object name, so renaming that object breaks delivery.
        Oven = GameObject.Find("estufa_apagada");
        // Done after the lookup, since a disabled object still keeps its reference.
        this.gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if(collision.gameObject == Oven)
        {
            Debug.Log("microhornito");
            Oven.GetComponent<Bake>().RecieveIngredient(this.gameObject);
        }
            
    }
}
