/*
 * Shows the screen reached after finishing a world: it fills in the title, the hint award and the
 * next world's character and name, plays an entrance animation, and may open the rating prompt.
 * The navigation scene data is the level to play next. Start derives the finished world from the
 * level before it, and NavigateForward checks achievements, fades out and passes the same level on
 * to the game scene. When the scene is opened directly in the editor with no scene data, it falls
 * back to the first two worlds and shows debug buttons.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Words.Extensions;

public class WorldFinishedController : MonoBehaviour {

	public Text ScreenTitleText;
	public Text HintsText;
	public Text CompletedText;
	public Image AwardImage;
	public Text AwardText;

	public Button DebugButton;
	public Button ParticlesButton;

	public Image Ribbon;
	public Button ContinueButton;
	public Text ContinueButtonText;

	public ParticleController Confetti;

	bool _testingMode;

	// Use this for initialization
	void Awake () {
		// Testing mode means the scene was started in the editor without navigation, so there is
		// no level to read.
		_testingMode = Application.isEditor && NavigationService.Instance.SceneData == null;

		DebugButton.gameObject.SetActive (_testingMode);
		ParticlesButton.gameObject.SetActive (_testingMode);
	}

	void Start () {
		Models.World finishedWorld, nextWorld;
		if (_testingMode) {
			finishedWorld = GameConfigLoader.Instance.Config.Worlds [0];
			nextWorld = GameConfigLoader.Instance.Config.Worlds [1];

		} else {
			var level = NavigationService.Instance.SceneData as Models.Level;
			var previousLevel = level.PreviousLevel();
			finishedWorld = GameConfigLoader.Instance.Config.Worlds [previousLevel.World];
			// After the last world nextWorld is null, and Populate then leaves the award image and
			// text as they were set in the scene.
			var nextWorldIndex = previousLevel.World + 1;
			if (nextWorldIndex < GameConfigLoader.Instance.Config.Worlds.Length) {
				nextWorld = GameConfigLoader.Instance.Config.Worlds [nextWorldIndex];
			}
			else {
				nextWorld = null;
			}

		}

		Populate (finishedWorld, nextWorld);
		Animate ();
		FeedbackService.ShowRatingPopup ();
	}

	void Populate(Models.World finishedWorld, Models.World nextWorld) {
		var awardSpritePath = string.Format("Images/World{0:00}/award", finishedWorld.Index);
		var awardSprite = Resources.Load<Sprite> (awardSpritePath);

		ScreenTitleText.text = SmartLocalization.LanguageManager.Instance.GetTextValue ("Finish.WellDone");

		if (finishedWorld.HintsAward > 0) {
			HintsText.enabled = true;
			// The hints line is shown only when the world grants hints, and the count fills the
			// localized format's first placeholder.
			HintsText.text = string.Format(SmartLocalization.LanguageManager.Instance.GetTextValue ("Finish.Hints"), finishedWorld.HintsAward);
		} else {
			HintsText.enabled = false;
		}
		CompletedText.fontSize = ScreenTitleText.fontSize;
		CompletedText.text = SmartLocalization.LanguageManager.Instance.GetTextValue ("Finish.Unlocked");

		if (nextWorld != null) {
			var awardSpriteName = nextWorld.TerrySprite;
			AwardImage.sprite = AtlasSprites.Instance.GetSprite (awardSpriteName);
			AwardImage.SetNativeSize ();

			AwardText.text = nextWorld.Name;
		}


		ContinueButtonText.text = SmartLocalization.LanguageManager.Instance.GetTextValue ("Finish.Continue");
	}

	void Animate() {
		var buttonText = ContinueButton.GetComponentInChildren<Text> ();

		var sequence = DOTween.Sequence ();
		// Each From tween starts its target at scale 0, or fully transparent, and plays back to
		// its current value. Append runs these steps one after another, and Join runs the button
		// text alongside the button image.
		sequence.Append (ScreenTitleText.transform.DOScale (0f, 0.2f).From ());
		sequence.Append (CompletedText.transform.DOScale (0f, 0.2f).From ());
		sequence.Append (Ribbon.transform.DOScale (0f, 0.4f).From ().SetEase (Ease.OutBack).OnComplete(() => {
			SoundManager.Instance.Play (GameSounds.WorldFinished);
			Confetti.Burst ();
		}));
		sequence.Append (HintsText.transform.DOScale (0f, 0.5f).From ().SetEase (Ease.OutBack).SetDelay (0.5f));
		sequence.Append (ContinueButton.image.DOColor (ContinueButton.image.color.Fade(0f), 0.5f).From ());
		sequence.Join (buttonText.DOColor (buttonText.color.Fade(0f), 0.5f).From ());
		sequence.Play ();
	}



	public void NavigateForward() {

		AchievementService.tryToReward ();

		StartCoroutine (WaitAndChangeScene ());
	}

	IEnumerator WaitAndChangeScene() {
		yield return new WaitForSeconds (0.2f);
		// The scene changes 0.4 s after the tap, 0.2 s after the fade starts. This step needs a
		// scene object named Fade that has a Fading component.
		var fader = GameObject.Find ("Fade").GetComponent<Fading> ();
		fader.BeginFade (1);

		yield return new WaitForSeconds (0.2f);
		var nextLevel = NavigationService.Instance.SceneData as Models.Level;
		NavigationService.Instance.NavigateTo (Models.GameScene.GameScene, nextLevel);
	}
}
