// Stands in for the Facebook Unity SDK's loader types (CompiledFacebookLoader, IFacebook, IOSFacebook, FBComponentFactory), which the game's IOSFacebook.cs uses.
using UnityEngine;

namespace Facebook
{
	public interface IFacebook
	{
	}

	// The platform half of the SDK; nothing to talk to here.
	public class IOSFacebook : MonoBehaviour, IFacebook
	{
	}

	public enum IfNotExist
	{
		AddNew,
	}

	public static class FBComponentFactory
	{
		const string gameObjectName = "UnityFacebookSDKPlugin";

		// The component of type T on the SDK's own object, made (and kept across scenes) when missing.
		public static T GetComponent<T>(IfNotExist ifNotExist) where T : MonoBehaviour
		{
			GameObject go = GameObject.Find(gameObjectName);
			if (go == null)
			{
				go = new GameObject(gameObjectName);
				Object.DontDestroyOnLoad(go);
			}
			T component = go.GetComponent<T>();
			if (component == null)
			{
				component = go.AddComponent<T>();
			}
			return component;
		}
	}

	// A loader makes the platform's IFacebook component when it starts, then removes itself.
	public abstract class CompiledFacebookLoader : MonoBehaviour
	{
		protected abstract IFacebook fb { get; }

		void Start()
		{
			IFacebook platform = fb;  // the getter makes the component
			Destroy(this);
		}
	}
}

namespace Facebook.MiniJSON
{
	// Named by a `using` alias in ChangeAccountPopUI; none of its methods is called.
	public static class Json
	{
	}
}
