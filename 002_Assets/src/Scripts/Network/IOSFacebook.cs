/*
 * Supplies the iOS Facebook implementation, fetching or adding an IOSFacebook component through
 * the factory.
 */
using Facebook;
using Facebook.MiniJSON;
using UnityEngine;

namespace Facebook
{
	public class IOSFacebookLoader : CompiledFacebookLoader
	{
		protected override IFacebook fb {
			get {
				return FBComponentFactory.GetComponent<IOSFacebook>(IfNotExist.AddNew);
			}
		}
	}
}
