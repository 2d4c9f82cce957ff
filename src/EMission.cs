/// <summary>
/// Mission identifiers; only eREVIEW is defined, with value 1, so zero has no name.
/// </summary>
public enum EMission
{
	eREVIEW = 1
}
