/*
 * Tracks which story event the radio stations are playing. A station's NextClip calls EventEnd
 * after the last clip of its series. EventEnd either parks a matching RobotPrompt in
 * EndEventPrompt and sets WaitTillQuestionAsk, or advances currentEvent. The robot later runs that
 * prompt, and its RunPrompt calls EventEnd again to clear the wait and advance.
 */
using UnityEngine;

public class EventController : MonoBehaviour {
    public int currentEvent = 0;
    public RobotBrain RobotBrain;
    public RadioStation[] Stations;
    [HideInInspector]
    public int CurrentStation;
    public RobotPrompt[] EventPrompts;
    [HideInInspector]
    public bool EndGame;
    [HideInInspector]
    public Cinematics cinematics;

    [HideInInspector]
    public bool WaitTillQuestionAsk;
    [HideInInspector]
    public RobotPrompt EndEventPrompt;

    public void EventEnd() {
        Debug.Log("End of the event!");
        // The event count comes from station 0, so every station needs at least that many
        // EventClips entries.
        if (currentEvent < Stations[0].EventClips.Length) {
            if (!WaitTillQuestionAsk) {
                foreach (RobotPrompt prompt in EventPrompts) {
                    // Only the first prompt whose EventEndNumber matches is used, and returning
                    // here leaves currentEvent unchanged until the second call.
                    if (prompt.EventEndNumber == currentEvent) {
                        EndEventPrompt = prompt;
                        WaitTillQuestionAsk = true;
                        return;
                    }
                }
            } else {
                WaitTillQuestionAsk = false;
            }

            currentEvent++;

            foreach(RadioStation station in Stations) {
                station.CurrentClipNum = 0;
            }
            // For example, with three events, leaving event 2 makes currentEvent 3 and sets
            // EndGame.
            if (currentEvent >= Stations[0].EventClips.Length) {
                EndGame = true;
            }
        }
        
    }
    void Awake() {
        RobotBrain = GameObject.Find("Robot").GetComponent<RobotBrain>();

        cinematics = gameObject.GetComponent<Cinematics>();
        // Awake runs before any Start, so each station has its controller before RadioAdjusting
        // plays it.
        foreach (RadioStation station in Stations) {
            station.SetController(this);
        }
    }
}
[System.Serializable]
public class RobotPrompt {
    public int EventEndNumber;
    public string PromptString;
    public RobotQuestion[] ResponseAndAnswer;
}
[System.Serializable]
public class RadioStation {
    private EventController events;
    public string StationName;
    public float Frequency;
    public EventClips[] EventClips;
    [HideInInspector]
    public int CurrentClipNum = 0;


    public void SetController(EventController controller) {
        Debug.Log("Setting the event controller to " + controller.gameObject.name);
        events = controller;
    }

    public void NextClip() {
        // Hands the robot the questions of the clip that just ended, before the index moves on.
        if (EventClips[events.currentEvent].EventClipSeries[CurrentClipNum].Questions.Length > 0) {
            events.RobotBrain.SetQuestions(EventClips[events.currentEvent].EventClipSeries[CurrentClipNum].Questions);
        }
        //make sure that we have enough clips in the series to move on to the next clip. If we do not we go to the next event
        if (CurrentClipNum < EventClips[events.currentEvent].EventClipSeries.Length - 1) {
            CurrentClipNum++;
        } else {
            Debug.Log("Moving on to the next event");
            events.EventEnd();
        }
        
    }
}
[System.Serializable]
public class EventClips {
    public RadioEventClip[] EventClipSeries;

    
}
