/*
 * Sends game events to Unity Analytics as custom events. Each report method builds a fresh
 * parameter dictionary and passes it with a fixed event name to Analytics.CustomEvent. Other
 * scripts reach it through the static instance. The level-complete event instead puts the level
 * number into the event name.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;

public class AnalitycsManager : MonoBehaviour {

    public static AnalitycsManager instance;

    /// <summary>
    /// Only the first instance to wake becomes the shared instance; later copies stay alive but are
    /// never assigned.
    /// </summary>
    void Awake() {
        if(instance == null) {
            instance = this;
        }
    }

    public void reportCompleteLevelEvent(int level, int stars, float time, int lines) {
        // Each level gets its own event name. For example, level 3 reports "Level_Completed_3",
        // with stars, time and lines as parameters.
        string eventName = "Level_Completed_" + level;
        Dictionary<string, object> eventParameters = new Dictionary<string, object>();
        eventParameters.Add("stars", stars);
        eventParameters.Add("time", time);
        eventParameters.Add("lines", lines);
        Analytics.CustomEvent(eventName, eventParameters);
    }

    public void reportSocialButtonsClick(string site) {
        string eventName = "Social_Media";
        Dictionary<string, object> eventParameters = new Dictionary<string, object>();
        eventParameters.Add("site", site);
        Analytics.CustomEvent(eventName, eventParameters);
    }

    public void reportIAPStarted(string product) {
        string eventName = "IAP_Started";
        Dictionary<string, object> eventParameters = new Dictionary<string, object>();
        eventParameters.Add("product", product);
        Analytics.CustomEvent(eventName, eventParameters);
    }

    public void reportIAPPurchased(string product) {
        string eventName = "IAP_Purchased";
        Dictionary<string, object> eventParameters = new Dictionary<string, object>();
        eventParameters.Add("product", product);
        Analytics.CustomEvent(eventName, eventParameters);
    }

}
