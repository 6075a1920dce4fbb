/// <summary>
/// The exploding knight's behaviour; the game only switches it off on earlier knights.
/// </summary>
public class KnightExplode : KnightBehavior {
}
