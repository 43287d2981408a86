/// <summary>
/// The club crest of a side in the match header: the same crest as TeamLogoAdapter.
/// </summary>
public class TeamLogoAdapterGame : TeamLogoAdapter {
}
