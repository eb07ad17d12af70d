/*
 * Supplies two fixed platform name strings, "android" and "win", with no runtime detection.
 */
using UnityEngine;

public class platform   {

    public static string platformString
    {
        get
        {
            return "android";
        }
    }
    public static string platformStringInEditor
    {
        get
        {
            return "win";
        }
    }
}
