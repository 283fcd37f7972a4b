/*
 * Passes once the current module, read as a GuideModule, reports that it has finished.
 */
using UnityEngine;

public class GuideToHallTS : TransitionBase
{
    public override bool CheckCondition()
    {
        GuideModule lModule = MCurrentModule as GuideModule;
        if (lModule != null && lModule.MModuleFinished)
        {
            return true;
        }
        return false;
    }
}
