/*
 * Loads the scene with the given name, replacing the current one.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class cambio : MonoBehaviour
{
   public void load(string level)
    {
        SceneManager.LoadScene(level);
    }
}
