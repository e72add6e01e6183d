/// <summary>
/// Steps of the interactive onboarding, declared in tutorial order: NextState adds 1.
/// </summary>
public enum OnboardingStep
{
	Prepare,
	FirstStep,
	MatchWrongWord,
	GetHelp,
	MatchCorrectWord,
	FinishTutorial
}
