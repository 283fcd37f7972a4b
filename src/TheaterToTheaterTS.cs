/*
 * Lets the theater restart itself: it passes when the theater module holds a new theater request,
 * and SetVar hands that request on as MParam0.
 */
using UnityEngine;

public class TheaterToTheaterTS : TransitionBase
{
    public override bool CheckCondition()
    {
        TheaterModule lModule = MCurrentModule as TheaterModule;
        if (lModule.MGoToTheaterParam != null)
        {
            return true;
        }
        return false;
    }

    public override void SetVar()
    {
        TheaterModule lModule = MCurrentModule as TheaterModule;
        MParam0 = lModule.MGoToTheaterParam;
    }
}
