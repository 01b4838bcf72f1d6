namespace Valbetro.Model
{
	using System.Drawing.Imaging;
	
	/// <summary>
	///	Summary description for IAssetContainer.
	/// </summary>
	public interface IAssetContainer
	{
		// This is also the name of child assets.
		string Name
		{
			get;
			set;
		}

		Presentation Presentation
		{
			get;
			set;
		}

		AssetCollection Assets
		{
			get;
		}

		LayerCollection Layers
		{
			get;
		}

		// Get or create the Assets collection.
		// What gets loaded depends on relevant presentation mode.
		void LoadAssets(bool useTemplateAssets, string groupName);
		/// <summary>
		/// Takes the prefix for a new child asset name within this container.
		/// </summary>
		string GenerateAssetName(string prefix);
	}
}
