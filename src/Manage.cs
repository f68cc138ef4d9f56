/*
 * Runs a 60-second request timer, tracks lives, and owns the pool of deliverable furniture
 * collected by tag at start. When the timer runs out it resets, asks Ask for a new request, counts
 * a death and shows the sign for five seconds. Reaching TotalLifes deaths loads the game-over
 * scene. Ask calls restartClock and DeleteFurniture on each successful delivery.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Manage : MonoBehaviour
{
    private List<GameObject> furniture;
    public GameObject player;
    private float tiempo = 60f;
    private float leftTime;
    public GameObject Spice;
    public GameObject Sweet;
    public GameObject Bitter;
    public string GameOver;
    public Ask ask;
    public Sprite Life;
    public Sprite Death;
    public int TotalLifes;
    private int deaths;
    public GameObject lifePrefab;
    private GameObject[] LifesList;
    public GameObject Camera;
    public GameObject sign;
    public GameObject timeline;
    // Start is called before the first frame update
    void Start()
    {
        leftTime = tiempo;
        furniture = new List<GameObject>();
        GameObject[] furnitureList = GameObject.FindGameObjectsWithTag("Furniture");
        for(int i = 0; i < furnitureList.Length; i++)
        {
            furniture.Add(furnitureList[i]);
        }
        sign.SetActive(false);
        LifesList = new GameObject[TotalLifes];
        for(int i = 0; i < TotalLifes; i++)
        {
            // Life icons are placed one unit apart, starting 5 units right of and 4.5 units below
            // the camera, then parented to it so they move with the view.
            LifesList[i] = Instantiate(lifePrefab, new Vector3(this.Camera.transform.position.x + i + 5, this.Camera.transform.position.y - 4.5f, 4), Quaternion.identity);
            LifesList[i].GetComponent<SpriteRenderer>().sprite = Life;
            LifesList[i].transform.parent = this.Camera.transform;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (leftTime > 0)
        {
            leftTime -= Time.deltaTime;
        }
        else{
            leftTime = tiempo;
            ask.Reload();
            deaths++;
            StartCoroutine("displaySign");
        }

        // The timeline bar's x scale is the remaining fraction of the time, e.g. 30 of 60 seconds
        // left gives 0.5.
        timeline.transform.localScale = new Vector3(leftTime/tiempo, 1, 1);

        for (int i = 0; i < TotalLifes; i++)
        {
            // The first icons, up to the number of deaths, show Death; with TotalLifes 3 and one
            // death, icon 0 is Death and icons 1 and 2 stay Life.
            if (i< deaths)
                LifesList[i].GetComponent<SpriteRenderer>().sprite = Death;
            else
                LifesList[i].GetComponent<SpriteRenderer>().sprite = Life;
        }

        if(deaths >= TotalLifes)
        {
            SceneManager.LoadScene("GameOver");
        }
    }

    IEnumerator displaySign()
    {
        sign.SetActive(true);

        yield return new WaitForSeconds(5f);

        sign.SetActive(false);


    }

    /// <summary>
    /// Returns a sprite rather than an object, so requests are compared by sprite.
    /// Null once every piece has been delivered.
    /// </summary>
    public Sprite GetRandomFurniture()
    {
        if (furniture.Count == 0)
            return null;
        int rand = Random.Range(0, furniture.Count);
        return furniture[rand].GetComponent<SpriteRenderer>().sprite;

    }

    public void DeleteFurniture(GameObject busca)
    {
        // List.Remove drops the first matching entry and does nothing if the object is not in the
        // pool.
        furniture.Remove(busca);
    }
    
    public void restartClock()
    {
        leftTime = tiempo;
    }
}
