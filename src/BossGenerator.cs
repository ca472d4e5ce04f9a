/*
 * Runs a chain of boss rivals that the player overtakes one at a time during a race, starting from
 * a given place. The constructor sets how many traffic-density increases to skip and spawns the
 * first boss. Update runs each frame. It turns a nearby boss into a real car, spawns the next boss
 * once the current one is passed, and after the last boss starts the boss-beaten sequence. At most
 * two bosses exist at once: the one ahead and the one just passed, which is destroyed once it
 * falls far enough behind.
 */
using System; 
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BossGenerator
{
    RT_RaceController GC;
    RT_RaceUIController UIC;
    RoadController RC;
    List<BossInfo> Bosses;
    /// <summary>
    /// Count of bosses spawned so far, so the boss in play is Bosses[CurrentBossIndex - 1].
    /// </summary>
    int CurrentBossIndex;
    BossRaceInfo CurrentBoss;
    BossRaceInfo PreviousBoss;
    int StartPlace;
    /// <summary>
    /// Set once the final boss is passed, so the ending sequence starts only once.
    /// </summary>
    bool WhileBossBeatedScene;

    /// <summary>
    /// Number of upcoming traffic-density increases to skip, derived from _try_count.
    /// </summary>
    int SkipTrafficIncreasingLevelCount;
    public bool BossHasBeenBeated;
    public BossGenerator(int _place, List<BossInfo> _bosses, int _try_count, RoadController _rc)
    {
        RC = _rc; 
        GC = GameObject.FindObjectOfType<RT_RaceController>();
        UIC = RC.UIC;

        CurrentBossIndex = 0;
        Bosses = _bosses;

        Debug.Log("---_try_count " + _try_count);
        // Tries 1 to 4 skip one increase, 5 to 8 skip two, and 9 or more skip three; zero or
        // negative skips none.
        if (_try_count > 0)
        {
            if (_try_count < 5)
                SkipTrafficIncreasingLevelCount = 1;
            else if (_try_count < 9)
                SkipTrafficIncreasingLevelCount = 2;
            else
                SkipTrafficIncreasingLevelCount = 3;

            Debug.Log("---SkipTrafficIncreasingLevelCount " + SkipTrafficIncreasingLevelCount);
        }

        StartPlace = _place;
        GenerateNextBoss();
    }

    public int GetCurrentPlace()
    {
        // With StartPlace 10, the first boss (index 1) gives 10, and after two bosses are passed
        // (index 3) it gives 8.
        return StartPlace - (CurrentBossIndex-1);
    }

    public int GetOvertakedEnemiesCount()
    {
        return CurrentBossIndex - 1;
    }

    void GenerateNextBoss()
    {
        float CurrentZ = RC.CarTF.position.z;
        // Post-increment: CurrentOvertakeIndex is the number of bosses already overtaken and also
        // the list index of the new boss.
        int CurrentOvertakeIndex = CurrentBossIndex++;

        // Density rises at overtakes 2 and 4, then at every overtake from 6 on. For example, a
        // skip count of 2 uses up 2 and 4, so the first rise comes at 6.
        bool increase_actived = CurrentOvertakeIndex > 0 && ((CurrentOvertakeIndex < 6 && CurrentOvertakeIndex % 2 == 0) || CurrentOvertakeIndex >= 6);
        if (increase_actived)
        {
            if (SkipTrafficIncreasingLevelCount > 0)
            {
                SkipTrafficIncreasingLevelCount--;
                Debug.Log("SkipIncreasingDensityLevel" + SkipTrafficIncreasingLevelCount);
            }
            else
                TrafficController.Instance.IncreaseDensityDiffLevel();
        }

        if (TutorC.IsActive() && CurrentOvertakeIndex > 0)
            AnalyticsController.Instance.SendEvent("PS_TutorialEnemyOvertake_" + CurrentOvertakeIndex, true);

        if (CurrentOvertakeIndex == 1 && TutorC.IsATStage(TStageE.LearningInStoryRace))
            GC.TutorAfterFirstOvertake();

        // An empty Bosses list fails here during construction; Update checks Count before any
        // later call.
        BossInfo boss = Bosses[CurrentOvertakeIndex];
        // Drops the boss from two spawns ago, so only the just-passed boss and the new one remain.
        if (PreviousBoss != null)
        {
            PreviousBoss.Destroy();
            PreviousBoss = null;
        }
        PreviousBoss = CurrentBoss;
        CurrentBoss = new BossRaceInfo(boss, CurrentZ, RC.CarTF);
    }  
     
    public float GetNextBossDistance()
    {
        return CurrentBoss.CurrentZ - RC.CarTF.position.z;
    }

    public List<CarController> GetActiveBossObstacles()
    {
        List<CarController> list = new List<CarController>();
        if (CurrentBoss != null && CurrentBoss.RealCarMode && CurrentBoss.Controller != null)
            list.Add(CurrentBoss.Controller);
        if (PreviousBoss != null && PreviousBoss.RealCarMode && PreviousBoss.Controller != null)
            list.Add(PreviousBoss.Controller);

        return list;
    }

    public void Update()
    {
        if (CurrentBoss != null)
        {
            CurrentBoss.Update();
            float distance = CurrentBoss.CurrentZ - RC.CarTF.position.z;
            // Within 80 units ahead, the boss becomes a real car placed one rank above the player;
            // passing it by more than 3 units counts as an overtake.
            if (distance < 80)
            {
                if (!CurrentBoss.RealCarMode)
                    CurrentBoss.SwitchToRealCar(GetCurrentPlace() - 1);
                if (distance < -3)
                { 
                    if (CurrentBossIndex < Bosses.Count)
                    {
                        GenerateNextBoss();
                        // The rank passed here is the same value GetCurrentPlace returns.
                        GC.UpdateBossRankPosition(StartPlace - (CurrentBossIndex - 1), 10 - CurrentBossIndex);
                    }
                    else if (!WhileBossBeatedScene)
                    {
                        WhileBossBeatedScene = true;

                        UIC.HideNextBossInfo();
                        StoryDatabase db = GC.SD;

                        GC.CarC.SoundControl.SetPauseStateToAllAudioSources(true, true);
                        RT_MusicController.Instance.SetMusicVolume(Mathf.Min(SettingsController.Data.MusicVolume, 0.15f), 0);

                        // Story scenes are keyed by StartPlace - 10. When one exists, the race
                        // pauses until the scene ends, and the callback then starts the ending and
                        // resumes the race.
                        if (db.IsExistStorySceneForThisRace(StartPlace - 10, false))
                        {
                            GC.InternalPause();
                            db.MakeStoryScene(StartPlace - 10, false,
                                              ()=>{
                                                      GC.StartCoroutine(FinalBossBeated());
                                                      GC.InternalContinue();
                                                  });
                        }
                        else
                            GC.StartCoroutine(FinalBossBeated());
                    }
                }
            }

            // The lane and distance hint shows only while the boss is more than 60 units ahead; -1
            // with an empty string clears it.
            if (distance > 60)
                UIC.SetNextObjectInfo(CurrentBoss.Line, Localiz.Distance(distance));
            else
                UIC.SetNextObjectInfo(-1, String.Empty);
        }

        if (PreviousBoss != null)
        {
            PreviousBoss.Update(); 
            float distance = PreviousBoss.Controller.CarTF.position.z - RC.CarTF.position.z;
            // The passed boss is destroyed once it is 10 units behind the player.
            if (distance < -10)
            {
                PreviousBoss.Destroy();
                PreviousBoss = null;
            }
        }
    }

    IEnumerator FinalBossBeated()
    {  
        BossHasBeenBeated = true;

        // Slow motion at 0.05. WaitForSeconds counts scaled time, so multiplying by timeScale
        // makes the next two waits 0.15 and 0.4 real seconds.
        Time.timeScale = 0.05f;
        RT_RaceSoundController.Instance.PlayBossBeatClip(0);

        RC.CarC.GetInputC().EnableUncontrolableMode();
        UIC.HideCarBlock();
        UIC.ShowBossBeatedWindow(-1);

        yield return new WaitForSeconds(0.15f * Time.timeScale);

        TrafficController.Instance.DestroyAllTraffic();

        yield return new WaitForSeconds(0.4f * Time.timeScale);

        CurrentBoss.Controller.SetSpeed(25);

        // Normal speed resumes, so the remaining waits are plain seconds before the final window
        // opens and the result is sent.
        Time.timeScale = 1;
        RC.FreezeCamera();

        RC.SetGlobalReflectionBoxFreezed();

        yield return new WaitForSeconds(1f);

        yield return new WaitForSeconds(1f);

        RT_RaceSoundController.Instance.PlayBossBeatClip(1);
        UIC.CloseBossBeatedWindow();

        yield return new WaitForSeconds(0.3f);

        GC.ShowFinalWindow(false);
        GC.SendBossBeatedResult();

        yield return null;
    } 
}
