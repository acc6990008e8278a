/// <summary>
/// The tutorial of the stove kitchens (restaurants 0, 2 and 4). The scene sets the basic
/// tutorial's type; the dressing level runs Tut_Dressing.
/// </summary>
public class TutorialControllerCook : TutorialController {

    public enum TutorialType { Tut_Basic, Tut_Dressing, Tut_Dialog, TRADITIONAL }

    public TutorialType tutorialType = TutorialType.Tut_Basic;

    protected override void Awake() {
        if (LevelsController.selectedLevel == GameData.unlockMainDishDressing1AtLevel) {
            tutorialType = TutorialType.Tut_Dressing;
        }
        base.Awake();
    }

    /// <summary>
    /// The first dish is on its plate: step 7 points at the second station, so its next tap
    /// leads to the second stove at step 9.
    /// </summary>
    public override void Dish1Cooked() {
        stepID = 7;
        base.Dish1Cooked();
    }
}
