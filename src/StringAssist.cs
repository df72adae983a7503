//文字列操作クラス
using UnityEngine;

public class StringAssist : MonoBehaviour {

  //半角を全角に変換
  public static string Wide(string str) {
    // Only the dollar sign is changed; all other characters pass through unchanged.
    var wide = str.Replace("$", "＄");
    return wide;
  }

}
