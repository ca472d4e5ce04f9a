/*
 * Builds a race score from forward distance times a multiplier, plus rising overtake bonuses;
 * Update must receive the car's z each frame.
 */
using System.Collections.Generic;
using UnityEngine;

public class RT_RaceScoreController
{
    float Score;
    float DistanceMultiplier;
    float TaskMultiplier;
    float TotalMultiplier;

    float StartCarZ;
    float LastFrameCarZ;
    float LastOvertakeBonus;
    float LastOvertakeTimer;

    public RT_RaceScoreController()
    {
        Score = 0;
        DistanceMultiplier = 1;
        TaskMultiplier = 0;
        TotalMultiplier = DistanceMultiplier + TaskMultiplier;

        StartCarZ = -1;
        LastFrameCarZ = -1;
        LastOvertakeBonus = 0;
        LastOvertakeTimer = 0;
    }

    public void Update(float _car_z)
    {
        // -1 marks that no frame has been seen yet; the first call only records the start and adds
        // nothing.
        if (StartCarZ == -1)
        {
            StartCarZ = _car_z;
            LastFrameCarZ = _car_z;
        }

        float deltaZ = _car_z - LastFrameCarZ;
        float currentOffset = _car_z - StartCarZ;

        LastFrameCarZ = _car_z;
        // Uses the multiplier from the previous frame, which is recomputed below, so task changes
        // take effect from the next frame.
        Score += deltaZ * TotalMultiplier;
        // Adds 0.1 per 1000 units travelled; for example, 2000 units gives 1.2.
        DistanceMultiplier = 1f + ((currentOffset / 1000f) * 0.1f);
        TotalMultiplier = DistanceMultiplier + TaskMultiplier;

        if (LastOvertakeTimer > 0)
        {
            LastOvertakeTimer -= Time.deltaTime;
            if (LastOvertakeTimer <= 0)
            {
                LastOvertakeTimer = 0;
                LastOvertakeBonus = 0;
            }
        }
    }

    public float OvertakeHandler()
    {
        // Each overtake within 5 seconds of the last adds 30 more to the bonus: 30, 60 and so on
        // up to 180, then 210 is capped at 200.
        LastOvertakeTimer = 5f;
        LastOvertakeBonus += 30f;
        if (LastOvertakeBonus > 200)
            LastOvertakeBonus = 200;

        Score += LastOvertakeBonus;
        return LastOvertakeBonus;
    }

    public void IncreaseTaskMultiplier()
    {
        TaskMultiplier += 0.25f;
    }

    public void ClearTaskMultiplier()
    {
        TaskMultiplier = 0;
    }

    public int GetCurrentScore()
    {
        return Mathf.RoundToInt(Score);
    }

    /// <summary>
    /// Returns, in order, the rounded score and the total, distance and task multipliers, each
    /// multiplier with two decimals.
    /// </summary>
    public string[] GetScoreAndMultipliersInfo()
    {
        List<string> list = new List<string>();

        list.Add(Mathf.RoundToInt(Score).ToString());
        list.Add(TotalMultiplier.ToString("0.00"));
        list.Add(DistanceMultiplier.ToString("0.00"));
        list.Add(TaskMultiplier.ToString("0.00"));

        return list.ToArray();
    }
}
