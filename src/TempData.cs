/// <summary>
/// Keeps matchNum, module and levelId, matching the same fields in FightReq.
/// </summary>
public class TempData
{
    public string matchNum;
    public int module;
    public int levelId;
}
