/*
 * Holds one difficulty's tuning for RopeAI: seconds between decisions, the two height-ratio
 * thresholds for movement areas, the top of the rope-drop angle window, and a slow-down weight.
 */
using UnityEngine;

public class RopeAILevel
{
    public float DecisionFrequency ;
    public float SafetyAreaRatio;
    public float GroundRatio;
    public float DropRopeMaxAngle;
    public float SlowDownWeight;

    public RopeAILevel(float decisionFrequency, float safetyAreaRatio, float groundRatio, float dropRopeMaxAngle, float slowDownWeight)
    {
        DecisionFrequency = decisionFrequency;
        SafetyAreaRatio = safetyAreaRatio;
        GroundRatio = groundRatio;
        DropRopeMaxAngle = dropRopeMaxAngle;
        SlowDownWeight = slowDownWeight;
    }
}
