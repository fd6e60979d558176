// Stand-in for the Google Analytics plug-in: each hit is printed as one line instead of sent.
using System;

public class GoogleAnalytics
{
    public static readonly GoogleAnalytics Instance = new GoogleAnalytics();

    public void LogScreen(string title) { Console.WriteLine("Analytics screen " + title); }

    public void LogEvent(string category, string action, string label, long value)
    {
        Console.WriteLine("Analytics event " + category + " / " + action + " / " + label + " / " + value);
    }
}
