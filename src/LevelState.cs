/// <summary>
/// Names the four states of a level: running, paused, won and lost.
/// </summary>
public enum LevelState {
	Running,
	Paused,
	Won,
	Lost
}
