/*
 * Logging helpers that write to the Unity console only while Config.DEBUG is true. Each helper
 * joins all of its arguments into one string, with a space after each, and can wrap that string in
 * a color tag or prefix it with the calling type.
 */
using System;
using System.Reflection;
using UnityEngine;
using System.Diagnostics;

public class AlreRix {
  private static bool DEBUG => Config.DEBUG;
  private static bool DEBUG_SHOW_CALLER = false;

  public static void Log(params object[] values) {
    if (!DEBUG) { return; }
    UnityEngine.Debug.Log(GetLogString(values));
  }
  public static void LogError(params object[] values) 
  {
      if (!DEBUG) { return; }
      UnityEngine.Debug.LogError(GetLogString(values));
  }
  public static void LogWarning(params object[] values) {
    if (!DEBUG) { return; }
    UnityEngine.Debug.LogWarning(GetLogString(values));
  }

  public static void LogWithColor(string color, params object[] values) {
    if (!DEBUG) { return; }
    UnityEngine.Debug.Log("<color=" + color + ">" + GetLogString(values) + "</color>");
  }

  private static string GetLogString(object[] values) {
    string result = string.Empty;
    foreach (var v in values) {
      try {
        result += ((v == null) ? "null" : v.ToString()) + " ";
      } catch(Exception) {
        result += v + " ";
      }
    }

    if (DEBUG_SHOW_CALLER) {
      // Frame 0 is GetLogString and frame 1 is the public helper, so frame 2 is the method that
      // called Log, LogError, LogWarning or LogWithColor.
      var sf = new StackFrame(2);
      result = "<b>" + sf.GetMethod().DeclaringType + ":</b> " + result;
    }

    return result;
  }
}
