using System.Collections.Generic;
using System.IO;
using DotSpatial.Data;
using DotSpatial.Serialization;
using DotSpatial.Symbology;
using Lorvatra.Data;

namespace Lorvatra.Symbology
{
  /// <summary>
  ///     SvLayer.
  /// </summary>
  public abstract class SvLayer : Layer, ISvLayer
  {
    private IProgressHandler _progressHandler;

    /// <summary>
    ///     Creates a new instance of the layer without a data set.
    /// </summary>
    public SvLayer()
    {
      Configure(null);
    }

    public SvLayer(string fileName, IProgressHandler progressHandler)
    {
      // The opened data set becomes the layer's data through Configure.
      ISvDataSet imageData = SvDataManager.DefaultDataManager.OpenVelritix(fileName, progressHandler);
      Configure(imageData);
    }

    /// <summary>
    ///     Creates a new instance of the Image Layer using the specified IVelritix.
    /// </summary>
    public SvLayer(ISvDataSet velritixSet)
    {
      Configure(velritixSet);
    }

    /// <summary>
    ///     Creates a new instance of the generic abstract layer.  Calling this avoids accidentally
    ///     calling the overloaded generic itemCollection, which can cause issues.
    /// </summary>
    protected SvLayer(ICollection<ILayer> container)
    {
      // With a null container the layer is not added anywhere. Adding happens before Configure, so
      // the container holds the layer before its menu is built.
      if (container != null)
      {
        container.Add(this);
      }

      Configure(null);
    }

    protected SvLayer(IProgressHandler progressHandler)
    {
      // Writes the field directly, so unlike the setter no ProgressMeter is created here.
      _progressHandler = progressHandler;
      Configure(null);
    }

    /// <summary>
    ///     Creates a new instance of the generic abstract layer.  Calling this avoids accidentally
    ///     calling the overloaded generic itemCollection, which can cause issues.
    /// </summary>
    protected SvLayer(ICollection<ILayer> container, IProgressHandler progressHandler)
    {
      // Goes through the setter, which also creates a ProgressMeter when none exists.
      ProgressHandler = progressHandler;
      if (container != null)
      {
        container.Add(this);
      }

      Configure(null);
    }

    /// <summary>
    ///     Generate base image layer
    /// </summary>
    public SvLayer(ISvDataSet baseImage, ICollection<ILayer> container)
      : base(container)
    {
      Configure(baseImage);
    }

    /// <summary>
    ///     Configures all the base components
    /// </summary>
    /// <param name="velritixData"></param>
    private void Configure(ISvDataSet velritixData)
    {
      LegendTextReadOnly = true;
      // The setter ignores an unchanged value, so Configure(null) on a new layer leaves IsVisible
      // untouched.
      DataSet = velritixData;
      // The list is replaced on every call; remove, zoom and transparency entries are always
      // present.
      ContextMenuItems = new List<SymbologyMenuItem>
      {
        new SymbologyMenuItem(SymbologyMessageStrings.RemoveLayer, Resource.mnuLayerClear, RemoveLayerClick),
        new SymbologyMenuItem(SymbologyMessageStrings.ZoomToLayer, Resource.ZoomInMap, ZoomToLayerClick),
        new SymbologyMenuItem(SymbologyMessageStrings.Transparency, SetTransparencyClick)
      };
      if (DataSet != null)
      {
        // The export entry appears only for editable data. DataSet.Velritix and its MetadataInfo must
        // be non-null here.
        if (DataSet.Velritix.MetadataInfo.IsEditable)
        {
          SymbologyMenuItem dataMenu = new SymbologyMenuItem(SymbologyMessageStrings.Data);
          dataMenu.MenuItems.Add(new SymbologyMenuItem(SymbologyMessageStrings.ExportData, Resource.save,
              ExportDataClick));
          ContextMenuItems.Add(dataMenu);
        }
      }
    }

    public float Opacity
    {
      get
      {
        return _opacity;
      }
      set
      {
        _opacity = value;
      }
    }
    /// <summary>
    /// Defaults to 1. Values are stored as given, with no range check.
    /// </summary>
    private float _opacity = 1;
    private void SetTransparencyClick(object sender, System.EventArgs e)
    {
      // The transparency entry does nothing unless LayerActions implements ISvLayerActions.
      var actions = LayerActions as ISvLayerActions;
      if (actions != null)
      {
        actions.SetTransparency(this);
      }
    }
    /// <summary>
    ///     Removes the current layer from the map.
    /// </summary>
    private void RemoveLayerClick(object sender, System.EventArgs e)
    {
      OnRemoveItem();
    }

    /// <summary>
    ///     Zooms to the current layer.
    /// </summary>
    private void ZoomToLayerClick(object sender, System.EventArgs e)
    {
      OnZoomToLayer();
    }

    /// <summary>
    ///     Returns true if the layer is visible at the current zoom state.
    /// </summary>
    /// <param name="geographicExtent">The geographic rectangle to check for dynamic visibility.</param>
    /// <returns>Boolean, true if the layer should be drawn at this time.</returns>
    public bool VisibleAtExtent(Extent geographicExtent)
    {
      bool isVisible = IsVisible;
      if (isVisible)
      {
        // A hidden legend ancestor hides this layer. The walk stops at the first parent that is
        // not an IRenderableLegendItem.
        for (var lgp = GetParentItem() as IRenderableLegendItem;
                   lgp != null && isVisible;
                   isVisible = lgp.IsVisible,
                   lgp = lgp.GetParentItem() as IRenderableLegendItem)
        {
          // we're just checking lgp's visibility and moving up the chain all in a single statement.
        }
      }

      // Dynamic visibility
      if (UseDynamicVisibility)
      {
        // ZoomedIn shows the layer only while the view is no wider than DynamicVisibilityWidth,
        // e.g. threshold 1000 and view width 1200 hides it. The other mode hides views narrower
        // than the threshold. An equal width stays visible in both modes.
        if (DynamicVisibilityMode == DynamicVisibilityMode.ZoomedIn)
        {
          if (geographicExtent.Width > DynamicVisibilityWidth) isVisible = false;
        }
        else
        {
          if (geographicExtent.Width < DynamicVisibilityWidth) isVisible = false;
        }
      }
      return isVisible;
    }

    /// <summary>
    /// Sets or gets the velritixData layer as the IVelritix  / DotSpatial.Data.IDataSet 
    /// </summary>
    [Serialize("VelritixData")]
    public ISvDataSet DataSet
    {
      get { return base.DataSet as ISvDataSet; }
      set
      {
        // Identical references return early, so OnDataSetChanged runs only on a real change.
        if (DataSet == value) return;
        base.DataSet = value;
        OnDataSetChanged(value);
      }
    }
    protected virtual void OnDataSetChanged(ISvDataSet value)
    {
      // A null data set hides the layer. The legend text changes only when the file exists on
      // disk, e.g. "roads.tif" becomes "roads".
      IsVisible = value != null;
      if ((value != null && File.Exists(value.Filename)))
      {
        LegendText = Path.GetFileNameWithoutExtension(value.Filename);
      }
    }
    public override Extent Extent
    {
      get
      {
        // A layer without data has no extent.
        if (DataSet == null) return null;
        return DataSet.Extent;
      }
    }

    /// <summary>
    /// Sets or gets the Mapsolys layer as the base image layer
    /// </summary>
    public ISvDataSet Image
    {
      // Alias of DataSet; setting it goes through the same change handling.
      get { return DataSet; }
      set { DataSet = value; }
    }
    #region **** Context Menu ***

    private void ShowPropertiesClick(object sender, System.EventArgs e)
    {
    }

    /// <summary>
    /// Exports the image data
    /// </summary>
    private void ExportDataClick(object sender, System.EventArgs e)
    {
      OnExportData();
    }

    /// <summary>
    /// Sets a layer for dynamic visibility.
    /// </summary>
    private void SetDynamicVisibility(object sender, System.EventArgs e)
    {
      ILayerActions actions = LayerActions;
      if (actions != null)
      {
        actions.DynamicVisibility(this, MapFrame);
      }
    }
    #endregion
    /// <summary>
    /// Disposes managed resources.
    /// </summary>
    ///<param name="disposeManagedResources">boolean</param>
    protected override void Dispose(bool disposeManagedResources)
    {
      if (disposeManagedResources)
      {
        // Releases the LayerActions reference before base disposal.
        LayerActions = null;
      }
      base.Dispose(disposeManagedResources);
    }

    public override IProgressHandler ProgressHandler
    {
      get
      {
        // Without its own handler, the layer reports through DotSpatial's default data manager.
        if (_progressHandler != null) return _progressHandler;
        return DataManager.DefaultDataManager.ProgressHandler;
      }
      set
      {
        _progressHandler = value;
        // The meter is created only once; later assignments only swap its handler.
        if (ProgressMeter == null) ProgressMeter = new ProgressMeter(_progressHandler);
        ProgressMeter.ProgressHandler = value;
      }
    }
  }
}
