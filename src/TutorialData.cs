/*
 * Serializable tutorial progress of the profile: whether it is finished, running, and at which stage.
 */
using System;

[Serializable]
public class TutorialData
{
    public bool TutorialHasBeenCompleted;
    public bool TutorialIsActive;
    public TStageE CurrentTutorialStage;
}
