/*
 * Shows at screen centre the mean of per-frame rates (timeScale/deltaTime) over each
 * updateInterval; e.g. 30 frames at 1/60 s sum to 1800, giving 60.00.
 */
using UnityEngine;

public class FPSDispaley : MonoBehaviour {
    float timeleft;
    float accum = 0;
    int frames = 0;
    float fps;
    public float updateInterval = 0.5f;

    void Start() {
        timeleft = updateInterval;
        frames = 0;
    }

    void Update() {
        frames++;
        timeleft -= Time.deltaTime;
        accum += Time.timeScale / Time.deltaTime;
        if (timeleft <= 0.0) {
            fps = accum / frames;
            timeleft = updateInterval;
            accum = 0;
            frames = 0;
        }
    }

    void OnGUI() {
        GUI.Label(new Rect(Screen.width / 2, Screen.height / 2, 100, 30), fps.ToString("f2"));
    }
}
