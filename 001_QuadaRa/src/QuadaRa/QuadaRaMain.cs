using UnityEngine;

namespace QuadaRa
{
	// QuadaRa's one object in the scene: it keeps the log viewer across scenes.
	public class QuadaRaMain : MonoBehaviour
	{
		private static QuadaRaMain _instance;

		public static QuadaRaMain instance
		{
			get
			{
				if (!_instance)
				{
					_instance = FindObjectOfType(typeof(QuadaRaMain)) as QuadaRaMain;
					if (!_instance)
					{
						_instance = new GameObject("[QuadaRa]").AddComponent<QuadaRaMain>();
					}
					DontDestroyOnLoad(_instance.gameObject);
				}

				return _instance;
			}
		}

		public MViewer viewer = new MViewer();
	}
}
