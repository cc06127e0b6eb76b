/// <summary>
/// Game-wide constants.
/// </summary>
public class GameMacro
{
    /// <summary>
    /// Reward kinds as RewardData shows them: 3 is a plain item (icon, name and count).
    /// </summary>
    public enum TyDefine
    {
        Reward_Item = 3,
    }
}
