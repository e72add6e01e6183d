/// <summary>
/// The scene controller that MatchWord and FailWord report to.
/// </summary>
public interface IGameEventsResponder
{
	void OnFailedMatch(string word);
	void OnAllWordsMatched();
}
