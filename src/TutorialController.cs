using UnityEngine;

/// <summary>
/// The kitchen tutorial on the object tagged "tutorialManager". It runs on level 0 and on the level
/// that unlocks the first main-dish dressing; the kitchen's handlers move it on with the player's
/// actions. Each step shows its own hint object; the stove highlights point at the first and second
/// stove.
/// </summary>
public class TutorialController : MonoBehaviour {

    public bool isTutorialActive;
    public int stepID;
    public GameObject[] stepHints;
    public GameObject[] stoveHighlights;
    public GameObject sideOrderHint;

    protected virtual void Awake() {
        isTutorialActive = LevelsController.selectedLevel == 0
            || LevelsController.selectedLevel == GameData.unlockMainDishDressing1AtLevel;
        // Step 1 points at the first station; the handlers count on from there.
        stepID = 1;
        if (isTutorialActive) {
            RunBasicTutorialWithStepID(stepID);
        }
    }

    public void PropogateToNextStep() {
        stepID++;
    }

    public void RunBasicTutorialWithStepID(int id) {
        ShowOnly(stepHints, id);
        ShowOnly(stoveHighlights, -1);
    }

    public void HighLight1stStove() {
        ShowOnly(stepHints, -1);
        ShowOnly(stoveHighlights, 0);
    }

    public void HighLight2ndStove() {
        ShowOnly(stepHints, -1);
        ShowOnly(stoveHighlights, 1);
    }

    /// <summary>
    /// Shows the hint of the step the caller left in stepID.
    /// </summary>
    public virtual void Dish1Cooked() {
        RunBasicTutorialWithStepID(stepID);
    }

    public void Dish2Cooked() {
        RunBasicTutorialWithStepID(stepID);
    }

    public void FinishTutorialSteps() {
        isTutorialActive = false;
        ShowOnly(stepHints, -1);
        ShowOnly(stoveHighlights, -1);
    }

    public void StopSideOrderTutorial() {
        if (sideOrderHint != null) {
            sideOrderHint.SetActive(false);
        }
    }

    static void ShowOnly(GameObject[] hints, int index) {
        if (hints == null) {
            return;
        }
        for (int i = 0; i < hints.Length; i++) {
            if (hints[i] != null) {
                hints[i].SetActive(i == index);
            }
        }
    }
}
