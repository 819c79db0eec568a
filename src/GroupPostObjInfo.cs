/*
 * Wraps one chat-group entry for display. The entry is either a user post record, whose master
 * post and text rows are looked up once in the constructor, or a bare time stamp. The constructor
 * classifies the entry into a GPOType, and every accessor then branches on that type. Text, choice
 * labels, voice, stamp and image values come only from the matching kind, and fall back to empty
 * or zero otherwise. ReadMark lazily looks up another post in the same group to decide whether the
 * user's own message shows as read.
 */
using UnityEngine;
using System.Linq;


public class GroupPostObjInfo
{
	public enum GPOType
	{
        TimeStamp,
		UserPost,
		UserChoice,
		OtherTalk,
		OtherVoice,
		OtherStamp,
		OtherImage,

        UserNotChoice,
    }

	/// <summary>
	/// Post id 0 marks free text typed by the user, so no master rows are read and mkText stays
	/// null. Otherwise a master character id of 0 means the user's side, split by whether a choice
	/// was recorded. Any other character starts as OtherTalk and is narrowed by the text kind,
	/// keeping OtherTalk if the kind matches no case.
	/// </summary>
	public GroupPostObjInfo(u_KoettaPost ukp)
	{
		this.ukPost = ukp;

		if (this.ukPost.postId == 0)
		{
			this.gpoType = GPOType.UserPost;
            mkText = null;
            return;
		}
        this.mkPost = KoettaProgress.GetMstKoettaPost(this.ukPost.postId);

        if(this.mkPost == null)
        {
            Debug.LogError("存在しないm_KoettaPostが指定されました、id=" + this.ukPost.postId);
        }
        
		if (this.mkPost.charaId == 0)
		{
			if (this.ukPost.choice == 0)
			{
				this.gpoType = GPOType.UserNotChoice;
			}
			else
			{
				this.gpoType = GPOType.UserChoice;
			}
            this.mkText = KoettaProgress.GetMstKoettaText(this.mkPost.koettaTextId);
			return;
		}
        this.gpoType = GPOType.OtherTalk;
        this.mkText = KoettaProgress.GetMstKoettaText(this.mkPost.koettaTextId);
		switch ((m_KoettaText.Kind)mkText.kind)
		{
		case m_KoettaText.Kind.Text:
			this.gpoType = GPOType.OtherTalk;
			break;
		case m_KoettaText.Kind.Voice:
			this.gpoType = GPOType.OtherVoice;
			break;
		case m_KoettaText.Kind.Stamp:
			this.gpoType = GPOType.OtherStamp;
			break;
		case m_KoettaText.Kind.Image:
			this.gpoType = GPOType.OtherImage;
			break;
		}
    }

    /// <summary>
    /// Builds a separator entry that carries only a time. ukPost and mkPost stay null, so only
    /// TimeStamp and the type checks are meaningful for it.
    /// </summary>
    public GroupPostObjInfo(int time)
    {
        _timeStamp = time;
        this.gpoType = GPOType.TimeStamp;
    }

	public GPOType gpoType = GPOType.UserPost;
	public u_KoettaPost ukPost = null;
	public m_KoettaPost mkPost = null;
	private m_KoettaText mkText = null;
    private int _timeStamp = 0;
    /// <summary>
    /// Time stamp entries return their stored value; every other type reads the post record's time.
    /// </summary>
    public int TimeStamp
    {
        get
        {
            if (this.gpoType == GPOType.TimeStamp)
            {
                return this._timeStamp;
            }
            return this.ukPost.time;
        }
    }

    private u_KoettaPost ukp_next = null;

    /// <summary>
    /// Only the user's own posts and choices can be unread; posts from others return true. The last
    /// entry that uKpList returns for this group and time is cached in ukp_next, and while none is
    /// found the lookup repeats on each call. The mark appears once that entry's time minus 60 is
    /// at or before nowTime, so a post at 1000 counts as read from nowTime 940.
    /// </summary>
    public bool ReadMark()
    {
        if (this.gpoType == GPOType.UserPost || this.gpoType == GPOType.UserChoice)
        {
            if (ukp_next == null)
            {
                ukp_next = KoettaProgress.uKpList(this.ukPost.groupId,this.TimeStamp).LastOrDefault();

                //返信のないメッセージ
                if(ukp_next == null)
                {
                    return false;
                }
            }

            if ((ukp_next.time - 60) <= KotodamaDataManager.nowTime)
            {
                return true;
            }

            return false;
        }

        //送られたメッセージの場合は既読がつく
        return true;
    }

    /// <summary>
    /// UserPost returns the typed text, UserChoice returns the option string at the recorded choice
    /// index, and OtherTalk returns the index-0 string of its text row. Voice, stamp, image,
    /// not-chosen and time stamp entries yield an empty string.
    /// </summary>
    public string Text
	{
		get
		{
			if (this.gpoType == GPOType.UserPost)
			{
				if (this.ukPost.postId == 0)
				{
					return this.ukPost.text;
				}

                return KoettaProgress.GetMKoettaTextString(this.mkText, 0);
            }

			if (this.gpoType == GPOType.UserChoice)
			{
				return this.Choice(this.ukPost.choice);
			}

			if (this.gpoType == GPOType.OtherTalk)
			{
				return KoettaProgress.GetMKoettaTextString(this.mkText,0);
			}

			return string.Empty;
		}
	}

	/// <summary>
	/// A nonzero second next-talk id marks a branching post, whose text row supplies the option
	/// strings read by Choice.
	/// </summary>
	public bool IsChoice
	{
		get
		{
			return ((this.mkPost!=null)&&
                (this.mkPost.nextTalkId2 != 0));
		}
	}

    /// <summary>
    /// The post ends the conversation when its first next-talk id is 0; false when no master post
    /// was loaded.
    /// </summary>
    public bool IsTalkEnd
    {
        get
        {
            return ((this.mkPost != null) &&
                (this.mkPost.nextTalkId1 == 0));
        }
    }
	

	public string Choice1
	{
		get { return this.Choice(1); }
	}
	
	public string Choice2
	{
		get { return this.Choice(2); }
	}
	
	public string Choice3
	{
		get { return this.Choice(3); }
	}
	
	/// <summary>
	/// Option numbers 1 to 3 index the strings of the same text row; non-branching posts give an
	/// empty string.
	/// </summary>
	private string Choice(int no)
	{
		if ((this.IsChoice)&&
            (this.mkPost != null))
		{
            return KoettaProgress.GetMKoettaTextString(this.mkText, no);
		}
		return string.Empty;
	}

	/// <summary>
	/// The text row's prm holds the id as text; a non-numeric value gives 0 through IntParse.
	/// </summary>
	public int VoiceId
	{
		get
		{
			if (this.gpoType == GPOType.OtherVoice)
			{
				return IntParse(this.mkText.prm);
			}
			return 0;
		}
	}

	public int StampId
	{
		get
		{
			if (this.gpoType == GPOType.OtherStamp)
			{
				return this.IntParse(this.mkText.prm);
			}
			return 0;
		}
	}

	public string ImageUrl
	{
		get
		{
			if (this.gpoType == GPOType.OtherImage)
			{
				return this.mkText.prm;
			}
			return string.Empty;
		}
	}

    /// <summary>
    /// Returns the same strings as Text for user posts, choices and other talk, and empty for every
    /// other type.
    /// </summary>
    public string InfomationText
    {
        get
        {
            if (gpoType == GPOType.UserPost)
            {
                return Text;
            }

            if (gpoType == GPOType.UserChoice)
            {
                return Text;
            }

            if (gpoType == GPOType.OtherTalk)
            {
                return Text;
            }

            return string.Empty ;
        }
    }

	
	private int IntParse(string str)
	{
		int num;
		if (int.TryParse(str, out num))
		{
			return int.Parse(str);
		}
		return 0;
	}
}
