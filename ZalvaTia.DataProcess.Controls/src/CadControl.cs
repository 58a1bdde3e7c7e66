/*
 * A WinForms panel that shows a DWG drawing through a Teigha rendering device and lets the user
 * pan, zoom with the wheel and refresh it. Everything hangs off the Database setter.
 * DatabaseChanging tears down the old layout subscription, the panel Graphics and the device.
 * DatabaseChanged makes the new database the working one, subscribes to layout switches and builds
 * a WinOpenGL device bound to this window's handle and HDC. Mouse handlers keep pixel points in
 * _startClickPoint and _endClickPoint and move the active view through CadHelper, while OnPaint
 * redraws by calling the device's Update. OpenDwg swaps drawings through Clear(true), and Close
 * releases everything, including the database.
 */
namespace ZalvaTia.DataProcess.Controls
{
    #region using
    using System;
    using System.Drawing;
    using System.Runtime.CompilerServices;
    using System.Windows.Forms;
    using ZalvaTia.DataProcess.Conversions;
    using Teigha.DatabaseServices;
    using Teigha.Geometry;
    using Teigha.GraphicsInterface;
    using Teigha.GraphicsSystem;
    using Teigha.Runtime;
    using FirstFloor.ModernUI.Windows.Controls;
    using View = Teigha.GraphicsSystem.View;
    #endregion

    /// <summary>
    /// CAD控件类
    /// </summary>
    public class CadControl : Panel
    {
        #region 声明字段

        /// <summary>
        /// Null until InitializeGraphics succeeds and again after any teardown; every mouse handler
        /// returns early while it is null, but the view methods below use it unchecked, so they
        /// need a loaded database.
        /// </summary>
        public LayoutHelperDevice _helperDevice; //输出设备
        private LayoutManager _layoutManager;
        /// <summary>
        /// Kept as a field because its HDC is handed to the device; it must have ReleaseHdc called
        /// before it is disposed.
        /// </summary>
        private Graphics _panelGraphics; //图像界面
        /// <summary>
        /// Stored in control pixel coordinates (e.X, e.Y), not world coordinates.
        /// </summary>
        private Point2d _startClickPoint = new Point2d(); //开始点击的点
        private Point2d _endClickPoint = new Point2d(); //结束点击的点
        private MapOptions _mapOption = MapOptions.None; //鼠标选择类型
        /// <summary>
        /// Holds the tool in use before a middle-button press switched to Pan, so OnMouseUp can
        /// restore it.
        /// </summary>
        private MapOptions _originMapOption = MapOptions.None; //初始鼠标类型
        private Database _database;//数据库
        #endregion

        #region 组件对象声明

        private System.ComponentModel.IContainer components;//组件
        private ContextMenuStrip contextMenuStrip1;//菜单条

        #endregion

        #region 声明属性
        /// <summary>
        /// 数据库属性
        /// </summary>
        public Database Database
        {
            get { return _database; }
            // Nothing happens when the same instance is assigned again; otherwise teardown runs on
            // the old value before the field changes, and setup then reads the new value through
            // the property.
            set
            {
                if (_database != value)
                {
                    DatabaseChanging(_database);
                    _database = value;
                    DatabaseChanged();
                }
            }
        }

        #endregion

        #region 构造函数
        /// <summary>
        /// 构造函数
        /// </summary>
        public CadControl()
        {
            InitializeComponent();//初始化组件
            // The refresh entry runs RefreshCache; the menu itself is shown from OnMouseUp on a
            // right click.
            contextMenuStrip1.Items.Add("刷新").Click += RefreshItem_Click;
            this.BackColor = Color.White;
        }

        /// <summary>
        /// With a null database nothing is built, so the control stays empty and all mouse input is
        /// ignored.
        /// </summary>
        private void DatabaseChanged()
        {
            //初始化附加文件
            if (Database != null)
            {
                // The working database is set before LayoutManager.Current is read, and
                // LayoutSwitched then rebuilds the device through ReinitGraphDevice whenever the
                // layout changes.
                HostApplicationServices.WorkingDatabase = Database;
                _layoutManager = LayoutManager.Current;
                _layoutManager.LayoutSwitched += ReinitGraphDevice;
                InitializeGraphics();
                // A 1x1 invalidation is enough to trigger OnPaint, which updates the whole device
                // regardless of the clip rectangle; the same idiom is used throughout this class.
                this.Invalidate(new Rectangle(0, 0, 1, 1));
            }
        }

        /// <summary>
        /// Only releases what the control built around the old database; the database itself is not
        /// disposed here, which is left to Clear(true) or the owner.
        /// </summary>
        private void DatabaseChanging(Database oldDatabase)
        {
            if (oldDatabase != null)
            {
                if (_layoutManager != null)
                {
                    _layoutManager.LayoutSwitched -= ReinitGraphDevice;
                    HostApplicationServices.WorkingDatabase = null;
                    _layoutManager = null;
                }
                if (_panelGraphics != null)
                {
                    // This Graphics lent its HDC to the device, so the HDC is taken back and the
                    // Graphics released together with the device.
                    _panelGraphics.ReleaseHdc();
                    _panelGraphics.Dispose();
                    _panelGraphics = null;
                }
                if (_helperDevice != null)
                {
                    _helperDevice.Dispose();
                    _helperDevice = null;
                }
                this.Invalidate(new Rectangle(0, 0, 1, 1));
            }
        }

        #endregion

        #region 属性方法

        /// <summary>
        /// 缩放属性
        /// </summary>
        public double ScaleFactor
        {
            get { return GetScaleFactor(); }
            set { SetScaleFactor(value); }
        }

        /// <summary>
        /// 地图点击属性
        /// </summary>
        public MapOptions MapOption
        {
            get
            {
                return _mapOption;
            }
            set
            {
                // Only None and Pan change the cursor; ZoomIn, ZoomOut and Select keep whatever
                // cursor was already showing.
                _mapOption = value;

                switch (_mapOption)
                {
                    case MapOptions.None:
                        this.Cursor = Cursors.Arrow;
                        break;
                    case MapOptions.Pan:
                        this.Cursor = Cursors.Hand;
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// 刷新对象
        /// </summary>
        void RefreshItem_Click(object sender, EventArgs e)
        {
            RefreshCache();
        }
        #endregion

        #region 重写基类的方法
        /// <summary>
        /// 鼠标进入组件事件
        /// </summary>
        /// <param name="e">参数</param>
        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);
            //获取焦点,方便鼠标滚轮滚动
            this.Focus();
        }

        /// <summary>
        /// 鼠标按键按下事件
        /// </summary>
        /// <param name="e">参数</param>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (_helperDevice == null) return;

            switch (e.Button)
            {
                case MouseButtons.Left:
                    switch (MapOption)
                    {
                        case MapOptions.ZoomIn:
                        case MapOptions.ZoomOut:
                        case MapOptions.Select:
                        case MapOptions.Pan:
                            // A left press only records where a drag starts; a press in None mode
                            // records nothing.
                            _startClickPoint = new Point2d(e.X, e.Y);
                            break;
                        default:
                            break;
                    }
                    break;
                case MouseButtons.Middle:
                    // The middle button pans whatever the current tool is: the tool is saved, Pan
                    // is set (which also shows the hand cursor), and the tool is restored on
                    // release.
                    _originMapOption = MapOption;
                    MapOption = MapOptions.Pan;
                    _startClickPoint = new Point2d(e.X, e.Y);
                    break;
                case MouseButtons.Right:

                    break;

            }
            base.OnMouseDown(e);
        }

        /// <summary>
        /// 鼠标按键按下之后移动事件
        /// </summary>
        /// <param name="e">参数</param>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (_helperDevice == null) return;

            switch (e.Button)
            {
                case MouseButtons.Left:
                    switch (MapOption)
                    {
                        case MapOptions.ZoomIn:
                        case MapOptions.ZoomOut:
                        case MapOptions.Select:
                            // For drag tools the end point follows the mouse and a repaint is
                            // requested; the view itself is not changed.
                            _endClickPoint = new Point2d(e.X, e.Y);
                            this.Invalidate(new Rectangle(0, 0, 1, 1));
                            break;
                        case MapOptions.Pan:
                            _endClickPoint = new Point2d(e.X, e.Y);
                            // Panning is incremental: each move pans only by the step since the
                            // previous move, and the start is then reset to the current point. For
                            // example, a press at (100,100) and a move to (110,105) pan by (10,5),
                            // and the next move is measured from (110,105).
                            PanMap(_startClickPoint, _endClickPoint);
                            _startClickPoint = new Point2d(e.X, e.Y);
                            break;
                        default:
                            break;
                    }
                    break;
                case MouseButtons.Middle:
                    // Same incremental pan as left-button Pan mode, driven by the start point that
                    // was set on the middle press.
                    _endClickPoint = new Point2d(e.X, e.Y);
                    PanMap(_startClickPoint, _endClickPoint);
                    _startClickPoint = new Point2d(e.X, e.Y);
                    break;
                case MouseButtons.Right:

                    break;
                default:
                    break;
            }
            base.OnMouseMove(e);
        }

        /// <summary>
        /// 鼠标按键释放后的事件
        /// </summary>
        /// <param name="e">参数</param>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (_helperDevice == null) return;

            switch (e.Button)
            {
                case MouseButtons.Left:
                    switch (MapOption)
                    {
                        case MapOptions.ZoomIn:
                        case MapOptions.ZoomOut:
                        case MapOptions.Select:
                            // The final end point is recorded and a repaint requested; no zoom or
                            // selection is applied to the view here.
                            _endClickPoint = new Point2d(e.X, e.Y);
                            this.Invalidate(new Rectangle(0, 0, 1, 1));
                            break;
                        default:
                            break;
                    }
                    break;
                case MouseButtons.Middle:
                    MapOption = _originMapOption;
                    break;
                case MouseButtons.Right:
                    // The context menu opens at the cursor in this control's coordinates.
                    contextMenuStrip1.Show(this, e.Location);
                    break;

            }
            base.OnMouseUp(e);
            //获取焦点,方便鼠标滚轮滚动
            this.Focus();
        }

        #endregion

        #region

        /// <summary>
        /// 获取图像比例尺
        /// </summary>
        /// <returns>图像比例尺</returns>
        public double GetScaleFactor()
        {
            // Maps the top-left and bottom-right pixels to world space and takes world units per
            // pixel along X. Multiplying by 96 pixels per inch and dividing by 0.0254 metres per
            // inch gives world units per metre of screen at 96 DPI. For example, 1000 px spanning
            // 500 units gives 0.5 × 96 / 0.0254 ≈ 1890. A zero width divides by zero.
            Point3d topLeft = PixelToWorld(0, 0);
            double dist = Math.Abs((PixelToWorld(this.Width, this.Height).X - topLeft.X) / this.Width);
            return dist * 96 / 0.0254;
        }

        /// <summary>
        /// 设置图像比例尺
        /// </summary>
        /// <param name="scaleFactor">比例尺</param>
        public void SetScaleFactor(double scaleFactor)
        {
            // The zoom factor is the ratio of the current scale to the target scale. For example,
            // going from 2000 to 1000 passes 2 to Zoom; with a target of 0 the division gives
            // infinity.
            double factor = this.ScaleFactor / scaleFactor;
            // Each ActiveView call yields a View wrapper that this using disposes when the block
            // ends.
            using (View view = _helperDevice.ActiveView)
            {
                view.Zoom(factor);
                this.Invalidate(new Rectangle(0, 0, 1, 1));
            }
        }

        /// <summary>
        /// 像素转换
        /// </summary>
        /// <param name="pixelX">像素X</param>
        /// <param name="pixelY">像素Y</param>
        /// <returns>转换后的像素</returns>
        public Point3d PixelToWorld(int pixelX, int pixelY)
        {
            // Projects the view position to device pixels, truncated to whole pixels, and takes
            // the offset from there to the requested pixel. The view is shifted by minus that
            // offset, its position is read as the answer, and then it is shifted back so the
            // visible view is left where it was. For example, with the position at pixel
            // (400,300), asking for (0,0) gives an offset of (-400,-300), a shift by (400,300), a
            // read, and a shift by (-400,-300).
            Point3d worldPnt = new Point3d();
            using (View view = _helperDevice.ActiveView)
            {
                worldPnt = view.Position;
                worldPnt = worldPnt.TransformBy(view.WorldToDeviceMatrix);
                double deltaX = (int)worldPnt.X;
                double deltaY = (int)worldPnt.Y;

                deltaX = pixelX - deltaX;
                deltaY = pixelY - deltaY;
                CadHelper.Transform(view, -deltaX, -deltaY);
                worldPnt = view.Position;
                CadHelper.Transform(view, deltaX, deltaY);
            }
            return worldPnt;
        }

        /// <summary>
        /// 鼠标滚轮滚动事件
        /// </summary>
        /// <param name="e">参数</param>
        protected override void OnMouseWheel(MouseEventArgs e)
        {
            // Zooms about the cursor: the view is shifted by the cursor's offset from the view
            // position, zoomed, then shifted back. The steps 1.25 and 0.8 are reciprocals, so one
            // notch up and one notch down restore the same zoom, and any positive Delta counts as
            // a single step whatever its size.
            if (_helperDevice != null)
            {
                using (View view = _helperDevice.ActiveView)
                {
                    Point3d worldPnt = view.Position;
                    worldPnt = worldPnt.TransformBy(view.WorldToDeviceMatrix);
                    double deltaX = (int)worldPnt.X;
                    double deltaY = (int)worldPnt.Y;

                    deltaX = e.X - deltaX;
                    deltaY = e.Y - deltaY;
                    CadHelper.Transform(view, -deltaX, -deltaY);
                    view.Zoom(e.Delta > 0 ? 1.25 : 0.8);
                    CadHelper.Transform(view, deltaX, deltaY);
                    this.Invalidate(new Rectangle(0, 0, 1, 1));
                }
            }
            base.OnMouseWheel(e);
        }
        #endregion

        #region


        /// <summary>
        /// 绘制组件事件
        /// </summary>
        /// <param name="e">参数</param>
        protected override void OnPaint(PaintEventArgs e)
        {
            // base.OnPaint is not called, so handlers of the Paint event are not raised; drawing
            // comes only from the device's Update, and a Teigha exception during the update is
            // swallowed so it does not escape painting.
            if (_helperDevice != null)
            {
                //当过程中发生异常时更新的措施
                try
                {
                    _helperDevice.Update();
                }
                catch (Teigha.Runtime.Exception)
                {
                }
            }
        }

        /// <summary>
        /// 缩放到数据库所指定的范围
        /// </summary>
        public void ZoomToExtent()
        {
            // Updates the device directly rather than invalidating, and needs both a database and
            // a device.
            CadHelper.ZoomToExtents(Database);
            _helperDevice.Update();
        }

        /// <summary>
        /// 控件大小属性
        /// </summary>
        /// <param name="e">参数</param>
        protected override void OnSizeChanged(EventArgs e)
        {
            ResizeControl();
            base.OnSizeChanged(e);
        }

        /// <summary>
        /// 重设组件大小
        /// </summary>
        private void ResizeControl()
        {
            if (_helperDevice != null)
            {
                // Bounds are in parent coordinates, so offsetting by minus Location moves the
                // rectangle to the control's own origin. For example, bounds (10,20,800,600)
                // become (0,0,800,600), which is the size given to the device.
                Rectangle r = this.Bounds;
                r.Offset(-this.Location.X, -this.Location.Y);
                _helperDevice.OnSize(r);
                this.Invalidate(new Rectangle(0, 0, 1, 1));
            }
        }

        #endregion

        #region 私有方法
        /// <summary>
        /// 初始化图像
        /// </summary>
        private void InitializeGraphics()
        {

            try
            {
                // The Graphics and its HDC stay alive in _panelGraphics after this method returns,
                // because the device draws through them.
                _panelGraphics = Graphics.FromHwnd(this.Handle);
                // The module and device wrappers are disposed when these usings end; only the
                // helper device built from them is kept in the field.
                using (var gs = (GsModule)SystemObjects.DynamicLinker.LoadModule("WinOpenGL.txv", false, true))
                    using (var device = gs.CreateDevice())
                {
                    // Setup device properties
                    using (var prs = device.Properties)
                    {
                        // Each property is set only when the device reports it, so a device
                        // lacking one is configured without error.
                        if (prs.Contains("WindowHWND"))
                            prs.AtPut("WindowHWND", new RxVariant(Handle.ToInt32()));
                        if (prs.Contains("WindowHDC"))
                            prs.AtPut("WindowHDC", new RxVariant(_panelGraphics.GetHdc().ToInt32()));
                        if (prs.Contains("DoubleBufferEnabled"))
                            prs.AtPut("DoubleBufferEnabled", new RxVariant(true));
                        if (prs.Contains("EnableSoftwareHLR"))
                            prs.AtPut("EnableSoftwareHLR", new RxVariant(true));
                        if (prs.Contains("DiscardBackFaces"))
                            prs.AtPut("DiscardBackFaces", new RxVariant(true));
                    }

                    var cxt = new ContextForDbDatabase(Database);
                    cxt.UseGsModel = true;
                    // Builds the views of the currently active layout, which is why a layout
                    // switch needs a full rebuild.
                    _helperDevice = LayoutHelperDevice.SetupActiveLayoutViews(device, cxt);

                    _helperDevice.BackgroundColor = Color.FromArgb(33, 40, 48);
                }
                _helperDevice.SetLogicalPalette(Device.DarkPalette);
                // Gives the new device the current client size and requests the first paint.
                ResizeControl();
            }
            catch (System.Exception ex)
            {

                // Any failure, such as the module not loading, is reported in a message box; the
                // device can then stay null, which leaves mouse input ignored.
                ShowMessage(ex.Message, "系统异常");
            }
        }

        /// <summary>
        /// 重绘一次图像
        /// </summary>
        /// <param name="sender">参数</param>
        /// <param name="e">参数</param>
        private void ReinitGraphDevice(object sender, Teigha.DatabaseServices.LayoutEventArgs e)
        {
            // Runs on LayoutSwitched: the device built for the previous layout is disposed before
            // its Graphics, and then everything is rebuilt for the layout now active.
            if (_helperDevice != null)
            {
                _helperDevice.Dispose();
                _helperDevice = null;
            }
            if (_panelGraphics != null)
            {
                // InitializeGraphics makes a new Graphics and hands its HDC to the new device.
                _panelGraphics.ReleaseHdc();
                _panelGraphics.Dispose();
                _panelGraphics = null;
            }
            InitializeGraphics();
        }

        /// <summary>
        /// 提示信息
        /// </summary>
        /// <param name="text">内容</param>
        /// <param name="title">标题</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void ShowMessage(string text, string title)
        {
            // The WPF message box is named only here, so Mono, which has no WPF, compiles the
            // methods that call this one and fails only when a message is shown.
            ModernDialog.ShowMessage(text, title, System.Windows.MessageBoxButton.OK);
        }

        #endregion

        #region 公用方法

        /// <summary>
        /// 打开Dwg文件
        /// </summary>
        /// <param name="dwgPath">文件路径</param>
        public void OpenDwg(string dwgPath)
        {
            // isRead is cleared only when ReadDwgFile throws; the new database is then disposed at
            // once and the message shown.
            bool isRead = true;
            Database database = new Database(false, false);
            try
            {
                // The file is opened read-only with full sharing, and an empty password is passed.
                database.ReadDwgFile(dwgPath, Teigha.DatabaseServices.FileOpenMode.OpenForReadAndAllShare, false, "");
            }
            catch (System.Exception ex)
            {
                database.Dispose();
                ShowMessage(ex.Message, "系统异常");
                isRead = false;
            }
            // A file that fails to read never replaces the current drawing; a drawing that is
            // replaced is detached and released by Clear(true) first.
            if (isRead)
            {
                Clear(true);
                Database = database;
            }
            //获取焦点,方便鼠标滚轮滚动
            this.Focus();

        }

        /// <summary>
        /// 清除数据
        /// </summary>
        public void Clear(bool disposing = false)
        {
            // With disposing set, the database is detached first so that DatabaseChanging releases
            // the device while the database is still alive, and only then is it disposed. Without
            // it, the database is only detached and stays owned by the caller.
            if (disposing)
            {
                if (this.Database != null)
                {
                    var db = Database;
                    Database = null;
                    db.Dispose();
                }
            }
            else
            {
                Database = null;    
            }
            
        }

        /// <summary>
        /// 关闭
        /// </summary>
        public void Close()
        {
            // This releases everything directly without DatabaseChanging; the layout handler is
            // unhooked as there, so a later layout switch or drawing finds none left over.
            if (_layoutManager != null)
            {
                _layoutManager.LayoutSwitched -= ReinitGraphDevice;
                HostApplicationServices.WorkingDatabase = null;
                _layoutManager = null;
            }
            if (_panelGraphics != null)
            {
                _panelGraphics.ReleaseHdc();
                _panelGraphics.Dispose();
                _panelGraphics = null;
            }
            if (_helperDevice != null)
            {
                _helperDevice.Dispose();
                _helperDevice = null;
            }
            // Unlike Clear(false), Close also disposes the database, so a database assigned from
            // outside must not be used after Close.
            if (_database != null)
            {
                _database.Dispose();
                _database = null;
            }
        }

        #endregion

        #region 私有方法

        /// <summary>
        /// 平移地图
        /// </summary>
        /// <param name="startPoint">开始点</param>
        /// <param name="endPoint">结束点</param>
        private void PanMap(Point2d startPoint, Point2d endPoint)
        {
            // Both points are in control pixels; CadHelper turns their difference into a view
            // move.
            using (View view = _helperDevice.ActiveView)
            {
                CadHelper.Transform(view, startPoint, endPoint);
                this.Invalidate(new Rectangle(0, 0, 1, 1));
            }
        }

        /// <summary>
        /// 刷新缓存
        /// </summary>
        public void RefreshCache()
        {
            // Needs both a loaded database and a built device; otherwise the user is told to add
            // data.
            if (_database == null || _helperDevice == null)
            {
                ShowMessage("请添加数据", "提示              ");
                return;
            }
            // TileMode must be true, which is the model-space case asked for in the message below;
            // otherwise only a message is shown.
            if (_database.TileMode)
            {
                try
                {
                    using (View view = _helperDevice.ActiveView)
                    {
                        // Refreshes only when twice the view width is less than the drawing's X
                        // extent, meaning the view shows under half of it. For example, with
                        // extents spanning 1000, a width of 400 refreshes (800 < 1000), while a
                        // width of 600 returns silently (1200 ≥ 1000).
                        if (view.FieldWidth * 2 < (_database.Extmax.X - _database.Extmin.X))
                        {
                            // Drops the whole cached model before Update so every entity is
                            // regenerated, not only the changed ones.
                            _helperDevice.Model.Invalidate(InvalidationHint.kInvalidateAll);
                            _helperDevice.Update();
                        }
                        else
                        {
                            return;
                        }
                    }
                }
                catch (System.Runtime.InteropServices.SEHException ex)
                {
                    ShowMessage(string.Format("刷新失败，请重试！，错误信息：{0}", ex.ToString()), "系统异常");
                }

            }
            else
            {
                ShowMessage("请设置图纸为‘Model’模式！", "系统异常");
            }
        }

        #endregion

        #region 组件初始化方法

        /// <summary>
        /// Only the designer components, including the context menu, are released here; the device,
        /// the Graphics and the database are released by Close or Clear(true).
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The context menu is created inside components so that Dispose frees it.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.SuspendLayout();
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            // 
            // CadControl
            // 
            this.Name = "CadControl";
            this.ResumeLayout(false);
        }
        #endregion
    }
}
