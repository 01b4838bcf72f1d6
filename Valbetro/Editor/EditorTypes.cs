/*
 * Declares menu activation requirements, a bool-returning handler taking a sender and event args,
 * and slide library view styles.
 */
namespace Valbetro.Editor {
  using System;

  [Serializable]
  public enum MenuActivationRequirement : int
  {
    None = 0,
    ActiveDocument = 1,
    SelectedAsset = 2,
    SingleSelectedAsset = 3,
    MultipleSelectedAssets = 4,
    SelectedGroup = 5,
    SingleSelectedTextAsset = 6,
    MultipleSelectedTextAsset = 7,
  }

  public delegate bool CanEventHandler(object sender, EventArgs e);
} // namespace Valbetro.Editor


namespace Valbetro.Editor.Widget {
  using System;

  [Serializable]
  public enum SlideLibraryViewStyle : int
  {
    SlideNames = 0,
    Thumbnails = 1,
    /// <summary>
    /// List has value 0, the same as SlideNames, so the two compare equal.
    /// </summary>
    List = SlideNames,
  }

} // namespace Valbetro.Editor.Widget
