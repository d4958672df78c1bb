/*
 * Tweens this object along its local Z to cameraMaxZoomOut with iTween, over the given time and
 * easing.
 */
using UnityEngine;

/// <summary>
/// 観察カメラ：島が増えるとズームアウトの限界を広げる
/// </summary>
public class ObservationCamera : MonoBehaviour
{
	// ズームアウトの限界（ローカルZ）
	public float cameraMaxZoomOut = -28f;

	/// <summary>
	/// 限界までズームアウトする
	/// </summary>
	public void ZoomOutEvent(float time, string easeType)
	{
		iTween.MoveTo(gameObject, iTween.Hash("z", cameraMaxZoomOut, "isLocal", true, "time", time, "easeType", easeType));
	}
}
