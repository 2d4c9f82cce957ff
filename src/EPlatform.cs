/// <summary>
/// Platforms; eUNKNOWN is zero and so is the default, followed by iOS, Android and PC.
/// </summary>
public enum EPlatform
{
	eUNKNOWN,
	eIOS,
	eANDROID,
	ePC
}
