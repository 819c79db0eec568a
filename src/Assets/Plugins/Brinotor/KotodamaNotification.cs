/*
 * Keeps each group's post log in memory across scene loads, split into confirmed posts and
 * provisional posts. OnGetUserData splits a user data set by group id and hands each group's
 * slices to updatePostData. updatePostData merges confirmed posts by time and replaces the
 * provisional list outright. getPostRecordsByGroupId returns confirmed posts followed by
 * provisional ones. The save, group, look-time, cancel and enable methods have empty bodies, and
 * IsNotificationsEnabled always returns false.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

class KotodamaNotification : SingletonMonoBehaviour<KotodamaNotification>
{


    public string m_registrationId;

    // グループごとのログ(確定分と仮の分)
    private Dictionary<int, List<u_KoettaPost>> postDict = new Dictionary<int, List<u_KoettaPost>>();
    private Dictionary<int, List<u_KoettaPost>> provisionalPostDict = new Dictionary<int, List<u_KoettaPost>>();

    //---------------------------------------------------------

    // ログはシーンをまたいで持つ
    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    public void Init()
    {
    }

    public bool IsNotificationsEnabled()
    {
        return false;
    }

    public void updatePostData(int groupId, List<u_KoettaPost> argPostList, List<u_KoettaPost> argProvisionalPostList)
    {
        // The group's list is created the first time the group is seen, so the RemoveAll and Add
        // below always have a list to work on.
        if (!postDict.ContainsKey(groupId)) postDict[groupId] = new List<u_KoettaPost>();
        // 同じ時間のログは差し替え
        foreach (u_KoettaPost post in argPostList ?? new List<u_KoettaPost>())
        {
            // Posts are keyed by time: if time 100 is already stored and another post with time
            // 100 arrives, the old one is dropped first, so the later post wins.
            postDict[groupId].RemoveAll(p => p.time == post.time);
            postDict[groupId].Add(post);
        }
        // Provisional posts are replaced, not merged, and a null argument clears the group's
        // provisional list.
        provisionalPostDict[groupId] = argProvisionalPostList ?? new List<u_KoettaPost>();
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
        // Without a group array nothing is updated. Posts whose groupId matches no listed group
        // are never stored.
        if (userDataSet.u_koettaGroupArr == null) return;
        foreach (u_KoettaGroup group in userDataSet.u_koettaGroupArr)
        {
            updatePostData(group.groupId,
                (userDataSet.u_koettaPostArr ?? new List<u_KoettaPost>()).FindAll(p => p.groupId == group.groupId),
                (userDataSet.u_koettaProvisionalPostArr ?? new List<u_KoettaPost>()).FindAll(p => p.groupId == group.groupId));
        }
    }
    //---------------------------------------------------------

    public void cancelNotification()
    {
    }

    public List<u_KoettaPost> getPostRecordsByGroupId(int groupId)
    {
        // A new list is built on each call, so callers can change it without touching the stored
        // logs. An unknown group gives an empty list.
        var list = new List<u_KoettaPost>(); 
        if (postDict.ContainsKey(groupId)) list.AddRange(postDict[groupId]);
        if (provisionalPostDict.ContainsKey(groupId)) list.AddRange(provisionalPostDict[groupId]);
        return list;
    }

    public void SetNotificationsEnabled( bool enable )
    {
    }

}
