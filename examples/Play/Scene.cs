// Shared helpers for the scenes: what a Unity editor would hold, made in code with blank placeholder art.
// Each public static method of Scenes builds one game's scene; its name (lower case) is the game's name.
using System.Linq;
using EduUtils.Visual;
using UnityEngine;

public static partial class Scenes
{
	static Transform prefabs;

	// The camera, and an inactive holder for prefabs (they get no Awake/Start/Update, as in Unity).
	static void Stage()
	{
		new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>().transform.position = new Vector3(0, 0, -10);
		prefabs = new GameObject("prefabs").transform;
		prefabs.gameObject.SetActive(false);
	}

	// A placeholder object: a blank sprite and, unless size is zero, a box collider of that size.
	static GameObject Obj(string name, float x, float y, Transform parent = null, float size = 1)
	{
		var g = new GameObject(name);
		g.transform.SetParent(parent, false);
		g.transform.localPosition = new Vector3(x, y);
		g.AddComponent<SpriteRenderer>();
		if (size > 0) g.AddComponent<BoxCollider2D>().size = new Vector2(size, size);
		return g;
	}

	static GameObject Node(string name, float x = 0, float y = 0, Transform parent = null)
	{
		var g = new GameObject(name);
		g.transform.SetParent(parent, false);
		g.transform.localPosition = new Vector3(x, y);
		return g;
	}

	// A sequence (ObjectSequence or a subclass) whose children are placeholders named as given, child 0 shown.
	static T Seq<T>(string name, float x, float y, Transform parent, float childSize, params string[] children) where T : ObjectSequence
	{
		T s = Node(name, x, y, parent).AddComponent<T>();
		foreach (string c in children) Obj(c, 0, 0, s.transform, childSize);
		s.setCurrentChildIndex(0);
		return s;
	}

	static AudioClip Clip(string name, float seconds = 0.5f) => AudioClip.Create(name, (int)(seconds * 1000), 1, 1000, false);
	static AudioClip[] Clips(params string[] names) => names.Select(n => Clip(n)).ToArray();

	static ParticleSystemCleaner Particle(string name, float duration = 1)
	{
		GameObject g = Node(name, 0, 0, prefabs);
		g.AddComponent<ParticleSystem>().duration = duration;
		return g.AddComponent<ParticleSystemCleaner>();
	}

	static LifeHUD Lives(int count = 3)
	{
		GameObject hud = Node("lives", -8, 4.5f);
		for (int i = 0; i < count; i++) Obj("life" + i, i * 0.6f, 0, hud.transform, 0);
		return hud.AddComponent<LifeHUD>();
	}

	static T Game<T>(string name) where T : Component => Node(name).AddComponent<T>();
}
