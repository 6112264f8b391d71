/*
 * When activate is called, gives the splatter a random sprite and a colour taken from the player's
 * current skin.
 */
using UnityEngine;

public class Splatter : BaseBehavior
{    
    public SpriteRenderer spriteRenderer;
    public Sprite[] spriteList; 
    public Color[] colorList;
    public Color[] smallColorList;
    public Color[] largeColorList;
	
	public void activate()  {
		spriteRenderer.sprite = spriteList [BetterRandom.between (0, spriteList.Length - 1)];
        // Skin info is looked up on every call, so a skin change takes effect at the next
        // activation.
        var info = SausageRun.Data.SkinData.Instance.GetInfo(Singleton<Player>.Instance.skinType);
        spriteRenderer.color = info.SplatterColor.Get(Singleton<Player>.Instance.playerType);
	}
}
