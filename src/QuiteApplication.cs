/*
 * Logs the quit, then closes the application through Unity's Application.Quit.
 */
using UnityEngine;

public class QuiteApplication
{
    public static void Quit()
    {
        SDebug.Log("Quit");
        Application.Quit();
    }
}
