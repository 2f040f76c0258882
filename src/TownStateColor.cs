/*
 * Colours a settlement's map sprite from Player.player.settlements[settlementId], once in Start.
 * Defeated takes priority over locked, and a settlement that is unlocked and not defeated keeps
 * the sprite's own colour.
 */
using UnityEngine;

public class TownStateColor : MonoBehaviour
{
    private SpriteRenderer spriteRenderer;
    public int settlementId;
    public Color defeated = Color.black;
    public Color locked = Color.red;

    // Start is called before the first frame update
    void Start()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();

        if (Player.player.settlements[settlementId].defeated)
        {
            spriteRenderer.color = defeated;
        } else if (!Player.player.settlements[settlementId].unlocked)
        {
            spriteRenderer.color = locked;
        }
    }

   
}
