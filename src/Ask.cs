/*
 * Shows a furniture request and an ingredient reward on two child sprite renderers, and refills
 * either one each frame once it is cleared. On a matching delivery it removes the furniture and
 * releases the reward ingredient. CheckSprites is where deliveries arrive, Reload swaps both for
 * fresh picks, and Manage supplies and tracks the furniture pool.
 */
using System.Collections.Generic;
using UnityEngine;


public class Ask : MonoBehaviour
{
    public Manage Manager;
    private GameObject ingredient;
    private SpriteRenderer Furniture;
    public Grab Grabbing;
    public List<GameObject> ingList;

    // Start is called before the first frame update
    void Start()
    {
        
        // Child 1 shows the requested furniture sprite and child 0 the offered ingredient sprite.
        // ingList must be non-empty here, because RandomIngrediente indexes it without a check.
        Furniture = transform.GetChild(1).GetComponent<SpriteRenderer>();
        ingredient = RandomIngrediente();
        transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = ingredient.GetComponent<SpriteRenderer>().sprite;

    }

    // Update is called once per frame
    void Update()
    {
        // A null sprite means no request is open. GetRandomFurniture keeps returning null once the
        // pool is empty, so this check runs again every frame.
        if(Furniture.sprite == null)
        {
            Furniture.sprite = Manager.GetRandomFurniture();
        }
        if (ingredient == null && ingList.Count > 0)
        {
            ingredient = RandomIngrediente();
            transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = ingredient.GetComponent<SpriteRenderer>().sprite;
        }else if(ingList.Count == 0)
        {
            transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = null;
        }
    }

    public void CheckSprites(Sprite nuevo)
    {

        if(nuevo == Furniture.sprite)
        {
            Manager.restartClock();
            GameObject objeto = Grabbing.getGrabbed();
            Manager.DeleteFurniture(objeto);
            Furniture.sprite = null;
            Grabbing.GiveFurniture();
            Destroy(objeto);
            if (ingredient == null)
                return;
            ingredient.SetActive(true);
            // The released ingredient is placed at a fixed world position and removed from
            // ingList, so it is never offered again.
            ingredient.transform.position = new Vector3(5.86f, -0.25f, 0);
            ingList.Remove(ingredient);
            ingredient = null;
        }
    }

    public void Reload()
    {
        Furniture.sprite = Manager.GetRandomFurniture();
        if (ingList.Count > 0)
        {
            ingredient = RandomIngrediente();
            transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = ingredient.GetComponent<SpriteRenderer>().sprite;
        }else if(ingList.Count == 0)
        {
            transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = null;
        }
    }

    private GameObject RandomIngrediente()
    {
        int rand = Random.Range(0, ingList.Count);
        return ingList[rand];
    }
}
