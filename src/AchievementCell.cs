/*
 * Fills one UI cell with the title, description and sprite that AchievementModel gives for an
 * achievement, loading the sprite from Resources by its path.
 */
using UnityEngine;
using UnityEngine.UI;

public class AchievementCell : MonoBehaviour
{
    public Text Title;
    public Text Description;
    public Image Image;

    public void UpdateCell(AchievementEnum achievement)
    {
        Title.text = AchievementModel.TitleForAchievement(achievement);
        Description.text = AchievementModel.DescriptionForAchievement(achievement);
        Image.sprite = Resources.Load<Sprite>(AchievementModel.ImagePathForAchievement(achievement));
    }
}
