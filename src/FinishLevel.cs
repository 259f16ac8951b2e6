/*
 * Ends a level by taking a screenshot, stopping line drawing, storing the time and showing the
 * finish screen.
 */
using System.Collections;
using UnityEngine;

public class FinishLevel : MonoBehaviour {
    public static FinishLevel instance;

    void Awake() {
        if(instance == null) {
            instance = this;
        }
    }

    public void endGame(FinishStageUIController finishStageUI) {
        // Skips a new screenshot while one is still being made.
        if(!ScreenshotShareManager.isProcessing) {
            StartCoroutine(ScreenshotShareManager.instance.makeScreenshot());
        }

        Camera.main.GetComponent<LineDrawing>().enabled = false;
        // Cleared along with disabling LineDrawing so no half-drawn line keeps growing.
        LineDrawing.clickStarted = false;

        TimeSummaryTextManager.timeGained = TimeCounterTextManager.time;

        StartCoroutine(switchOnFinishStage(finishStageUI));
    }

    IEnumerator switchOnFinishStage(FinishStageUIController finishStageUI) {
        // The finish screen is shown only after the current frame has rendered.
        yield return new WaitForEndOfFrame();
        finishStageUI.switchOn();
    }
}
