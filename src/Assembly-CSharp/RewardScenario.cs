/*
 * Fills a reward panel's title, body and button labels for a story, story-read, audition,
 * story-end or work-time reward. The first SetReward overload stores a scenario id, clears the
 * labels through Init, then picks one Init method by the ShowNumber kind. The second overload
 * stores a work id and time and runs InitWork. Each Init method that needs data looks up one
 * master record by id with KotodamaDataManager.getMst. When the record is found, it sets text ids
 * and rows on the labels and fills placeholders in the body label with text from AllCsvList.
 */
using System.Linq;
using UnityEngine;

public class RewardScenario : MonoBehaviour
{
	private const int STORY_ID = 52003030;

	private const int STORY_END = 52003023;

	private const int STORY_READ_ID = 52003024;

	private const int AUDITION_ID = 52003010;

	private const int WORK_ID = 50365100;

	private const int DIFFICULT_ID = 50000040;

	public UiLabelTextId rewardTitleLabel;

	public UiLabelTextId rewardShowLabel;

	public UiLabelTextId rewardTargetLabel;

	public UiLabelTextId rewardButtonLabel;

	private int uScenario;

	private int uWorkId;

	private int uWorkTime;

	public void SetReward(int _uScenario, WorkShowPrize.ShowNumber _kind)
	{
		// The scenario id must be stored before the Init method runs, because InitStory,
		// InitStoryRead and InitAudition read it from the field to find their record. A kind other
		// than the four checked below leaves the labels empty.
		uScenario = _uScenario;
		Init();
		if (_kind == WorkShowPrize.ShowNumber.Story)
		{
			InitStory();
		}
		else if (_kind == WorkShowPrize.ShowNumber.StoryRead)
		{
			InitStoryRead();
		}
		else if (_kind == WorkShowPrize.ShowNumber.Audition)
		{
			InitAudition();
		}
		else if (_kind == WorkShowPrize.ShowNumber.End)
		{
			InitStoryEnd();
		}
	}

	public void SetReward(int _uWorkId, int _uWorkTime, WorkShowPrize.ShowNumber _kind)
	{
		// InitWork reads both fields, so they are stored before it is called.
		uWorkId = _uWorkId;
		uWorkTime = _uWorkTime;
		InitWork();
	}

	private void Init()
	{
		rewardTitleLabel.SetLabelText(string.Empty);
		rewardShowLabel.SetLabelText(string.Empty);
		rewardButtonLabel.SetLabelText(string.Empty);
	}

	private void InitStory()
	{
		// FirstOrDefault gives null when no story has this id, and the labels then keep the empty
		// text set by Init.
		m_Story m_Story = KotodamaDataManager.getMst<m_Story>().Where((m_Story p) => p.id == uScenario).FirstOrDefault();
		if (m_Story != null)
		{
			rewardTitleLabel.SetTextId(52003024);
			rewardTitleLabel.SetTextNo(1);
			string text = StoryCalc.CheckStoryReadText(m_Story);
			rewardShowLabel.SetLabelText(text);
			rewardButtonLabel.SetTextId(50200010);
			rewardButtonLabel.SetTextNo(1);
		}
	}

	private void InitStoryRead()
	{
		m_Story m_Story = KotodamaDataManager.getMst<m_Story>().Where((m_Story p) => p.id == uScenario).FirstOrDefault();
		if (m_Story != null)
		{
			rewardTitleLabel.SetTextId(52003024);
			rewardTitleLabel.SetTextNo(1);
			rewardShowLabel.SetTextId(52003024);
			rewardShowLabel.SetTextNo(2);
			// Placeholder 1 gets row 1 of the story's own text. Placeholder 2 gets row 2 for part
			// 1 or row 3 for part 2, and any other partNo leaves it unreplaced.
			rewardShowLabel.LabelReplaceP1ReWrite(SingletonMonoBehaviour<AllCsvList>.instance.GetText(m_Story.textId, 1));
			if (m_Story.partNo == 1)
			{
				rewardShowLabel.LabelReplaceP2(SingletonMonoBehaviour<AllCsvList>.instance.GetText(m_Story.textId, 2));
			}
			else if (m_Story.partNo == 2)
			{
				rewardShowLabel.LabelReplaceP2(SingletonMonoBehaviour<AllCsvList>.instance.GetText(m_Story.textId, 3));
			}
			rewardButtonLabel.SetTextId(50200010);
			rewardButtonLabel.SetTextNo(1);
		}
	}

	private void InitStoryEnd()
	{
		rewardTitleLabel.SetTextId(52003023);
		rewardTitleLabel.SetTextNo(1);
		rewardShowLabel.SetTextId(52003023);
		rewardShowLabel.SetTextNo(2);
		rewardButtonLabel.SetTextId(50200010);
		rewardButtonLabel.SetTextNo(1);
	}

	private void InitAudition()
	{
		m_Audition m_Audition = KotodamaDataManager.getMst<m_Audition>().Where((m_Audition p) => p.id == uScenario).FirstOrDefault();
		if (m_Audition != null)
		{
			string text = SingletonMonoBehaviour<AllCsvList>.instance.GetText(m_Audition.textId, 1);
			// The difficulty text id is the base 50000040 plus the audition's difficulty, so
			// difficulty 2 reads text 50000042.
			string text2 = SingletonMonoBehaviour<AllCsvList>.instance.GetText(50000040 + m_Audition.difficulty, 1);
			rewardTitleLabel.SetTextId(52003010);
			rewardTitleLabel.SetTextNo(1);
			rewardShowLabel.SetTextId(52003010);
			rewardShowLabel.SetTextNo(2);
			rewardShowLabel.LabelReplaceP1ReWrite(text);
			rewardShowLabel.LabelReplaceP2(text2);
			// Placeholder 3 takes row 4 of the audition's own text.
			string text3 = SingletonMonoBehaviour<AllCsvList>.instance.GetText(m_Audition.textId, 4);
			rewardShowLabel.LabelReplaceP3(text3);
			rewardButtonLabel.SetTextId(50200010);
			rewardButtonLabel.SetTextNo(1);
		}
	}

	private void InitWork()
	{
		m_Work m_Work = KotodamaDataManager.getMst<m_Work>().Where((m_Work p) => p.id == uWorkId).FirstOrDefault();
		if (m_Work != null)
		{
			rewardTitleLabel.SetTextId(50365100);
			rewardTitleLabel.SetTextNo(1);
			rewardShowLabel.SetTextId(50365100);
			rewardShowLabel.SetTextNo(2);
			rewardShowLabel.LabelReplaceP1ReWrite(SingletonMonoBehaviour<AllCsvList>.instance.GetText(m_Work.textId, 1));
			// Integer division truncates, so a stored time of 150 shows as 2 and 59 shows as 0.
			// The field itself is overwritten with the divided value.
			uWorkTime /= 60;
			rewardShowLabel.LabelReplaceP2(uWorkTime);
			rewardButtonLabel.SetTextId(50200010);
			rewardButtonLabel.SetTextNo(1);
		}
	}

	private void Start()
	{
	}

	private void Update()
	{
	}
}
