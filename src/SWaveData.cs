/// <summary>
/// Serializable pair of a wave type and number, both ints.
/// </summary>
[System.Serializable]
public struct SWaveData
{
	public int type;
	public int no;
}
