/*
 * Usable only when every assigned sensor reports true. Null entries are skipped, so an empty or
 * all-null list allows use.
 */
using System.Collections.Generic;
using SGoap;
using UnityEngine;

public class SensorUsableEvaluator : CodyBasicUsableEvaluator
{
    [SerializeField]
    List<AIBasicSensor> sensors;

    public override bool Evaluate(IContext context)
    {
        foreach (var sensor in sensors)
        {
            if (sensor == null)
            {
                continue;
            }

            if (!sensor.Value)
            {
                return false;
            }
        }

        return true;
    }
}
