// Stand-in for Google Analytics v3 and Google Universal Analytics: both keep the hits they are given and
// send nothing.
using System.Collections.Generic;
using UnityEngine;

public class EventHitBuilder
{
    public string category;
    public EventHitBuilder SetEventCategory(string eventCategory) { category = eventCategory; return this; }
}

public class GoogleAnalyticsV3 : MonoBehaviour
{
    public readonly List<EventHitBuilder> events = new List<EventHitBuilder>();
    public void LogEvent(EventHitBuilder builder) { events.Add(builder); }
}

public class GoogleUniversalAnalytics
{
    public enum HitType { Event }
    public readonly List<string> sentHits = new List<string>();
    string hit;

    public void beginHit(HitType type) { hit = type.ToString(); }
    public void addEventCategory(string category) { hit += " category=" + category; }
    public void addEventAction(string action) { hit += " action=" + action; }
    public void addEventLabel(string label) { hit += " label=" + label; }
    public void addEventValue(int value) { hit += " value=" + value; }
    public void sendHit() { sentHits.Add(hit); }
}
