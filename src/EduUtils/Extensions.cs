using UnityEngine;

/// <summary>Extension methods the games use without importing an EduUtils namespace.</summary>
public static class EduUtilsExtensions
{
	public static T GetOrAddComponent<T>(this GameObject gameObject) where T : Component
	{
		T c = gameObject.GetComponent<T>();
		return c != null ? c : gameObject.AddComponent<T>();
	}

	/// <summary>Turns the object about z so that its x axis points at the target.</summary>
	public static void LookAt2D(this Transform transform, Transform target)
	{
		Vector3 d = target.position - transform.position;
		transform.eulerAngles = new Vector3(0, 0, Mathf.Atan2(d.y, d.x) * Mathf.Rad2Deg);
	}
}
