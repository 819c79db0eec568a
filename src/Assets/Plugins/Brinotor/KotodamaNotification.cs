using UnityEngine;
using System.Collections.Generic;
using LitJson;

class KotodamaNotification : SingletonMonoBehaviour<KotodamaNotification>
{


    public string m_registrationId;

    //---------------------------------------------------------

    public void Init()
    {
    }

    public bool IsNotificationsEnabled()
    {
        return false;
    }

    public void updatePostData(int groupId, List<u_KoettaPost> argPostList, List<u_KoettaPost> argProvisionalPostList)
    {
    }

    public void savePostData()
    {
    }

    public void updateGroupData(List<u_KoettaGroup> argList)
    {
    }

    public void saveGroupData()
    {
    }

    public void saveLookTime(int groupId, int lookTime)
    {
    }

    public List<List<int>> getLastPostTimeList()
    {
        var list = new List<List<int>>();
        return list;
    }

    public void OnGetUserData(UserDataSet userDataSet)
    {


    }
    //---------------------------------------------------------

    public void cancelNotification()
    {
    }

    public List<u_KoettaPost> getPostRecordsByGroupId(int groupId)
    {
        var list = new List<u_KoettaPost>(); 
        return list;
    }

    public void SetNotificationsEnabled( bool enable )
    {
    }

}
