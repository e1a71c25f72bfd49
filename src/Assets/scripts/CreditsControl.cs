/*
 * On the credits screen, Escape quits the application and Space reloads the driving scene to play
 * again.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class CreditsControl : MonoBehaviour
{
    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape)) {
            Application.Quit();
        }
        if (Input.GetKeyDown(KeyCode.Space)) {
            SceneManager.LoadScene("DrivingScene");
        }
    }
}
