/// <summary>
/// Easing of an enemy's step between tiles.
/// </summary>
public enum EEase
{
	None,
	In,
	Out,
}
