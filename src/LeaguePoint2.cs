/*
 * Shows a ranking panel: LeagueComponentTextReplace fills the labels and class objects from a
 * ranking label, then this class sets whether the rank number or rank icon is visible.
 */
using UnityEngine;
using Brinotor;
/// <summary>
/// リーグランキング表示
///		リーグTopと似た挙動になるが異なるため別スクリプトとして用意
/// </summary>
public class LeaguePoint2 : MonoBehaviour
{
	const int POINT			= 54011001;
	const int RANK			= 54014005;
	const int EVENT_SCORE	= 54011003;
	const int EVENT_RANK	= 54014006;

	public UiLabelTextId scoreTitleLabel;
	public UiLabelTextId scoreLabel;
	public UiLabelTextId rankTitleLabel;
	public UiLabelTextId rankLabel;
	public GameObject rankIconYard;
	public UiLabelTextId classLabel;	// ランクプレミアになった時に回転する
	public GameObject classObject;
	public GameObject objClass01;
	public GameObject objClass02;
	public GameObject objClass03;

	public void SetPoint(leagueRankingLabel lrl)
	{
		// The two nulls skip the rankKouten labels that this panel does not have.
		LeagueComponentTextReplace.RankingLabels(lrl,	scoreTitleLabel,
														scoreLabel,
														null,	// rankKouten
														null,	// rankKoutenNum
														rankTitleLabel,
														rankLabel,
														rankIconYard,
														classLabel,
														classObject,
														objClass01,
														objClass02,
														objClass03);
		// プレミアになったら消す演出の為に ランクオブジェクトの明示的消去を外した
		if(!classObject.activeSelf) {
			// Shows either the rank number or the rank icon, never both: the number is visible
			// only when RankingLabels has hidden the icon.
			rankLabel.gameObject.SetActive(!rankIconYard.activeSelf);
		} else {
			// 一応消しておく プレミア専用画像をはって隠しているので透けて見えてしまうことがあるため
			rankLabel.gameObject.SetActive(false);
			rankIconYard.gameObject.SetActive(false);
		}
	}

	void Start()
	{
	}

	void Update()
	{

	}

}
