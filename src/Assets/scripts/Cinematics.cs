/*
 * Drives the opening and ending sequences. Start triggers the intro animation and schedules HaHack
 * after 28 seconds, which clears RunningIntro and fades the black overlay out. GameEnding fades
 * the overlay in and marks RunningEnding for other scripts to read.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Cinematics : MonoBehaviour {
    private float currentFade;
    public float FadeSpeed;
    private bool fading;
    public Image BlackSquare;
    public bool RunningIntro = true;
    public bool RunningEnding;
    private Animator IntroAnimator;
    // Start is called before the first frame update
    void Start() {
        IntroAnimator = GameObject.Find("IntroObjects").GetComponent<Animator>();
        GameOpening();
    }

    // Update is called once per frame
    void Update() {
        if (fading) {
            currentFade += FadeSpeed * Time.deltaTime;
            // Mathf.Lerp clamps its factor, so alpha goes from 1 at currentFade 0 to 0 at
            // currentFade 1, and any overshoot holds the end value.
            BlackSquare.color = new Color(0f, 0f, 0f, Mathf.Lerp(1, 0, currentFade));
            if (currentFade > 1 || currentFade < 0) {
                fading = false;
                print("stopping the fade");
            }

        }
    }

    public void GameOpening() {
        RunningIntro = true;
        // Invoke looks the method up by its name, so renaming HaHack would stop the intro from
        // ending.
        Invoke("HaHack", 28f);
        IntroAnimator.SetTrigger("Intro");
    }

    public void GameEnding() {
        print("We are ending the game");
        RunningEnding = true;
        FadeToBlack(false);
    }
    public void GoToCredits() {
        SceneManager.LoadScene("Credits");
    }

    private void HaHack() {
        RunningIntro = false;
        FadeToBlack(true);
    }

    private void FadeToBlack(bool doIFade) {
        fading = true;
        if (doIFade == true) {
            FadeSpeed = Mathf.Abs(FadeSpeed);
            currentFade = 0f;
        } else if (!doIFade) {
            FadeSpeed = Mathf.Abs(FadeSpeed) * -1;
            currentFade = 1;
        }
    }
}
