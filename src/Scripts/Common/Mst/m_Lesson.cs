/*
 * Master row for a lesson, with an image that can change by time period.
 */
using System.Collections.Generic;
using System.Linq;

public class m_Lesson
{
	public int id;//レッスンID
	public int textId;//レッスン名
	public int imgId;//レッスン画像
	public int directionId;//レッスンの方向
	public int cate;//レッスンの部
	public int priority;//一覧用
	public int kind;//難易度等
	public int outNum;//担当生徒数
	public int pointKind;//回復ポイントの種類
	public int pointVol;//レッスン時回復ポイント数
	public int itemId;//始まる為に必要なアイテム
	public int itemVol;//始まる為に必要なアイテム数
	public int firstLessonId;//初めて排出されたときに弱いレッスンになる（= このレッスンがあるとき、このレッスンにならない）
	public int prizeId;//レッスン回数に応じたファン特典
	public int enable;//開催不開催フラグ
	public int startTime;
	public int endTime;

	/// <summary>
	/// Returns imgId of the first m_LessonTerm for this lesson whose fromTime to toTime window
	/// CheckNowTime accepts, in master order; with no match, the lesson's own imgId.
	/// </summary>
	public int ImgId{
		get{
			List<m_LessonTerm> mst = KotodamaDataManager.getMst<m_LessonTerm>().Where(p => p.lessonId == id).ToList();
			foreach(m_LessonTerm m in mst)
			{
				if(KotodamaDataManager.CheckNowTime(m.fromTime, m.toTime) == true)
				{
					return m.imgId;
				}
			}
			return imgId;
		}
	}
}
