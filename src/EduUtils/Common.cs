using System.Collections.Generic;
using UnityEngine;

namespace EduUtils.Common
{
	public static class ArrayUtils
	{
		/// <summary>Shuffles the array in place.</summary>
		public static void randomize<T>(ref T[] array)
		{
			for (int i = array.Length - 1; i > 0; i--)
			{
				int j = Random.Range(0, i + 1);
				T t = array[i];
				array[i] = array[j];
				array[j] = t;
			}
		}

		/// <summary>Shuffles the list in place.</summary>
		public static void randomizeList<T>(ref List<T> list)
		{
			for (int i = list.Count - 1; i > 0; i--)
			{
				int j = Random.Range(0, i + 1);
				T t = list[i];
				list[i] = list[j];
				list[j] = t;
			}
		}
	}

	/// <summary>The game camera, kept on the main camera's object; found again after a new scene.</summary>
	public class EDUCam : MonoBehaviour
	{
		public Camera attachedCamera;
		static EDUCam instance;

		public static EDUCam Instance
		{
			get
			{
				if (instance == null || instance.attachedCamera == null)
				{
					Camera cam = Camera.main;
					if (cam != null)
						instance = cam.gameObject.GetOrAddComponent<EDUCam>();
					else if (instance == null)
						instance = new GameObject("EDUCam").AddComponent<EDUCam>();
					instance.attachedCamera = cam;
				}
				return instance;
			}
		}
	}
}
