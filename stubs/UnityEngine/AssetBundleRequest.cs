// Stand-in for UnityEngine.AssetBundleRequest (Unity 4): an asset-bundle load, finished as soon as it is made.
namespace UnityEngine
{
	public class AssetBundleRequest : AsyncOperation
	{
		readonly Object loaded;

		internal AssetBundleRequest(Object asset)
		{
			loaded = asset;
			// Finished at once; Unity loads in the background.
			Complete();
		}

		public Object asset
		{
			get { return loaded; }
		}
	}
}
