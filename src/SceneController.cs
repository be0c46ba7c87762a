/*
 * Loads the scene with the given name, replacing the current one.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneController : MonoBehaviour {

    public void GoTo(string name)
    {
        SceneManager.LoadScene(name);
    }
}
