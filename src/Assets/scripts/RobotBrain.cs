/*
 * Runs the robot passenger. It holds the questions the player may ask and shows them as a menu
 * that frees the cursor. It types out the chosen answer one character at a time and turns its head
 * toward the player while looked at. After an answer finishes, it runs any pending event-end
 * prompt from EventController, and if the ending cinematic has begun it loads the credits.
 */
using UnityEngine;
using UnityEngine.UI;

public class RobotBrain : MonoBehaviour {
    
    private bool askingQuestion;

    public EventController events;
    public RobotQuestion[] CurrentQuestions;
    public RobotQuestion[] StartingQuestions;
    //show the answer
    public Text Response;
    public Text[] QuestionTexts;

    private bool Responding;
    private int typeProgress;
    private float typeTimer;
    public float TypeWriterSpeed = 0.1f;
    public float ResponseScreenTime = 5;
    private string CurrentAnswerString;
    private float responseTimer;
    //head turn right to face player
    public float LookAngle = -75;
    private float currentLookLerp;
    public float LookSpeed = 2f;
    private bool lookingToPlayer;
    //head turn sounds
    public AudioClip HeadTurnTo;
    public AudioClip HeadTurnAway;
    private AudioSource HeadAudio;


    public bool AskingQuestion {
        get { return askingQuestion; }
    }
    public Transform Head;
    // Start is called before the first frame update
    void Start() {
        CurrentQuestions = StartingQuestions;
        HeadAudio = GetComponentInChildren<AudioSource>();
        events = GameObject.Find("GameController").GetComponent<EventController>();
    }

    // Update is called once per frame
    void Update() {
        if (Responding) {
            UpdateType();
        }

        // currentLookLerp is not clamped, but Mathf.Lerp clamps its factor, so an overshoot of one
        // step has no effect.
        if (lookingToPlayer && currentLookLerp < 1) {
            currentLookLerp += LookSpeed * Time.deltaTime;
        } else if (currentLookLerp > 0 && !lookingToPlayer) {
            currentLookLerp -= LookSpeed * Time.deltaTime;
        }
        // Sets an absolute world rotation: with LookAngle -75 the head goes from 180 degrees at
        // rest to 105 degrees when fully turned.
        Head.transform.rotation = Quaternion.AngleAxis(Mathf.Lerp(0, LookAngle, currentLookLerp) + 180, Vector3.up);
    }

    public void SetQuestions(RobotQuestion[] QuestionsToSet) {
        // New questions are ignored while the menu is open.
        if (!askingQuestion) {
            CurrentQuestions = QuestionsToSet;
        }
         
    }

    public void ShowQuestions() {
        if(CurrentQuestions.Length == 0) {
            return;
        }
        askingQuestion = true;
        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = true;
        // QuestionTexts must have at least as many boxes as there are questions, and extra boxes
        // stay as they were.
        for(int i = 0; i < CurrentQuestions.Length; i++) {
            QuestionTexts[i].transform.parent.gameObject.SetActive(true);
            QuestionTexts[i].text = CurrentQuestions[i].Question;

        }
    }

    public void AskQuestion(int QuestionAsked) {

        foreach(Text questionbox in QuestionTexts) {
            questionbox.transform.parent.gameObject.SetActive(false);
        }
        
        CurrentAnswerString = CurrentQuestions[QuestionAsked].Answer;
        askingQuestion = false;
        Responding = true;
        Response.transform.parent.gameObject.SetActive(true);
        typeProgress = 0;
        // Clearing the questions hides the robot hint in PlayerController until new questions are
        // set.
        CurrentQuestions = new RobotQuestion[0];
        // On the last event, the answer starts the fade to black, and UpdateType loads the credits
        // once this answer has been shown.
        if (events.EndGame) {
            
            events.cinematics.GameEnding();
        }
    }

    public void LookSwitch(bool switchTo) {
        if (switchTo != lookingToPlayer) {
            lookingToPlayer = switchTo;
            if (switchTo == true) {
                HeadAudio.clip = HeadTurnTo;
            } else {
                HeadAudio.clip = HeadTurnAway;
            }
            HeadAudio.Play();
        }
    }
    private void UpdateType() {
        // The whole answer stays up for ResponseScreenTime before the box hides.
        if (typeProgress >= CurrentAnswerString.Length) {
            if (responseTimer >= ResponseScreenTime) {
                responseTimer = 0f;
                Response.text = string.Empty;
                Response.transform.parent.gameObject.SetActive(false);
                Responding = false;
                if (events.WaitTillQuestionAsk) {
                    
                    RunPrompt(events.EndEventPrompt);
                }
                if (events.cinematics.RunningEnding) {
                    events.cinematics.GoToCredits();
                }
            } else {
                responseTimer += Time.deltaTime;
            }
            return;
        }
        // Types one character per TypeWriterSpeed plus a frame, so a 5-character answer at 0.1
        // takes about half a second.
        if (typeTimer <= TypeWriterSpeed) {
            typeTimer += Time.deltaTime;
            return;
        }
        typeTimer = 0;
        typeProgress += 1;
        
        string textUpdate = CurrentAnswerString.Substring(0, typeProgress);
        Response.text = textUpdate;
    }

    public void RunPrompt(RobotPrompt prompt) {
        Responding = true;
        CurrentAnswerString = prompt.PromptString;
        CurrentQuestions = prompt.ResponseAndAnswer;
        Response.transform.parent.gameObject.SetActive(true);
        typeProgress = 0;
        // EventEnd now finds WaitTillQuestionAsk set, clears it and advances the event, while the
        // prompt's questions become the next menu.
        events.EventEnd();
    }
}
