// Stand-in for DotSpatial.Symbology.Layer and its legend and visibility interfaces (DotSpatial is
// not served): a layer's data set, extent, legend text, visibility, context menu and the events
// its menu actions raise. Nothing is drawn.
using System;
using System.Collections.Generic;
using DotSpatial.Data;

namespace DotSpatial.Symbology
{
    public interface ILegendItem
    {
        ILegendItem GetParentItem();
    }

    public interface IRenderableLegendItem : ILegendItem
    {
        bool IsVisible { get; set; }
    }

    public enum DynamicVisibilityMode
    {
        ZoomedIn,
        ZoomedOut
    }

    public interface IDynamicVisibility
    {
        bool UseDynamicVisibility { get; set; }
        double DynamicVisibilityWidth { get; set; }
        DynamicVisibilityMode DynamicVisibilityMode { get; set; }
    }

    /// <summary>
    /// The map frame a layer is drawn in.
    /// </summary>
    public partial interface IFrame
    {
    }

    public interface ILayerActions
    {
        void DynamicVisibility(IDynamicVisibility e, IFrame mapFrame);
    }

    public interface ILayer : IRenderableLegendItem, IDynamicVisibility, IDisposable
    {
    }

    public abstract class Layer : ILayer
    {
        private ILegendItem _parentItem;
        private IProgressHandler _progressHandler;

        protected Layer()
        {
        }

        /// <summary>
        /// Adds the layer to the container, unless the container is null.
        /// </summary>
        protected Layer(ICollection<ILayer> container)
        {
            if (container != null) container.Add(this);
        }

        public event EventHandler RemoveItem;
        public event EventHandler ZoomToLayer;
        public event EventHandler ExportData;

        public IDataSet DataSet { get; set; }

        public virtual Extent Extent
        {
            get { return MyExtent; }
        }

        protected Extent MyExtent { get; set; }

        public string LegendText { get; set; }
        public bool LegendTextReadOnly { get; set; }
        public bool IsVisible { get; set; } = true;
        public List<SymbologyMenuItem> ContextMenuItems { get; set; } = new List<SymbologyMenuItem>();

        public bool UseDynamicVisibility { get; set; }
        public double DynamicVisibilityWidth { get; set; }
        public DynamicVisibilityMode DynamicVisibilityMode { get; set; }

        public ILayerActions LayerActions { get; set; }
        public IFrame MapFrame { get; set; }

        protected ProgressMeter ProgressMeter { get; set; }

        public virtual IProgressHandler ProgressHandler
        {
            get { return _progressHandler; }
            set { _progressHandler = value; }
        }

        public ILegendItem GetParentItem()
        {
            return _parentItem;
        }

        public void SetParentItem(ILegendItem value)
        {
            _parentItem = value;
        }

        /// <summary>
        /// Asks for the layer to be drawn again; nothing is drawn here.
        /// </summary>
        public virtual void Invalidate()
        {
        }

        protected virtual void OnRemoveItem()
        {
            RemoveItem?.Invoke(this, EventArgs.Empty);
        }

        protected virtual void OnZoomToLayer()
        {
            ZoomToLayer?.Invoke(this, EventArgs.Empty);
        }

        protected virtual void OnExportData()
        {
            ExportData?.Invoke(this, EventArgs.Empty);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposeManagedResources)
        {
        }
    }
}
