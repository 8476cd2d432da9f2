/*
 * Takes a screenshot every shotRate seconds while takeShots is set. Each file name combines the
 * month, day, hour, minute and second with a per-session counter. Start chooses a save path by
 * platform; on any platform other than the Windows player or the macOS editor the path is null and
 * no capture is ever scheduled.
 */
using System;
using UnityEngine;

public class OtterScreenshotter : MonoBehaviour
{
    public bool takeShots = true;
    public float shotRate = 10;
    private int sessionCount = 0;
    private string filePath;

    void Start()
    {
        Debug.Log("Screenshotter is on.");
        if(Application.platform == RuntimePlatform.WindowsPlayer)
        {
            filePath = "C:\\Users\\AlraRio\\Desktop\\Bugshots\\";
        }
        else if(Application.platform == RuntimePlatform.OSXEditor)
        {
            filePath = "MAC";
        }
        else
        {
            filePath = null;
        }
        if(filePath != null)
        {
            // shotRate is read only here, so changing it later does not change the interval.
            InvokeRepeating("TakeScreenshot", shotRate, shotRate);
        }
    }
    void TakeScreenshot()
    {
        // takeShots is checked on every tick, so clearing it pauses captures without stopping the
        // timer.
        if(takeShots)
        {
            string month = DateTime.Now.Month.ToString();
            string day = DateTime.Now.Day.ToString();
            string hour = DateTime.Now.Hour.ToString();
            string min = DateTime.Now.Minute.ToString();
            string sec = DateTime.Now.Second.ToString();
            string timestamp = string.Format("M{0}_D{1}_H{2}_M{3}_S{4}", month, day, hour, min, sec);
            // The time fields are not zero-padded, so minute 7 appears as M7. sessionCount starts
            // at 0 and rises only when a shot is taken.
            ScreenCapture.CaptureScreenshot(string.Format("{0}{1}_SHOT{2}.png", filePath, timestamp, sessionCount));
            sessionCount++;
        }
    }
}
