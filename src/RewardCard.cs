/*
 * Shows one card reward. SetReward stores the user serif record, and Init builds a Card from the
 * master entry's charaId plus the record's serif ID and level, shows it in the card yard, and
 * fills the name, gauge and gauge text.
 */
using UnityEngine;
using Brinotor;
using UniLinq;

public class RewardCard : MonoBehaviour
{
    u_Serif uSerif;
    public CardYard cardYard;
    public UiLabelTextId cardLabel;
    public UISprite gaugeSpr;
    public UiLabelTextId gaugeText;

    /// <summary>
    /// NEWっぽいマーク
    /// </summary>
    public GameObject newIcon;

    public void SetReward(u_Serif _uSerif)
    {
        uSerif = _uSerif;
        Init();
    }

    void Init()
    {
        var addMst = KotodamaDataManager.getMst<m_Serif>();
        var addSerif = addMst.Where(p => p.id == uSerif.serifId);
        var serif = addSerif.FirstOrDefault();
        var card = new Card(serif.charaId, uSerif.serifId, uSerif.lv);

        cardYard.Init(card, null, null);
        cardYard.SetCard(card);
        cardLabel.LabelReplaceP1ReWrite(cardYard.card.CardName);

        // The new marker is switched on only when NextGaugeAndLabel returns true; nothing here
        // switches it off.
        if (CardDetail.NextGaugeAndLabel(card, gaugeText, gaugeSpr))
        {
            if (newIcon != null)
            {
                newIcon.SetActive(true);
            }

        }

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
