/*
 * Holds the time and line limits for each level in two parallel 40-entry tables, read through the
 * shared instance.
 */
using UnityEngine;

public class LevelLimits : MonoBehaviour {

    private int[] timeLimits = new int[]{ 5, 5, 5, 5, 10, 10, 10, 10, 10, 10, 15, 10, 10, 10, 70, 20, 100, 50, 50, 70, 30, 40, 40, 40, 70, 30, 70, 30, 20, 10, 50, 70, 70, 20, 50, 40, 40, 40, 70, 20 };
    private int[] lineLimits = new int[] { 1, 2, 2, 1, 2, 3, 1, 1, 3, 2, 5, 2, 3, 2, 7, 3, 13, 8, 5, 12, 6, 5, 10, 5, 10, 6, 10, 10, 5, 3, 10, 15, 11, 2, 12, 7, 6, 6, 15, 3 };

    public static LevelLimits instance;

    void Awake() {
        if(instance == null) {
            instance = this;
        }
    }

    /// <summary>
    /// The index is zero-based. Index 0 gives a time limit of 5 and a line limit of 1. Indexes past
    /// 39 throw.
    /// </summary>
    public int getTimeLimit(int index) {
        return timeLimits[index];
    }

    public int getLineLimit(int index) {
        return lineLimits[index];
    }

}
