/*
 * Tracks the editor's current slide, layer and selected assets for one Context, raising
 * SelectionChanged after each change. Each Select overload whose target belongs to a different
 * slide first selects that slide. That switch clears the asset set, restores the layer last used
 * there and raises its own event before the caller's change is applied. _oldLayers remembers the
 * last layer chosen on each slide, so returning to a slide brings its layer back.
 */
using System;
using System.Collections;

namespace Valbetro.Model
{
    [Serializable]
    public sealed class Selection
    {
        public Selection(object sender, Context context)
        {
            mContext = context;
            
            // Prefers a slide named "Main Menu", else the first slide; with no slides the slide and
            // layer are both null.
            _slide = GetDefaultSelectedSlide(context.Presentation);
            _layer = _slide != null ? _getLastSelectedLayer(_slide) : null;

            FireSelectionChanged(sender, SelectionChangeTypes.Slide);
        }

        /// <summary>
        /// Comparison is by reference, so reselecting the current slide raises nothing and keeps
        /// the assets. A null slide throws from the Hashtable lookup.
        /// </summary>
        public void Select(object sender, Slide slide)
        {
            if(_slide == slide)
                return;

            _slide = slide;
            // Restores the layer last used on that slide, or its default on first visit; the
            // assets selected were the other slide's.
            _layer = _getLastSelectedLayer(slide);
            _assets = new AssetCollection();

            FireSelectionChanged(sender, SelectionChangeTypes.Slide |
                SelectionChangeTypes.Layer);
        }

        /// <summary>
        /// Only a parent that is a Slide causes a switch. An asset whose parent is some other
        /// container leaves the slide and layer as they were.
        /// </summary>
        public void Select(object sender, Asset asset)
        {
            if(asset.Parent != null && asset.Parent is Slide && asset.Parent != Slide)
                Select(sender, (Slide)(asset.Parent));

            _assets = new AssetCollection();
            _assets.Add(asset);
            FireSelectionChanged(sender, SelectionChangeTypes.Asset);
        }

        /// <summary>
        /// The same-slide check runs only when the first asset's parent is a Slide. A null or empty
        /// collection is stored as given, so Assets can become null.
        /// </summary>
        public void Select(object sender, AssetCollection assets)
        {
            if(assets != null && assets.Count > 0 && assets[0].Parent != null
                && assets[0].Parent is Slide)
            {
                Slide slide = (Slide)(assets[0].Parent);
                foreach(Asset asset in assets)
                {
                    if(asset.Parent != slide)
                        throw new ArgumentException("All selected assets must come from the same slide.");
                }

                if(slide != Slide)
                    Select(sender, slide);
            }

            _assets = assets;
            FireSelectionChanged(sender, SelectionChangeTypes.Asset);
        }

        /// <summary>
        /// Because a slide switch happens first, Slide here is already the layer's slide. A null
        /// layer is remembered for that slide too. With no current slide, the null Hashtable key
        /// throws.
        /// </summary>
        public void Select(object sender, Layer layer)
        {
            if(layer != null && layer.Parent != null && layer.Parent is Slide
                && layer.Parent != Slide)
                Select(sender, (Slide)(layer.Parent));

            _oldLayers[Slide] = _layer = layer;
            FireSelectionChanged(sender, SelectionChangeTypes.Layer);
        }

        public Slide Slide { get { return _slide; } }

        public AssetCollection Assets { get { return _assets; } }

        public Layer Layer { get { return _layer; } }

        /// <summary>
        /// The first visit caches the slide's default layer. Later visits return whatever
        /// Select(Layer) last stored, null included.
        /// </summary>
        private Layer _getLastSelectedLayer(Slide slide)
        {
            if (!_oldLayers.ContainsKey(slide)) {
				_oldLayers.Add(slide, _getDefaultSelectedLayer(slide));
			}

            return (Layer)_oldLayers[slide];
        }

        public event SelectionChangeEventHandler SelectionChanged;

        public void FireSelectionChanged(object sender, SelectionChangeTypes type)
        {
            if (SelectionChanged != null)
                SelectionChanged(sender, new SelectionChangedEventArgs(type));
        }
        
        /// <summary>
        /// The name match is exact and case-sensitive, and the first slide named "Main Menu" wins.
        /// </summary>
        private static Slide GetDefaultSelectedSlide(Presentation pres)
        {
            if (pres.Slides.Count > 0)
            {
                foreach(Slide slide in pres.Slides)
                {
                    if(slide.Name == "Main Menu")
                    {
                        return slide;
                    }
                }
                
                return pres.Slides[0];
            }

            return null;
        }
        
        /// <summary>
        /// A slide without a DefaultLayer falls back to the first entry of its Layers.
        /// </summary>
        private static Layer _getDefaultSelectedLayer(Slide slide)
        {
            if (slide.DefaultLayer != null) {
                return slide.DefaultLayer;
			}

            return slide.Layers[0];
        }

        private readonly Context mContext;
        private Slide _slide = null;
        private Layer _layer = null;
        private AssetCollection _assets = new AssetCollection();
        private Hashtable _oldLayers = new Hashtable();
    }
}
