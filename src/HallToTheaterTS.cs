/*
 * Fires when the hall module holds a theater request, and SetVar copies that request into MParam0.
 */
using UnityEngine;

public class HallToTheaterTS : TransitionBase
{
    public override bool CheckCondition()
    {
        HallModule lModule = MCurrentModule as HallModule;
        if (lModule.MGoToTheaterParam != null)
        {
            return true;
        }
        return false;
    }

    public override void SetVar()
    {
        HallModule lModule = MCurrentModule as HallModule;
        MParam0 = lModule.MGoToTheaterParam;
    }
}
