using UnityEngine;

/// <summary>
/// 3Dオブジェクトのタッチ・成長用パラメータ
/// objectType: 1 ハート, 2 ダイヤ, 100 枝, 200 ピックアップの土台, 400 成長するオートオブジェクト
/// </summary>
public class TouchObjParam : MonoBehaviour
{
	public int objectType;
	public int objectId;
	// 枝の場合は葉の数（0～20）、ダイヤの場合は獲得量の元
	public float objectVal;
}
