/*
 * Simulates tuning the radio. The scroll wheel moves CurrentFrequency, the nearest main station
 * becomes EventController.CurrentStation, and its distance from the dial drives static, station
 * volume and the static light. CheckMainStations plays the current clip while the dial is within
 * the threshold and pauses it outside. When a clip finishes, it asks the station for its next clip
 * and then stays silent for DeadAirTime unless the player changes station. Secondary stations only
 * fade in and out and never advance the story.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class RadioAdjusting : MonoBehaviour {
    public EventController events;
    public float MinStationFrequency = 100.2f;
    public float MaxStationFrequency = 175.4f;
    public float AdjustmentSpeed = 1;
    public float FrequencyStationThreshold = 10;
    public float CurrentFrequency;
    private float _degreesToFrequency;

    public Text FrequencyIndicationText;

    public AudioSource StaticSounds;
    public AudioSource StationSounds;
    public float MaxStaticVolume = 0.6f;
    private bool isListening;

    //dead air stuff
    public float DeadAirTime = 15f;
    private float deadAirTimer;
    private bool DeadAirOn;
    public SecondaryStation[] SecondaryStations;

    //light adjusting over time
    public AnimationCurve RadioVolumeCurve;
    public Light RadioStaticLight;
    public AnimationCurve StaticLightCurve;
    public float staticIncreaseFactor = 2;
    private float staticTimer;
    void Start() {
        events = GameObject.Find("GameController").GetComponent<EventController>();
        FrequencyIndicationText.text = CurrentFrequency.ToString();
        events.CurrentStation = 0;
    }

    // Update is called once per frame
    void Update() {
        if (events.EndGame) {
            return;
        }
        if (Input.GetAxisRaw("Mouse ScrollWheel") != 0f && !events.cinematics.RunningIntro) {
            CurrentFrequency += AdjustmentSpeed * Time.deltaTime * Input.GetAxisRaw("Mouse ScrollWheel");
            // The value is clamped to the band and then rounded to one decimal, so 120.437 becomes
            // 120.4.
            CurrentFrequency = Mathf.Clamp(CurrentFrequency, MinStationFrequency, MaxStationFrequency);
            CurrentFrequency = (float)Math.Round(CurrentFrequency, 1);

            FrequencyIndicationText.text = CurrentFrequency.ToString();
        }

        bool switchedStation = false;
        for (int i = 0; i < events.Stations.Length; i++) {
            if ( i == events.CurrentStation) {
                continue;
            }
            // The comparison reads CurrentStation as it changes inside the loop, and a tie also
            // switches. With stations at 110 and 150 and the dial at 140, station 0 is 30 away and
            // station 1 is 10 away, so station 1 is chosen.
            if ( Mathf.Abs(CurrentFrequency - events.Stations[i].Frequency) <= Mathf.Abs(CurrentFrequency - events.Stations[events.CurrentStation].Frequency)) {
                switchedStation = true;
                print("changing station");
                // Clearing isListening makes CheckMainStations load the new station's clip.
                isListening = false;
                events.CurrentStation = i;
            }
        }

        _degreesToFrequency = Mathf.Abs(CurrentFrequency - events.Stations[events.CurrentStation].Frequency);

        CheckSecondaryStations();
        // Secondary stations run first, so when both are in range the main station's static volume
        // and light overwrite theirs.
        LerpMainSounds();

        if (DeadAirOn) {
            deadAirTimer += Time.deltaTime;
            // While dead air lasts, the clip check is skipped, and a station switch ends it at
            // once.
            if (!switchedStation && deadAirTimer < DeadAirTime) {
                return;

            } else {
                DeadAirOn = false;
                deadAirTimer = 0;
            }

        }
        CheckMainStations();
        
            
        
        
    }

    /// <summary>
    /// Checks to see if a station can be played or needs to be paused
    /// </summary>
    private void CheckMainStations() {
        // Nothing is played, paused or advanced while an event-end prompt waits for the robot to
        // run it.
        if (events.WaitTillQuestionAsk) {
            return;
        }
        if (_degreesToFrequency <= FrequencyStationThreshold) {
            if (!isListening) {
                StationSounds.clip = events.Stations[events.CurrentStation].EventClips[events.currentEvent].EventClipSeries[events.Stations[events.CurrentStation].CurrentClipNum].ClipToPlay;
                isListening = true;
                StationSounds.Play();
            }
        } else if (isListening) {
            StationSounds.Pause();
            StationSounds.volume = 0;
            isListening = false;
        }
        // if the current station stops playing we move on to the next clip
        if (!StationSounds.isPlaying && isListening) {
            events.Stations[events.CurrentStation].NextClip();
            isListening = false;
            DeadAirOn = true;
        }

    }

    /// <summary>
    /// Adjusts the sounds of the main radio station
    /// </summary>
    private void LerpMainSounds() {
        if (_degreesToFrequency <= FrequencyStationThreshold) {
            // The factor is 0 on the exact frequency and 1 at the threshold. With threshold 10 and
            // a distance of 2.5 it is 0.25, so static is 0.15 at the default 0.6 maximum.
            float LerpFactor = Mathf.InverseLerp(0, FrequencyStationThreshold, _degreesToFrequency);
            StaticSounds.volume = Mathf.Lerp(0, MaxStaticVolume, LerpFactor);
            StationSounds.volume = RadioVolumeCurve.Evaluate(LerpFactor);
            UpdateStaticLight(LerpFactor);
        }
    }

    private void CheckSecondaryStations() {
        foreach (SecondaryStation station in SecondaryStations) {
            float degree = Mathf.Abs(CurrentFrequency - station.Frequency);
            if (degree <= FrequencyStationThreshold) {
                float LerpFactor = Mathf.InverseLerp(0, FrequencyStationThreshold, degree);
                StaticSounds.volume = Mathf.Lerp(0, MaxStaticVolume, LerpFactor);
                station.StationAudio.volume = Mathf.Lerp(1, 0, LerpFactor);
                UpdateStaticLight(LerpFactor);
            } else {
                station.StationAudio.volume = 0;
            }
        }
    }

    private void UpdateStaticLight(float lerpLight) {
        staticTimer += Time.deltaTime;
        // staticTimer grows on every call, possibly twice a frame. The range scales from 1x on the
        // frequency up to staticIncreaseFactor at the threshold edge.
        RadioStaticLight.range = StaticLightCurve.Evaluate(staticTimer) * Mathf.Lerp(1, staticIncreaseFactor, lerpLight);

    }
}
[System.Serializable]
public class SecondaryStation {
    public float Frequency;
    public AudioSource StationAudio;
}
