/*
 * Passes once the init module has finished and IsFirstLaunch returns anything other than 1.
 */
using UnityEngine;

public class InitToGuideTS : TransitionBase
{
    public override bool CheckCondition()
    {
        InitModule lModule = MCurrentModule as InitModule;
        if (lModule.MModuleFinished && AppMain.Instance.IsFirstLaunch() != 1)
        {
            return true;
        }
        return false;
    }
}
