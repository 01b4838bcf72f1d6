using Valbetro.Model;

namespace Valbetro.Editor
{
	/// <summary>
	/// Picks a layer for a presentation command parameter, among the layers of the slide that the
	/// slide parameter beside it names (SlideChanged); with no such slide the layer is typed.
	/// </summary>
	public sealed class PCLayerParameterEditor : PCTextParameterEditor
	{
		/// <summary>
		/// Lists the layers of the slide named slideName in the active presentation.
		/// </summary>
		public void SlideChanged(string slideName)
		{
			_valueComboBox.Items.Clear();
			Slide slide = ContextHandler.Instance.ActiveContext.Presentation.Slides.FindByName(slideName);
			if (slide != null)
			{
				foreach (Layer layer in slide.Layers)
					_valueComboBox.Items.Add(layer.Name);
			}
		}
	}
}
