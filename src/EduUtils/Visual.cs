using System;
using EduUtils.Events;
using UnityEngine;

namespace EduUtils.Visual
{
	/// <summary>Shows one of its direct children at a time. Needs no Awake/Start, so it works on prefabs
	/// and under subclasses that declare their own.</summary>
	public class ObjectSequence : MonoBehaviour
	{
		[SerializeField]
		protected int currentChildIndex;

		/// <summary>The direct children, in sibling order.</summary>
		public GameObject[] children
		{
			get
			{
				var list = new GameObject[transform.childCount];
				for (int i = 0; i < list.Length; i++)
					list[i] = transform.GetChild(i).gameObject;
				return list;
			}
		}

		/// <summary>What child i carries; callers ask it for components.</summary>
		public Transform[] SavedComponents
		{
			get
			{
				var list = new Transform[transform.childCount];
				for (int i = 0; i < list.Length; i++)
					list[i] = transform.GetChild(i);
				return list;
			}
		}

		public int CurrentChildIndex
		{
			get { return currentChildIndex; }
		}

		public GameObject CurrentChild
		{
			get
			{
				return currentChildIndex >= 0 && currentChildIndex < transform.childCount
					? transform.GetChild(currentChildIndex).gameObject : null;
			}
		}

		/// <summary>Shows child index and hides the others.</summary>
		public void setCurrentChildIndex(int index)
		{
			currentChildIndex = index;
			for (int i = 0; i < transform.childCount; i++)
			{
				GameObject child = transform.GetChild(i).gameObject;
				if (child.activeSelf != (i == index))
					child.SetActive(i == index);
			}
		}

		public void setRandomCurrentChildIndex()
		{
			setCurrentChildIndex(UnityEngine.Random.Range(0, transform.childCount));
		}

		public T GetSavedComponentAt<T>(int index)
		{
			return transform.GetChild(index).GetComponent<T>();
		}

		public T GetCurrentSavedComponent<T>()
		{
			GameObject child = CurrentChild;
			return child != null ? child.GetComponent<T>() : default(T);
		}
	}

	/// <summary>The lives are the child icons; an active icon is a life left.</summary>
	public class LifeHUD : MonoBehaviour
	{
		/// <summary>Hides one life icon; returns the lives left.</summary>
		public int decreaseLifes()
		{
			int left = 0;
			Transform lastActive = null;
			for (int i = 0; i < transform.childCount; i++)
			{
				Transform icon = transform.GetChild(i);
				if (icon.gameObject.activeSelf)
				{
					left++;
					lastActive = icon;
				}
			}
			if (lastActive == null)
				return 0;
			lastActive.gameObject.SetActive(false);
			return left - 1;
		}
	}

	/// <summary>A bar whose width (localScale.x) follows precentage, 0-100.</summary>
	public class ScalingBar : MonoBehaviour
	{
		[SerializeField]
		float percent = 100;

		public float precentage
		{
			get { return percent; }
			set
			{
				percent = Mathf.Max(0, Mathf.Min(100, value));
				Vector3 s = transform.localScale;
				s.x = percent / 100f;
				transform.localScale = s;
			}
		}
	}

	/// <summary>Raises ParticleSystemDone once its particle systems have finished, then destroys its object.</summary>
	public class ParticleSystemCleaner : ParticleSystemEvent
	{
		bool done;

		void Update()
		{
			if (done)
				return;
			foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>(true))
				if (ps.IsAlive())
					return;
			done = true;
			RaiseParticleSystemDone();
			Destroy(gameObject);
		}
	}

	/// <summary>Marks a field the editor shows but does not let one edit.</summary>
	[AttributeUsage(AttributeTargets.Field)]
	public class ReadOnlyAttribute : PropertyAttribute { }
}
