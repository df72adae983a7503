/*
 * Relays each call to the same-named method on the assigned ComeBackPrefab and skips it when none
 * is assigned; FaceChange has no such check and needs MyComeBack set.
 */
using UnityEngine;

public class ComeBackManager : MonoBehaviour
{
    [SerializeField]
    private ComeBackPrefab MyComeBack = null;

    //アニメをプレハブきに流すための処理
    public void AnimationGet()
    {
        if(MyComeBack != null)
            MyComeBack.AnimationGet();
    }

    public void FaceChange()
    {
        MyComeBack.FaceChange();
    }

    public void CheckEnd_7day()
    {
        if (MyComeBack != null)
            MyComeBack.CheckEnd_7day();
    }

    public void CheckEnd_6day()
    {
        if (MyComeBack != null)
            MyComeBack.CheckEnd_6day();
    }

    public void CallEnd()
    {
        if (MyComeBack != null)
            MyComeBack.CallEnd();
    }
}
