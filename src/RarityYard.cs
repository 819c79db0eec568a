/*
 * Shows a card's rarity sprite: Normal hides it, and any other rarity enables it with the atlas
 * name from RareAtlasSpriteName.
 */
using UnityEngine;

public class RarityYard : MonoBehaviour
{
    public UISprite raritySprite;
    public Brinotor.CardBase.Rarity base_rarity = Brinotor.CardBase.Rarity.Normal;


    public void SetRarity(Brinotor.CardBase.Rarity rarity)
    {
        base_rarity = rarity;

        if (rarity == Brinotor.CardBase.Rarity.Normal)
        {
            raritySprite.enabled = false;
        }
        else
        {
            raritySprite.enabled = true;
            raritySprite.spriteName = Brinotor.Card.RareAtlasSpriteName(rarity);
        }
    }

    void Awake()
    {
        // Applies the inspector value on load.
        SetRarity(base_rarity);
    }
}
