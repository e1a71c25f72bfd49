/*
 * Handles the first-person seat: mouse look, relocking the cursor once the robot's question menu
 * closes, and a raycast each frame along the camera's view. The raycast toggles the robot and
 * radio hint UI, opens questions on Fire1 and tells RobotBrain whether to turn its head toward the
 * player.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour
{
    public GameObject RobotLookUI;
    public GameObject RadioLookUI;
    private RobotBrain robotBrain;
    private Cinematics cinematics;
    public float LookSpeed = 5;
    public float MouseDead = 0.05f;
    public float YRotateLimit = 90;
    void Start() {
        robotBrain = GameObject.Find("Robot").GetComponent<RobotBrain>();
        cinematics = GameObject.Find("GameController").GetComponent<Cinematics>();
        Cursor.lockState = CursorLockMode.Locked;
    }

    // Update is called once per frame
    void Update()
    {
        // ShowQuestions unlocks the cursor, and it is locked again only once a question has been
        // picked.
        if (Cursor.lockState != CursorLockMode.Locked) {
            if (!robotBrain.AskingQuestion) {
                Cursor.lockState = CursorLockMode.Locked;
            }

        }

        UpdateRotation();

        RaycastHit hit;
        if(Physics.Raycast(transform.position, Camera.main.transform.forward, out hit, Mathf.Infinity)) {
            if(hit.collider.tag == "Robot") {
                // The hint and the click work only while the robot has questions, but the head
                // still turns whenever the robot is looked at.
                if (robotBrain.CurrentQuestions.Length > 0) {
                    if (Input.GetButtonDown("Fire1")) {
                        robotBrain.ShowQuestions();
                    }
                    RobotLookUI.SetActive(true);
                }
                robotBrain.LookSwitch(true);
                
            } else {
                robotBrain.LookSwitch(false);
                RobotLookUI.SetActive(false);
            }
            if (hit.collider.tag == "Radio") {
                RadioLookUI.SetActive(true);
            } else {
                RadioLookUI.SetActive(false);
            }
        } else {
            // A miss hides both hints but leaves the robot's head as it was.
            RobotLookUI.SetActive(false);
            RadioLookUI.SetActive(false);
        }
    }

    //setting the players rotation
    private void UpdateRotation() {
        // There is no looking around while the question menu is open or the intro runs.
        if (robotBrain.AskingQuestion || cinematics.RunningIntro) {
            return;
        }
        float xRot = 0;
        float yRot = 0;
        // X rotation with limiting angle
        if (Mathf.Abs(Input.GetAxis("Mouse X")) >= MouseDead) {
            xRot = Input.GetAxis("Mouse X") * LookSpeed * Time.deltaTime;
            // eulerAngles.y is in 0 to 360, so yaw is refused when the new angle falls between the
            // limit and 360 minus it: with 90, 85 + 10 = 95 is refused, while 350 + 5 = 355 is
            // allowed.
            if (transform.rotation.eulerAngles.y + xRot >= YRotateLimit) {
                if ((transform.rotation.eulerAngles.y + xRot) <= (360 - YRotateLimit)) {
                    xRot = 0;
                }
            }
        }
        //y rotation with no limiting angle
        if (Mathf.Abs(Input.GetAxis("Mouse Y")) >= MouseDead) {
            yRot = -Input.GetAxis("Mouse Y") * LookSpeed * Time.deltaTime;
        }

        transform.Rotate(Vector3.up, xRot);
        Camera.main.transform.Rotate(Vector3.right, yRot);


    }
}
