/*
 * Inspector data: a radio clip and the questions the robot gets once it ends.
 */
using UnityEngine;

[System.Serializable]
public class RadioEventClip
{
    public AudioClip ClipToPlay;
    public RobotQuestion[] Questions;

}
[System.Serializable]
public class RobotQuestion {
    public string Question;
    public string Answer;
}
