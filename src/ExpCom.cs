using UnityEngine;

/// <summary>
/// Fills a bar and a percent label with a player's progress toward the next level.
/// </summary>
public class ExpCom : MonoBehaviour
{
   public ExpCom()
    {

    }
    
    public void SetExp(Players player)
    {
        UISprite spriteTxt = transform.FindChild("sprite").gameObject.GetComponent<UISprite>();
        UILabel txt = transform.FindChild("expTxt").gameObject.GetComponent<UILabel>();
        int w = 158;

        int lvupExp = 0;
        // At level 99 there is no next level; dividing by the player's own exp (at least 1) shows a
        // full bar and avoids dividing by zero.
        if (player.level >= 99)
        {
            lvupExp = Mathf.Max(1, player.exp);
        }
        else
        {
            // The next level's exp is scaled by the star multiplier; for example 1000 × 1.5 gives
            // 1500.
            lvupExp = Mathf.RoundToInt(int.Parse(PlayerData.dataConfig.PlayerExp[(player.level + 1).ToString()].exp) * float.Parse(PlayerData.dataConfig.PlayerAbilityConf[player.star.ToString()].addExp));
        }
        // This is integer division, so CeilToInt rounds nothing away: 150 of 1000 gives 15.
        int num = Mathf.CeilToInt(100 * player.exp / lvupExp);

        w = w * num / 100;
        // The bar never goes narrower than 1 pixel, even at 0%.
        if(w <= 0)
        w = 1;
        spriteTxt.width = w;
        txt.text = num + "%";
    }
}
