/// <summary>
/// 待機 (rod): a ranged idle, as the archer's: it attacks from its own zone.
/// </summary>
public class MagicianStateIdle : ArcherStateIdle
{
}
