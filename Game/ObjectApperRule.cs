/*
 * Distance-driven spawn rule. Each ProcessRule call compares the GameFieldBase distance with the
 * last spawn plus the current delayMilage draw, and it calls addNewObject at a random point in
 * positionFrame once that gap is passed while curCount is below maxCount. External calls to
 * ObjectAdded and ObjectRemoved keep curCount, and attached RuleChange objects run on every active
 * pass.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObjectApperRule
{
    public bool enabled = true;
    public float enableDelayMilage = -1f;
    public RandomRange delayMilage;
    public Rect[] positionFrame;
    public delegate GameObject AddNewObject(Vector3 newPosition, int param);
    public AddNewObject addNewObject;
    public int addNewObjectParam;
    public LevelController.LVL_OBJECT_TYPES curLVL_OBJECT_TYPES;
    public int maxCount = 1;
    public int curCount = 0;
    public float lastObjectCreationMilage;
    public GameObject dependencyObject;
    public bool isDeleteWithDepObj;
    private List<RuleChange> ruleChanges = new List<RuleChange>();
    public float objectCreatedMilage = -1;

    public void Init()
    {
       // Shifts the first delay down by minValue: with a range of 100 to 300 and a draw of 250,
       // the first spawn needs only 150.
       delayMilage.getNextValue();
        delayMilage.curValue -= delayMilage.minValue;
    }

    public void ProcessRule()
    {
        if (!enabled)
        {
            return;
        }
            
        if (isDeleteWithDepObj && dependencyObject == null || maxCount <= 0)
        {
            return;
        }

        // -1 means there is no enable delay. With objectCreatedMilage 500 and enableDelayMilage
        // 200, the rule waits until the distance passes 700.
        if (enableDelayMilage != -1 && objectCreatedMilage + enableDelayMilage >= GameFieldBase.getInstance().GetDistance())
        {
            return;
        }

        // This runs once, because enableDelayMilage is reset to -1 right after, so the rule
        // changes start their timers at the moment the rule becomes active.
        if (enableDelayMilage != -1 && ruleChanges != null)
        {
            for (int i = 0; i < ruleChanges.Count; i++)
            {		
                ruleChanges[i].Init();
            }
        }

        enableDelayMilage = -1;

        if (ruleChanges != null)
        {
            for (int i = 0; i < ruleChanges.Count; i++)
            {
                ruleChanges[i].ProcessRuleChange();
            }
        }

        // At the cap, the last-creation distance keeps moving, so after ObjectRemoved the next
        // spawn still waits a full delay.
        if (curCount >= maxCount)
        {
            lastObjectCreationMilage = GameFieldBase.getInstance().GetDistance();
            return;
        }

        if (lastObjectCreationMilage + delayMilage.curValue >= GameFieldBase.getInstance().GetDistance())
        {
            return;
        }

        Vector3 newPosition = Vector3.zero;
        if (positionFrame != null)
        {
            newPosition = LevelHelper.GetRndPoint(positionFrame, 180);
        }
        // The result is ignored and curCount is not raised here, so ObjectAdded must be called for
        // the cap to hold. Without positionFrame the object is placed at Vector3.zero.
        addNewObject(newPosition, this.addNewObjectParam);
        lastObjectCreationMilage = GameFieldBase.getInstance().GetDistance();
        delayMilage.getNextValue();
    }

    public void ObjectAdded()
    {
        this.curCount++;
    }

    public void ObjectRemoved()
    {
        this.curCount--;
    }

    public void AddRuleChange(string name, RuleChange.RuleChangeDelegate ruleChangeFunction, RandomRange _frequency)
    {
        RuleChange newRuleChange = new RuleChange(name, this, ruleChangeFunction, _frequency);
        ruleChanges.Add(newRuleChange);
    }

    public void RemoveRuleChange(string name)
    {
        // Removes only the first match. The break ends the loop before the changed list is
        // enumerated again, which would throw.
        foreach (RuleChange curRuleChange in ruleChanges)
        {
            if (curRuleChange.name == name)
            {
                ruleChanges.Remove(curRuleChange);
                break;
            }
        }
    }

}
