// Stand-in for NGUI's UITweener: while enabled it plays a tween over its duration, calling OnUpdate each
// frame with the part done (0 to 1), and switches itself off when done. Enabling it again goes on from
// where it stopped unless Reset is called.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public float duration = 1f;

	private float elapsed;

	protected virtual void OnEnable()
	{
	}

	private void Update()
	{
		elapsed += Time.deltaTime;
		float factor = duration > 0f ? Mathf.Clamp01(elapsed / duration) : 1f;
		bool isFinished = factor >= 1f;
		OnUpdate(factor, isFinished);
		if (isFinished)
			enabled = false;
	}

	/// <summary> Puts the tween back to its start. </summary>
	public void Reset()
	{
		elapsed = 0f;
	}

	protected abstract void OnUpdate(float factor, bool isFinished);
}
