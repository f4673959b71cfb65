/*
 * Caches images from the shell's image service at a DPI-scaled size and hands out stable integer
 * indexes into its own collection. Each distinct pair of source index and skin colors is rendered
 * once and mapped to its position. When the visual style changes, every mapped image is rendered
 * again. A lock guards the lookup-and-add step. Only the single-index overloads work; strip-based
 * and XAML requests throw NotSupportedException.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Devart.SytaTor;
using Devart.Shell;
using Devart.Shell.Common.ImageRepository;
using Devart.Shell.Common.Utils;
using Object = System.Object;

namespace Devart.SytaTor.Compare.ShellEnvironment
{
  internal class ImageRepository : IImageRepository, IDisposable
  {
    private IDisposable visualStyleSubscriber;
    readonly object syncRoot = new Object();

    public ImageRepository(Size size)
    {
      ImageSize = new Size(WinUtils.Scale(size.Width), WinUtils.Scale(size.Height));
      // Subscribes to StyleChanged once the visual style service exists. The second callback
      // removes the handler when the returned subscriber is disposed in Dispose.
      visualStyleSubscriber = ServiceManager.DoWhenServiceCreated<IVisualStyleService>(s =>
      {
        s.StyleChanged += BrushImages;
      }, s =>
      {
        s.StyleChanged -= BrushImages;
      });
    }

    /// <summary>
    /// Cache key that pairs a source image index with the skin colors it is rendered in.
    /// </summary>
    private struct Key
    {
      private readonly SkinColors colors;
      private readonly int index;

      public Key(int index, SkinColors colors)
      {
        this.colors = colors;
        this.index = index;
      }
      public SkinColors Colors { get { return colors; } }
      public int Index { get { return index; } }

      public override bool Equals(object obj)
      {
        var other = (Key)obj;
        return other.Index == Index && other.Colors == Colors;
      }
      public override int GetHashCode()
      {
        // Index is shifted into the upper bits and the colors value is added, so index 3 gives
        // 196608 plus the numeric colors value.
        return (Index << 16) + (int)Colors;
      }
    }

    private ImageCollection images = new ImageCollection();
    private Dictionary<Key, int> imagesMap = new Dictionary<Key, int>(10);

    /// <summary>
    /// Clears the collection and re-renders one image per mapped key, in the map's enumeration
    /// order, at the current ImageSize. The positions stored in the map are not changed.
    /// </summary>
    private void BrushImages(object sender, EventArgs e)
    {
      images.Clear();
      foreach (var item in imagesMap)
      {
        var k = item.Key;
        images.Add(ServiceManager.Images.GetImage(k.Index, ImageSize.Width, ImageSize.Height, k.Colors));
      }
    }

    private Key GetImageKey(int index, SkinColors colors)
    {
      return new Key(index, colors);
    }

    public IImageCollection Images
    {
      get { return images; }
    }

    public object ImageList
    {
      get { return images.Images; }
    }

    public Size ImageSize
    {
      get { return images.ImageSize; }
      set { images.ImageSize = value; }
    }

    /// <summary>
    /// Strip-based loading and lookup are not handled by this repository.
    /// </summary>
    public void AddImageStrip(string stripName, string md5hash, int buildNumber)
    {
      throw new NotSupportedException();
    }

    public Image GetImage(int index)
    {
      return GetImage(index, SkinColors.Default);
    }

    public Image GetImage(int index, SkinColors colors)
    {
      return GetImageInternal(index, colors);
    }

    public Image GetImage(int strip, int index)
    {
      throw new NotSupportedException();
    }

    public Image GetImage(int strip, int index, SkinColors colors)
    {
      throw new NotSupportedException();
    }

    public Image GetImage(int strip, int index, int width)
    {
      throw new NotSupportedException();
    }

    public Image GetImage(int strip, int index, int width, SkinColors colors)
    {
      throw new NotSupportedException();
    }

    public Image GetImage(int strip, int index, int width, SkinColors colors, bool brush)
    {
      throw new NotSupportedException();
    }

    public int GetImageIndex(int index)
    {
      return GetImageIndexInternal(index, SkinColors.Default);
    }

    public int GetImageIndex(int index, SkinColors colors)
    {
      return GetImageIndexInternal(index, colors);
    }

    public int GetImageIndex(int strip, int index)
    {
      throw new NotSupportedException();
    }

    public int GetImageIndex(int strip, int index, SkinColors colors)
    {
      throw new NotSupportedException();
    }

    public string GetXaml(int index, bool combineWithStateImage = true)
    {
      throw new NotSupportedException();
    }

    public string GetXaml(int index, SkinColors colors)
    {
      throw new NotSupportedException();
    }

    /// <summary>
    /// Calls the index lookup first so the image is cached, then reads its position from the map
    /// and returns the collection image there. Null is returned if no position is found.
    /// </summary>
    private Image GetImageInternal(int index, SkinColors colors)
    {
      if (GetImageIndexInternal(index, colors) < 0)
        return null;
      var key = GetImageKey(index, colors);
      int i;
      if (imagesMap.TryGetValue(key, out i))
        return images[i];
      return null;
    }

    /// <summary>
    /// Returns the cached position, or else renders the image, appends it and records the last
    /// position for it. For example, on an empty cache (5, Default) gets 0, a repeat gets 0 again,
    /// and (5, another colors value) gets 1.
    /// </summary>
    private int GetImageIndexInternal(int index, SkinColors colors)
    {
      lock (syncRoot)
      {
        Key key = GetImageKey(index, colors);
        int i;
        if (imagesMap.TryGetValue(key, out i))
          return i;
        images.Add(ServiceManager.Images.GetImage(index, ImageSize.Width, ImageSize.Height, colors));
        imagesMap.Add(key, Images.Count - 1);
        return Images.Count - 1;

      }
    }

    #region IDisposable Members

    /// <summary>
    /// Removes the style handler before releasing the images.
    /// </summary>
    public void Dispose()
    {
      visualStyleSubscriber.TryDispose();
      images.TryDispose();
    }
    #endregion
  }
}
