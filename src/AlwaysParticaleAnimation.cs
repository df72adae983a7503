using UnityEngine;

/// <summary>
/// パーティクルを常時更新するスクリプトです。
/// ポーズ時などに使ってください。
/// </summary>
public class AlwaysParticaleAnimation : MonoBehaviour
{
    ////////////////////////////////////////////////////////////////////
    #region フィールド変数
    double lastTime;
    ParticleSystem particle;

    #endregion

    #region メソッド
    // Use this for initialization
    void Awake()
    {
        particle = GetComponent<ParticleSystem>();
    }

    void Start()
    {
        lastTime = Time.realtimeSinceStartup;
    }

    // Update is called once per frame
    void Update()
    {
        // Real time is used so particles keep moving while Time.timeScale is 0.
        float dtTime = Time.realtimeSinceStartup - (float)lastTime;
        // Simulate restarts from zero with restart false... advancing by dtTime from the current
        // state.
        particle.Simulate(dtTime, true, false);
        lastTime = Time.realtimeSinceStartup;
    }

    #endregion
}
