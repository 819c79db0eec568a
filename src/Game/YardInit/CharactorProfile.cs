/*
 * Finds the m_Chara row whose id matches the given number and writes its textId to each non-null
 * label; an unknown id leaves all labels unchanged.
 */
using System.Collections.Generic;
using UnityEngine;
using UniLinq;

public class CharactorProfile : MonoBehaviour {

	public List<UiLabelTextId> profLabelList=new List<UiLabelTextId>();

	public void SetProfile(int seiyu_no) {
		m_Chara chara=KotodamaDataManager.getMst<m_Chara>().Where(p=>p.id==seiyu_no).FirstOrDefault();
		if(chara==null) {
			return ;
		}

		foreach(UiLabelTextId label in profLabelList) {
			if(label) {
				label.SetTextId(chara.textId);
			}
		}
	}
}
