/// <summary>
/// 待機 (harp): a ranged idle, as the archer's.
/// </summary>
public class HarpStateIdle : ArcherStateIdle
{
}
