/*
 * Extends KotodamaAnimator with bone syncing between a body model and a separate face model.
 * FaceTransformCopy pairs their SkinnedMeshRenderers by index, then their bones by index. For each
 * bone whose parent is named "bone_Head", apart from the four excluded names, it queues a
 * TransformPositionCopy pairing the face bone with the base bone, and then it disables each face
 * renderer. LateUpdate calls localUpdate on every queued copy each frame, after the Animator has
 * posed the body. Each call to FaceTransformCopy appends to the list, so calling it twice queues
 * duplicates.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// <para>フェイス部分だけブレンドが効かない問題が有ると思うので</para>
/// <para>フェイスモデルからアニメータを削除して、</para>
/// <para>こちらでモーフ情報を受け取ってコピペしてみる</para>
/// </summary>
public class KotodamaAnimator2 : KotodamaAnimator
{
    private const string NG_BONE = "bone_Spine1";
    private const string NG_BONE2 = "bone_Neck";
    private const string NG_BONE3 = "bone_eye_L";
    private const string NG_BONE4 = "bone_eye_R";

    private const string HEAD_BONE = "bone_Head";

    public bool debug_late_off = false;

    List<TransformPositionCopy> tpCopyList = new List<TransformPositionCopy>();

    public void FaceTransformCopy(GameObject base_obj, GameObject face_obj)
    {
        SkinnedMeshRenderer[] smr_list = base_obj.transform.GetComponentsInChildren<SkinnedMeshRenderer>(true);
        SkinnedMeshRenderer[] smr_face_list = face_obj.transform.GetComponentsInChildren<SkinnedMeshRenderer>(true);

        // The face model needs at least as many renderers, with at least as many bones each, in
        // the same order, since pairing is purely by index.
        for (int i = 0; i < smr_list.Length; i++)
        {

            SkinnedMeshRenderer smr = smr_list[i];
            SkinnedMeshRenderer smr_face = smr_face_list[i];

            Transform[] t_list = new Transform[smr.bones.Length];

            for (int j = 0; j < smr.bones.Length; j++)
            {
                Transform t_base = smr.bones[j];
                Transform t_face = smr_face.bones[j];

                t_list[j] = t_face;

                // Excluded bones are skipped before the head check, so none of them is queued even
                // when its parent is the head bone.
                if (t_base.gameObject.name.CompareTo(NG_BONE) == 0)
                {
                    continue;
                }
                if (t_base.gameObject.name.CompareTo(NG_BONE2) == 0)
                {
                    continue;
                }
                if (t_base.gameObject.name.CompareTo(NG_BONE3) == 0)
                {
                    continue;
                }
                if (t_base.gameObject.name.CompareTo(NG_BONE4) == 0)
                {
                    continue;
                }

                if (t_base.gameObject.name.CompareTo(HEAD_BONE) == 0)
                {
                    // ベースをそのまま使う
                    t_list[j] = t_base;
                }
                else
                {
                    Transform t_p = t_base.gameObject.transform.parent;

                    if (t_p)
                    {
                        if (t_p.gameObject.name.CompareTo(HEAD_BONE) == 0)
                        {
                            // 親がHEAD_BONEならベースのローカル位置にコピー
                            this.tpCopyList.Add(new TransformPositionCopy(t_face, t_base, 0));
                        }
                    }
                }
            }
            smr_face.enabled = false;
        }
    }

    void LateUpdate()
    {
        // Skips every queued copy for as long as the flag is set.
        if (this.debug_late_off)
        {
            return;
        }

        foreach (var t_data in this.tpCopyList)
        {
            t_data.localUpdate();
        }
    }
}
