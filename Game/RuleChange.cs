/*
 * Distance-timed modifier owned by an ObjectApperRule. ProcessRuleChange passes itself to
 * ruleChangeFunction, letting it reach objectApperRule, once the distance since the last run
 * exceeds the current frequencyMilage draw, and then it draws the next interval.
 */
using UnityEngine;

public class RuleChange
{
    public delegate bool RuleChangeDelegate(RuleChange targetRuleChange);
    public RuleChangeDelegate ruleChangeFunction;
    public ObjectApperRule objectApperRule;
    public string name;
    public RandomRange frequencyMilage;
    /// <summary>
    /// Stays -1 until Init stamps the current distance.
    /// </summary>
    float lastProcessionMilage = -1;

    public RuleChange(string _name, ObjectApperRule _objectApperRule, RuleChangeDelegate _ruleChangeFunction, RandomRange _frequencyMilage )
    {
        objectApperRule = _objectApperRule; ruleChangeFunction = _ruleChangeFunction; name = _name; frequencyMilage = _frequencyMilage;
    }

    public void Init()
    {
        lastProcessionMilage = GameFieldBase.getInstance().GetDistance();
    }

    public void ProcessRuleChange()
    {
        if (lastProcessionMilage + frequencyMilage.curValue >= GameFieldBase.getInstance().GetDistance())
        {
            return;
        }
        // The delegate's bool result is ignored.
        ruleChangeFunction(this);
        frequencyMilage.getNextValue();
        lastProcessionMilage = GameFieldBase.getInstance().GetDistance();

    }



}
