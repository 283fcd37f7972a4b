/// <summary>
/// Stored under GuideModule.KeyGuideState; 6 or more means the guide is done.
/// </summary>
public enum GuideState
{
    Step0,
    Step1,
    Step2,
    Step3,
    Step4,
    Step5,
    FinishedStep,
}
