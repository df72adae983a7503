/*
 * One back-log row: SetLog writes the speaker name and two text lines into its three labels.
 */
using UnityEngine;

public class LogMessage : MonoBehaviour
{
  public UILabel mName;
  public UILabel mTop;
  public UILabel mBottom;

  public void SetLog(string Name, string Top, string Bottom)
  {
    mName.text = Name;
    mTop.text = Top;
    mBottom.text = Bottom;
  }
}
