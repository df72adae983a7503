/*
 * Holds a 6x6 table of element matchups, with the row as the acting element and the column as the
 * target. A cell is +1 for advantage, -1 for disadvantage and 0 otherwise. SetAffinityData must
 * run before GetAffinityVal; until then every lookup returns 0, because a new int array is all
 * zeros.
 */
using UnityEngine;

public class ElementAffinity {

    /// <summary>
    /// Rows and columns 0 to 5 follow the order fire, water, grass, light, dark, none, as labeled
    /// in SetAffinityData.
    /// </summary>
    private int[,] AffinityVal = new int[6, 6];

    // 相性のテーブルをセット
    public void SetAffinityData()
    {
        // 火属性0
            AffinityVal[0, 0] = 0;      // 火自身の火属性は相性なし
            // Fire, water and grass form a cycle in which water beats fire, fire beats grass and
            // grass beats water; each loss is stored as -1 in the reverse cell.
            AffinityVal[0, 1] = -1;     // 火属性は水属性に相性不利
            AffinityVal[0, 2] = 1;      // 火属性は草属性に相性有利
            AffinityVal[0, 3] = 0;      // 火属性は光属性に相性なし
            AffinityVal[0, 4] = 0;      // 火属性は闇属性に相性なし
            AffinityVal[0, 5] = 0;      // 火属性はなしに相性なし
        // 水属性1
            AffinityVal[1, 0] = 1;      // 水属性は火属性に相性有利
            AffinityVal[1, 1] = 0;      // 水自身の水属性は相性なし
            AffinityVal[1, 2] = -1;     // 水属性は草属性に相性不利
            AffinityVal[1, 3] = 0;      // 水属性は光属性に相性なし
            AffinityVal[1, 4] = 0;      // 水属性は闇属性に相性なし
            AffinityVal[1, 5] = 0;      // 水属性はなしに相性なし
        // 草属性2
            AffinityVal[2, 0] = -1;     // 草属性は火属性に相性不利
            AffinityVal[2, 1] = 1;      // 草属性は水属性に相性有利
            AffinityVal[2, 2] = 0;      // 草自身の草属性は相性なし
            AffinityVal[2, 3] = 0;      // 草属性は光属性に相性なし
            AffinityVal[2, 4] = 0;      // 草属性は闇属性に相性なし
            AffinityVal[2, 5] = 0;      // 草属性はなしに相性なし
        // 光属性3
            AffinityVal[3, 0] = 0;      // 光属性は火属性に相性なし
            AffinityVal[3, 1] = 0;      // 光属性は水属性に相性なし
            AffinityVal[3, 2] = 0;      // 光属性は草属性に相性なし
            AffinityVal[3, 3] = 0;      // 光自身の光属性は相性なし
            // Light and dark each score +1 against the other, so this pair has no -1 cell.
            AffinityVal[3, 4] = 1;      // 光属性は闇属性に相性有利
            AffinityVal[3, 5] = 0;      // 光属性はなしに相性なし
        // 闇属性4
            AffinityVal[4, 0] = 0;      // 闇属性は火属性に相性なし
            AffinityVal[4, 1] = 0;      // 闇属性は水属性に相性なし
            AffinityVal[4, 2] = 0;      // 闇属性は草属性に相性なし
            AffinityVal[4, 3] = 1;      // 闇属性は光属性に相性有利
            AffinityVal[4, 4] = 0;      // 闇自身の闇属性は相性なし
            AffinityVal[4, 5] = 0;      // 闇属性はなしに相性なし
        // なし
            AffinityVal[5, 0] = 0;      // なしは火属性に相性なし
            AffinityVal[5, 1] = 0;      // なしは水属性に相性なし
            AffinityVal[5, 2] = 0;      // なしは草属性に相性なし
            AffinityVal[5, 3] = 0;      // なしは光属性に相性なし
            AffinityVal[5, 4] = 0;      // なしは闇属性に相性なし
            AffinityVal[5, 5] = 0;      // なし自身のなし属性は相性なし

    }

    // 相性の参照
    public int GetAffinityVal( eELEMENT_TYPE eMyElement, eELEMENT_TYPE eTargetElement)
    {
        // Example: (int)eMyElement 1 and (int)eTargetElement 0 give AffinityVal[1,0] = 1. Both
        // casts must fall in 0 to 5, or the lookup throws IndexOutOfRangeException.
        return (AffinityVal[(int)eMyElement, (int)eTargetElement]);
    }
}
