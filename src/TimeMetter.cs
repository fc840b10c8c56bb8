/*
 * Measures elapsed wall-clock time between a Start call and a Finish call and stores the
 * difference in Result.
 */
using System;

public static class TimeMetter
{
    static DateTime Started;
    static DateTime Finished;

    public static TimeSpan Result;

    public static void Start()
    {
        Started = DateTime.Now;
    }

    public static void Finish()
    {
        Finished = DateTime.Now;
        Result = Finished - Started;
    }
}
