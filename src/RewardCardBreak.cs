/*
 * Shows a card before and after a level change. The same serif is built as two Cards, one at
 * bSerif's level and one at uSerif's level, and both levels and both scores are written side by
 * side.
 */
using UnityEngine;
using Brinotor;
using UniLinq;

public class RewardCardBreak : MonoBehaviour
{
    u_Serif uSerif;
    u_Serif bSerif;
    public CardYard cardYard;
    public UiLabelTextId cardLabel;
    public UiLabelTextId beforeLvLabel;
    public UiLabelTextId afterLvLabel;
    public UiLabelTextId beforeScoreLabel;
    public UiLabelTextId afterScoreLabel;

    public void SetReward(u_Serif _uSerif,u_Serif _bSerif)
    {
        uSerif = _uSerif;
        bSerif = _bSerif;
        Init();
    }

    void Init()
    {
        var addMst = KotodamaDataManager.getMst<m_Serif>();
        var addSerif = addMst.Where(p => p.id == uSerif.serifId);
        var serif = addSerif.FirstOrDefault();
        // Only the level comes from bSerif; the chara and serif IDs come from uSerif and its
        // master entry, so both Cards are the same serif.
        var beforeCard = new Card(serif.charaId, uSerif.serifId,bSerif.lv);
        var card = new Card(serif.charaId, uSerif.serifId, uSerif.lv);


        // The yard and name label show the card at the after level.
        cardYard.Init(card, null, null);
        cardYard.SetCard(card);
        cardLabel.LabelReplaceP1ReWrite(cardYard.card.CardName);

        beforeLvLabel.SetLabelText(bSerif.lv.ToString());
        afterLvLabel.SetLabelText(uSerif.lv.ToString());

        beforeScoreLabel.SetLabelText(beforeCard.Score.ToString());
        afterScoreLabel.SetLabelText(card.Score.ToString());

    }
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
