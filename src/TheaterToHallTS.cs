/*
 * Passes as soon as the current module reports that it has finished, whatever its type.
 */
using UnityEngine;

public class TheaterToHallTS : TransitionBase
{
    public override bool CheckCondition()
    {
        if (MCurrentModule.MModuleFinished)
        {
            return true;
        }
        return false;
    }
}
