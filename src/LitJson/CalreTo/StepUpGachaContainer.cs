/*
 * Carries step-up gacha gauge state (per-stage maximums, current value, stage, step), which ToJson
 * serializes through JsonMapper.
 */
namespace LitJson.CalreTo
{
  public class StepUpGachaContainer
  {
    /// <summary>
    /// ゲージが最大時の値
    /// </summary>
    public int[] meter_max;
    /// <summary>
    /// 現在ゲージの値
    /// </summary>
    public int meter_value;
    /// <summary>
    /// 現在ゲージs
    /// </summary>
    public int stage;
    /// <summary>
    /// 現在ステップステージ
    /// </summary>
    public int step;
    public StepUpGachaContainer () {}
    /// <summary>
    /// Copies each field, but meter_max ends up as the same array as the original's, so editing its
    /// elements affects both objects.
    /// </summary>
    public StepUpGachaContainer (StepUpGachaContainer original) {
          meter_max = original.meter_max;
          meter_value = original.meter_value;
          stage = original.stage;
          step = original.step;
        }
    public string ToJson()
{
    return JsonMapper.ToJson(this);
}
    }
}
