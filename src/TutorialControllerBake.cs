/// <summary>
/// The tutorial of the oven kitchens (restaurants 1 and 3): baking on level 0, Tut_Dressing on
/// the dressing level. Its callers set stepID before Dish1Cooked and Dish2Cooked.
/// </summary>
public class TutorialControllerBake : TutorialController {

    public enum TutorialType { Tut_Bake, Tut_Dressing }

    public TutorialType tutorialType = TutorialType.Tut_Bake;

    protected override void Awake() {
        if (LevelsController.selectedLevel == GameData.unlockMainDishDressing1AtLevel) {
            tutorialType = TutorialType.Tut_Dressing;
        }
        base.Awake();
    }
}
