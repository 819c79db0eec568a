/*
 * Stores the notice and present lists from the server and answers questions about them: which
 * entries still hold a reward to receive, and whether any read entries can be deleted. The static
 * checks classify one entry by its kind and state.
 */
using UnityEngine;
using System.Collections.Generic;
using UniLinq;

/// <summary>
/// 事務所（お知らせ・プレゼント）のデータ
/// </summary>
public class ReportProgress : MonoBehaviour {

	// お知らせ一覧
	private List<u_Prize> reportList = new List<u_Prize>();
	// プレゼント一覧
	private List<u_Prize> presentList = new List<u_Prize>();

	// サーバーから取ったリストを入れる
	public void SetPrizeList(u_Prize.Cate cate, List<u_Prize> prize_list){
		// A null list is stored as empty, so the lookups below never see null.
		if( prize_list == null ){
			prize_list = new List<u_Prize>();
		}
		// Categories other than Report and Present are ignored.
		switch( cate ){
		case u_Prize.Cate.Report:
			reportList = prize_list;
			break;
		case u_Prize.Cate.Present:
			presentList = prize_list;
			break;
		}
	}

	public List<u_Prize> GetPrizeList(u_Prize.Cate cate){
		// Any category other than Present reads the report list.
		if( cate == u_Prize.Cate.Present ){
			return presentList;
		}
		return reportList;
	}

	public u_Prize GetPrize(u_Prize.Cate cate, int idx){
		// There is no range check; idx must be a valid index of the chosen list.
		return GetPrizeList(cate)[idx];
	}

	// 受け取っていない報酬のIDリスト（一括受け取り用）
	public List<int> NotReceivedIdList(u_Prize.Cate cate){
		return GetPrizeList(cate).
			Where(p => IsReceive(p)).
			Select(p => p.id).
			ToList();
	}

	// 既読で消せるものがあるか
	public bool IsAlreadyRead(u_Prize.Cate cate){
		return GetPrizeList(cate).Any(p => IsAlreadyRead(p));
	}

	// 報酬がついているか
	public static bool IsPrize(u_Prize up){
		return up.kind != 0;
	}

	// 受け取れるか
	public static bool IsReceive(u_Prize up){
		return IsPrize(up) && up.state != (int)u_Prize.State.Received;
	}

	// 新着か
	public static bool IsNew(u_Prize up){
		return up.state == (int)u_Prize.State.Registerd;
	}

	// 読んでいて受け取るものも残っていない
	public static bool IsAlreadyRead(u_Prize up){
		// Deletable means not new and nothing to receive, such as a read notice without a reward
		// or a received present.
		return !IsNew(up) && !IsReceive(up);
	}

	// 表示用に報酬マスタの形にする
	public static m_Prize Prize2MPrize(u_Prize up){
		// Only kind and the two parameters are copied; other master fields keep their defaults.
		m_Prize mp = new m_Prize();
		mp.kind = up.kind;
		mp.prm1 = up.prm1;
		mp.prm2 = up.prm2;
		return mp;
	}
}
