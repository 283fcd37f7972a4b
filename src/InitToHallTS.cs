/*
 * Passes once the init module has finished and IsFirstLaunch returns exactly 1, the opposite of
 * InitToGuideTS.
 */
using UnityEngine;

public class InitToHallTS : TransitionBase
{
    public override bool CheckCondition()
    {
        InitModule lModule = MCurrentModule as InitModule;
        if (lModule.MModuleFinished && AppMain.Instance.IsFirstLaunch()==1)
        {
            return true;
        }
        return false;
    }
}
