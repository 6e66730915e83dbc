/// <summary>
/// Moves and hits like a red bullet; only its tag differs, so the sword cannot cut it.
/// </summary>
public class BulletMovementPurple : BulletMovement
{
}
