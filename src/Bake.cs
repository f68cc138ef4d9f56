/*
 * Collects ingredients that share the same Familiar in the oven, and after three it reveals that
 * Familiar and empties the oven. Three completed families load the credits scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Bake : MonoBehaviour
{
    public Sprite TurnedOn;
    public Sprite TurnedOff;


    public int count = 0;
    private GameObject[] ings;
    private int familyCount = 0;
    public Grab grab;
    // Start is called before the first frame update
    void Start()
    {
        ings = new GameObject[3];
    }

    // Update is called once per frame
    void Update()
    {
        // Example: the third matching ingredient sets count to 3, so the next frame activates the
        // first ingredient's Familiar, resets count and raises familyCount.
        if(count == 3)
        {
            ings[0].GetComponent<Ingredient>().Familiar.gameObject.SetActive(true);
            for(int i = 0; i < 3; i++)
            {
                ings[i] = null;
            }
            familyCount++;
            count = 0;
            if (familyCount >= 3)
            {
                SceneManager.LoadScene("Creditos");
            }

            this.GetComponent<SpriteRenderer>().sprite = TurnedOff;
        }
    }

    public void RecieveIngredient(GameObject newIng)
    {
        if(count < 3)
        {
            for (int i = 0; i < 3; i++)
            {
                // An ingredient is accepted when the oven is empty or its Familiar matches the
                // first stored one; otherwise it is ignored and stays active.
                if (ings[0] == null || newIng.GetComponent<Ingredient>().Familiar.gameObject == ings[0].GetComponent<Ingredient>().Familiar.gameObject)
                {
                    if (ings[0] == null)
                    {
                        this.GetComponent<SpriteRenderer>().sprite = TurnedOn;
                    }
                    ings[i] = newIng;
                    newIng.SetActive(false);
                    count++;
                    grab.GiveFurniture();
                    break;
                }
            }
        }
        
    }
}
