/*
 * Wraps a Clock in a Unity component. StartTimer or SetTimer starts the clock and raises startup,
 * and the next Update clears starting, starts the clock again and ticks it every frame after that.
 * isReady turns true from that frame on. SetTimer needs a clock made by Start or StartTimer first.
 */
using UnityEngine;

public class Timer : MonoBehaviour
{
    private Clock clock;

    public GUIStyle TimerStyle;

    public Vector2 size;

    public Texture bild;

    private bool startup = false;

    private bool starting = true;


    private void Awake()
    {

    }

    private void Start()
    {
        // A clock that StartTimer or SetTimer made before Start is kept.
        if (clock == null)
        {
            clock = new Clock();
        }
    }

    public bool isReady()
    {
        return !starting;
    }

    private void Update()
    {
        if (starting)
        {
            if (startup)
            {
                starting = false;
                startup = false;
                clock.StartClock();
            }
        }
        // Runs in the same frame that starting is cleared, so the first tick is not delayed.
        if(!starting)
            clock.Tick();
       
    }




    public void SetTimer(int minutes, int seconds)
    {
        clock.Set(minutes, seconds);
        StartTimer();
    }


    public void StartTimer()
    {
        if (clock == null)
        {
            clock = new Clock();

            // A clock made here counts from zero.
            clock.Set(0,0);
        }
        clock.StartClock();
        startup = true;
    }

    public string getTimeFormated()
    {
        return clock.getTimeFormated();
    }

    public void StopTimer()
    {
        clock.StopClock();
    }


    public int getTime()
    {
        return clock.getTimeInSeconds();
    }
}
