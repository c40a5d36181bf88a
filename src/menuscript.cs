/*
 * Loads the scene named by scenename on any frame when Z is pressed.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class menuscript : MonoBehaviour
{
    public string scenename;
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Z))
        {
            SceneManager.LoadScene(scenename);
        }
    }
}
