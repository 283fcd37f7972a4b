/*
 * Static string keys naming plugin buffering, completion and eye-module selection.
 */
using UnityEngine;


public class GlobalEventList  {

    public static string PluginEvent_Buffering = "PluginEvent_Buffering";
    public static string PluginEvent_Completion = "PluginEvent_Completion";
    public static string SelectEyeModule = "select_eye_module";
    
}
