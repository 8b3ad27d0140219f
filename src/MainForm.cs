/*
 * Runs the main window: a bitmap from an image file or a site file is shown stretched in a picture
 * box inside a scrolling panel, then marked up, zoomed, scaled, cropped, undone and saved.
 * iFloorHistory[0] is the live, grid-free image. Each click first pushes an undo copy, then draws
 * into that image in image pixels, converted from picture-box coordinates by the Normalize
 * methods, and hands it back to the box. The pressed tbMain button's index becomes CursorMode,
 * which steers MouseDown, MouseMove and Paint, while MeasureState and ObjectState count steps
 * across clicks. HiveSite holds the calibration that the rulers and status bar read on repaint.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

namespace SiteInitiator
{
	/// <summary>
	/// Summary description for MainForm.
	/// </summary>
	public class MainForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem menuItem5;
		private System.Windows.Forms.MenuItem menuItem8;
		private System.Windows.Forms.MenuItem menuItem9;
		private System.Windows.Forms.MenuItem menuItem10;
		private System.Windows.Forms.MenuItem menuItem11;
		private System.Windows.Forms.MenuItem menuItem12;
		// Tool Bar Buttons

		private System.Windows.Forms.ToolBarButton tbbArrow;
		private System.Windows.Forms.ToolBarButton tbbRuler;
		private System.Windows.Forms.ToolBarButton tbbMicrowave;
		private System.Windows.Forms.ToolBarButton tbbDirAnt;
		private System.Windows.Forms.ToolBarButton tbbPhone;
		private System.Windows.Forms.ToolBarButton tbbText;
		private System.Windows.Forms.ToolBarButton tbbCompass;
		private System.Windows.Forms.ToolBarButton tbbZoomIn;
		private System.Windows.Forms.ToolBarButton tbbZoomOut;
		private System.Windows.Forms.ImageList imageList1;
		private System.Windows.Forms.MenuItem miAbout;
		private System.Windows.Forms.MenuItem miNew;
		private System.Windows.Forms.OpenFileDialog fdNew;
		private System.Windows.Forms.ToolBar tbMain;
		private System.Windows.Forms.MenuItem miShowGrid;
		private System.Windows.Forms.MenuItem miOpen;
		private System.Windows.Forms.MenuItem miSave;
		private System.Windows.Forms.MenuItem miSaveAs;
		private System.Windows.Forms.MenuItem miExit;
		private System.Windows.Forms.StatusBar statusBar1;
		private System.Windows.Forms.SaveFileDialog fdSave;
		private System.ComponentModel.IContainer components;


		/// <summary>
		/// Set while a zoom rectangle is being dragged, between MouseDown and MouseUp, so MouseMove
		/// and Paint follow the drag only then.
		/// </summary>
		private bool MouseIsDown = false;
		/// <summary>
		/// True only after the zoom-in button is chosen; it makes a mouse press start the
		/// rubber-band rectangle instead of drawing into the image.
		/// </summary>
		private bool DrawMouseRect = false;
		/// <summary>
		/// MouseRect is the zoom drag in picture-box coordinates, PlaceRect the same drag shifted
		/// by the HotSpot offsets, PlaceRectN its image-pixel form, and CircleRect the bounding
		/// square of a door arc.
		/// </summary>
		private Rectangle MouseRect, SrcRect, DestRect, PlaceRect, PlaceRectN, CircleRect;
		private System.Windows.Forms.ToolBarButton tbbAPA;
		private System.Windows.Forms.ToolBarButton tbbAPB;
		private System.Windows.Forms.ToolBarButton tbbAPG;
		/// <summary>
		/// Image chosen with the custom-image button and stamped at its own pixel size on each
		/// click in mode 15; the previous one is disposed when another is loaded.
		/// </summary>
		Image CustomImage;
		private System.Windows.Forms.ToolBarButton tbbWinFit;
		private System.Windows.Forms.ToolBarButton tbbActualSize;
		private System.Windows.Forms.StatusBarPanel sbpAspRatY;
		private System.Windows.Forms.StatusBarPanel sbpAspRatX;
		private System.Windows.Forms.MenuItem miUndo;
		private System.Windows.Forms.ToolBarButton tbbCustomImage;
		private System.Windows.Forms.ToolBarButton tbbWall;
		private System.Windows.Forms.ToolBarButton tbbDoor;
		private System.Windows.Forms.ToolBarButton tbbWindow;
		private System.Windows.Forms.ToolBarButton toolBarButton1;
		private System.Windows.Forms.ToolBarButton toolBarButton2;
		private int oldX, oldY;
		private System.Windows.Forms.ToolBar tb2;
		private System.Windows.Forms.ToolBarButton tbbScaleBicubic;
		private System.Windows.Forms.ToolBarButton tbbScaleHigh;
		/// <summary>
		/// Slot 0 is the live image that is edited, shown and saved; slots 1 to 3 hold undo copies,
		/// newest in slot 1. ImageHistorySave and ImageHistoryRestore shift the slots.
		/// </summary>
		private Image[] iFloorHistory = new Image[5];
		/// <summary>
		/// Index of the last pressed button in tbMain.Buttons, separators included, so 11 is zoom
		/// in and 17 to 20 are wall, door, double door and window.
		/// </summary>
		private int CursorMode = 0;
		/// <summary>
		/// How many undo copies are held, from 0 to 3.
		/// </summary>
		public int ImageHistoryCount = 0;
		/// <summary>
		/// Set when calibration starts and left set afterwards, so MouseMove and Paint keep
		/// consulting MeasureState.
		/// </summary>
		public bool MeasureMode = false;
		/// <summary>
		/// Calibration step: 0 waits for the first point, 1 drags the first line, 2 and 3 mean it
		/// is done, 4 drags the second line, 5 and 6 mean calibration is done. Paint moves 2 to 3
		/// and 5 to 6 after drawing a finished line.
		/// </summary>
		private int MeasureState = 0;
		/// <summary>
		/// Points 0 and 1 end the first calibration line, 2 and 3 the second, all in picture-box
		/// coordinates.
		/// </summary>
		private Point[] MeasurePoint = new Point[4];
		/// <summary>
		/// Start and end of a two-click wall, door, double door or window in picture-box
		/// coordinates; index 1 follows the mouse between the clicks.
		/// </summary>
		private Point[] AnchorPoint = new Point[4];
		/// <summary>
		/// 0 before the first click of a two-click object and 1 after it; the second click draws
		/// the object and sets it back to 0.
		/// </summary>
		private int ObjectState = 0;
		/// <summary>
		/// Lengths typed in MeasureDlg for the first and second calibration lines.
		/// </summary>
		private int[] MeasureDistance = new int[2];
		private int MeasureType;
		private bool dragging = false;
		private Panel panelFloor;
		private Panel pRulerV;
		private Panel pRulerH;
		private System.Windows.Forms.ToolBarButton tbbScaleBicubicHQ;
		private System.Windows.Forms.ToolBarButton tbbScaleBilinearHQ;
		private System.Windows.Forms.ToolBarButton tbbScaleLow;
		private System.Windows.Forms.ToolBarButton tbbScaleNearestNeighbor;
		private System.Windows.Forms.ToolBarButton tbbScalePreserveLines;
		private System.Windows.Forms.ToolBarButton toolBarButton3;
		private System.Windows.Forms.ToolBarButton tbbScale;
		private System.Windows.Forms.ToolBarButton toolBarButton4;
		private System.Windows.Forms.ToolBarButton tbbCrop;
		private System.Windows.Forms.ImageList imageList2;
		private System.Windows.Forms.ToolBarButton tbbScaleBilinear;
		private System.Windows.Forms.Button button1;
		private System.Windows.Forms.PictureBox pbFloor;
		private System.Windows.Forms.OpenFileDialog fdOpen;
		private System.Windows.Forms.ToolBarButton tbbDoubleDoor;
		/// <summary>
		/// Created by New or Open; until then the rulers use a fixed 10-pixel spacing, the status
		/// panels stay blank and Save does nothing.
		/// </summary>
		private Hss HiveSite;
		private float vScrollMultiplier;
		private float vAbsPos;
		private float hScrollMultiplier;
		private float hAbsPos;
		private double hFactor, wFactor;
		/// <summary>
		/// Interpolation used by Scale Image, chosen with the first buttons of tb2.
		/// </summary>
		private System.Drawing.Drawing2D.InterpolationMode im = InterpolationMode.Bicubic;
		public MainForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// The panel scrolls, so a zoomed picture box larger than the panel stays reachable.
			panelFloor.AutoScroll = true;
			panelFloor.SetAutoScrollMargin(5, 5);
			pbFloor.Width = panelFloor.Width-6;
			pbFloor.Height = panelFloor.Height-6;
			// button1 carries the prompt to open a file and is kept on the picture box's bounds;
			// while the box is hidden, as it is until New or Open, the button is what shows.
			button1.Size = pbFloor.Size;
			button1.Location = pbFloor.Location;

			// A 1 by 1 rectangle at the origin until the first zoom drag sets it.
			MouseRect.X = 0;
			MouseRect.Y = 0;
			MouseRect.Height = 1;
			MouseRect.Width = 1;

			SrcRect.X = 0;
			SrcRect.Y = 0;

			DestRect.X = 0;
			DestRect.Y = 0;
			DestRect.Height = panelFloor.Height;
			DestRect.Width = panelFloor.Width;

			// No image is loaded yet, so this slot starts null; tb2_ButtonClick checks for that
			// before scaling or cropping.
			iFloorHistory[0] = pbFloor.Image;
			// The box first fills the panel; New later resizes it to the image's pixel size.
			pbFloor.Height = panelFloor.Height;
			pbFloor.Width = panelFloor.Width;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(MainForm));
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.miNew = new System.Windows.Forms.MenuItem();
			this.miOpen = new System.Windows.Forms.MenuItem();
			this.miSave = new System.Windows.Forms.MenuItem();
			this.miSaveAs = new System.Windows.Forms.MenuItem();
			this.menuItem5 = new System.Windows.Forms.MenuItem();
			this.miExit = new System.Windows.Forms.MenuItem();
			this.menuItem10 = new System.Windows.Forms.MenuItem();
			this.miUndo = new System.Windows.Forms.MenuItem();
			this.menuItem9 = new System.Windows.Forms.MenuItem();
			this.miShowGrid = new System.Windows.Forms.MenuItem();
			this.menuItem8 = new System.Windows.Forms.MenuItem();
			this.menuItem11 = new System.Windows.Forms.MenuItem();
			this.menuItem12 = new System.Windows.Forms.MenuItem();
			this.miAbout = new System.Windows.Forms.MenuItem();
			this.tbMain = new System.Windows.Forms.ToolBar();
			this.tbbArrow = new System.Windows.Forms.ToolBarButton();
			this.tbbRuler = new System.Windows.Forms.ToolBarButton();
			this.tbbAPA = new System.Windows.Forms.ToolBarButton();
			this.tbbAPB = new System.Windows.Forms.ToolBarButton();
			this.tbbAPG = new System.Windows.Forms.ToolBarButton();
			this.tbbMicrowave = new System.Windows.Forms.ToolBarButton();
			this.tbbDirAnt = new System.Windows.Forms.ToolBarButton();
			this.tbbPhone = new System.Windows.Forms.ToolBarButton();
			this.tbbText = new System.Windows.Forms.ToolBarButton();
			this.tbbCompass = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton2 = new System.Windows.Forms.ToolBarButton();
			this.tbbZoomIn = new System.Windows.Forms.ToolBarButton();
			this.tbbZoomOut = new System.Windows.Forms.ToolBarButton();
			this.tbbWinFit = new System.Windows.Forms.ToolBarButton();
			this.tbbActualSize = new System.Windows.Forms.ToolBarButton();
			this.tbbCustomImage = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton1 = new System.Windows.Forms.ToolBarButton();
			this.tbbWall = new System.Windows.Forms.ToolBarButton();
			this.tbbDoor = new System.Windows.Forms.ToolBarButton();
			this.tbbDoubleDoor = new System.Windows.Forms.ToolBarButton();
			this.tbbWindow = new System.Windows.Forms.ToolBarButton();
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.fdNew = new System.Windows.Forms.OpenFileDialog();
			this.statusBar1 = new System.Windows.Forms.StatusBar();
			this.sbpAspRatX = new System.Windows.Forms.StatusBarPanel();
			this.sbpAspRatY = new System.Windows.Forms.StatusBarPanel();
			this.fdSave = new System.Windows.Forms.SaveFileDialog();
			this.tb2 = new System.Windows.Forms.ToolBar();
			this.tbbScaleBicubic = new System.Windows.Forms.ToolBarButton();
			this.tbbScaleBilinear = new System.Windows.Forms.ToolBarButton();
			this.tbbScaleHigh = new System.Windows.Forms.ToolBarButton();
			this.tbbScaleBicubicHQ = new System.Windows.Forms.ToolBarButton();
			this.tbbScaleBilinearHQ = new System.Windows.Forms.ToolBarButton();
			this.tbbScaleLow = new System.Windows.Forms.ToolBarButton();
			this.tbbScaleNearestNeighbor = new System.Windows.Forms.ToolBarButton();
			this.tbbScalePreserveLines = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton3 = new System.Windows.Forms.ToolBarButton();
			this.tbbScale = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton4 = new System.Windows.Forms.ToolBarButton();
			this.tbbCrop = new System.Windows.Forms.ToolBarButton();
			this.imageList2 = new System.Windows.Forms.ImageList(this.components);
			this.pRulerV = new System.Windows.Forms.Panel();
			this.pRulerH = new System.Windows.Forms.Panel();
			this.panelFloor = new System.Windows.Forms.Panel();
			this.pbFloor = new System.Windows.Forms.PictureBox();
			this.button1 = new System.Windows.Forms.Button();
			this.fdOpen = new System.Windows.Forms.OpenFileDialog();
			((System.ComponentModel.ISupportInitialize)(this.sbpAspRatX)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.sbpAspRatY)).BeginInit();
			this.panelFloor.SuspendLayout();
			this.SuspendLayout();
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.menuItem1,
																					  this.menuItem10,
																					  this.menuItem9,
																					  this.menuItem8});
			// 
			// menuItem1
			// 
			this.menuItem1.Index = 0;
			this.menuItem1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.miNew,
																					  this.miOpen,
																					  this.miSave,
																					  this.miSaveAs,
																					  this.menuItem5,
																					  this.miExit});
			this.menuItem1.Text = "&File";
			// 
			// miNew
			// 
			this.miNew.Index = 0;
			this.miNew.Text = "&New";
			this.miNew.Click += new System.EventHandler(this.miNew_Click);
			// 
			// miOpen
			// 
			this.miOpen.Index = 1;
			this.miOpen.Text = "&Open";
			this.miOpen.Click += new System.EventHandler(this.miOpen_Click);
			// 
			// miSave
			// 
			this.miSave.Index = 2;
			this.miSave.Text = "&Save";
			this.miSave.Click += new System.EventHandler(this.miSave_Click);
			// 
			// miSaveAs
			// 
			this.miSaveAs.Index = 3;
			this.miSaveAs.Text = "Save &As";
			this.miSaveAs.Click += new System.EventHandler(this.miSaveAs_Click);
			// 
			// menuItem5
			// 
			this.menuItem5.Index = 4;
			this.menuItem5.Text = "-";
			// 
			// miExit
			// 
			this.miExit.Index = 5;
			this.miExit.Text = "E&xit";
			this.miExit.Click += new System.EventHandler(this.miExit_Click);
			// 
			// menuItem10
			// 
			this.menuItem10.Index = 1;
			this.menuItem10.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					   this.miUndo});
			this.menuItem10.Text = "&Edit";
			// 
			// miUndo
			// 
			this.miUndo.Index = 0;
			this.miUndo.Shortcut = System.Windows.Forms.Shortcut.CtrlZ;
			this.miUndo.Text = "&Undo";
			this.miUndo.Click += new System.EventHandler(this.miUndo_Click);
			// 
			// menuItem9
			// 
			this.menuItem9.Index = 2;
			this.menuItem9.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.miShowGrid});
			this.menuItem9.Text = "&Options";
			// 
			// miShowGrid
			// 
			this.miShowGrid.Index = 0;
			this.miShowGrid.Text = "&Show Grid";
			this.miShowGrid.Click += new System.EventHandler(this.miShowGrid_Click);
			// 
			// menuItem8
			// 
			this.menuItem8.Index = 3;
			this.menuItem8.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.menuItem11,
																					  this.menuItem12,
																					  this.miAbout});
			this.menuItem8.Text = "&Help";
			// 
			// menuItem11
			// 
			this.menuItem11.Index = 0;
			this.menuItem11.Text = "Site  Initiator Help";
			// 
			// menuItem12
			// 
			this.menuItem12.Index = 1;
			this.menuItem12.Text = "-";
			// 
			// miAbout
			// 
			this.miAbout.Index = 2;
			this.miAbout.Text = "A&bout";
			this.miAbout.Click += new System.EventHandler(this.miAbout_Click);
			// 
			// tbMain
			// 
			this.tbMain.AutoSize = false;
			this.tbMain.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.tbMain.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
																					  this.tbbArrow,
																					  this.tbbRuler,
																					  this.tbbAPA,
																					  this.tbbAPB,
																					  this.tbbAPG,
																					  this.tbbMicrowave,
																					  this.tbbDirAnt,
																					  this.tbbPhone,
																					  this.tbbText,
																					  this.tbbCompass,
																					  this.toolBarButton2,
																					  this.tbbZoomIn,
																					  this.tbbZoomOut,
																					  this.tbbWinFit,
																					  this.tbbActualSize,
																					  this.tbbCustomImage,
																					  this.toolBarButton1,
																					  this.tbbWall,
																					  this.tbbDoor,
																					  this.tbbDoubleDoor,
																					  this.tbbWindow});
			this.tbMain.ButtonSize = new System.Drawing.Size(32, 32);
			this.tbMain.DropDownArrows = true;
			this.tbMain.ImageList = this.imageList1;
			this.tbMain.Location = new System.Drawing.Point(0, 0);
			this.tbMain.Name = "tbMain";
			this.tbMain.ShowToolTips = true;
			this.tbMain.Size = new System.Drawing.Size(768, 48);
			this.tbMain.TabIndex = 2;
			this.tbMain.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.tbMain_ButtonClick);
			// 
			// tbbArrow
			// 
			this.tbbArrow.ImageIndex = 0;
			this.tbbArrow.Tag = "0";
			this.tbbArrow.ToolTipText = "Default Cursor";
			// 
			// tbbRuler
			// 
			this.tbbRuler.ImageIndex = 1;
			this.tbbRuler.Tag = "1";
			this.tbbRuler.ToolTipText = "Calibrate Distance";
			// 
			// tbbAPA
			// 
			this.tbbAPA.ImageIndex = 2;
			this.tbbAPA.Tag = "2";
			this.tbbAPA.ToolTipText = "Place an 802.11a AP";
			// 
			// tbbAPB
			// 
			this.tbbAPB.ImageIndex = 21;
			this.tbbAPB.Tag = "12";
			this.tbbAPB.ToolTipText = "Place an 802.11b AP";
			// 
			// tbbAPG
			// 
			this.tbbAPG.ImageIndex = 22;
			this.tbbAPG.Tag = "13";
			this.tbbAPG.ToolTipText = "Place an 802.11g AP";
			// 
			// tbbMicrowave
			// 
			this.tbbMicrowave.ImageIndex = 3;
			this.tbbMicrowave.Tag = "3";
			this.tbbMicrowave.ToolTipText = "Place a microwave object";
			// 
			// tbbDirAnt
			// 
			this.tbbDirAnt.ImageIndex = 4;
			this.tbbDirAnt.Tag = "4";
			this.tbbDirAnt.ToolTipText = "Place a directional antenna";
			// 
			// tbbPhone
			// 
			this.tbbPhone.ImageIndex = 5;
			this.tbbPhone.Tag = "5";
			this.tbbPhone.ToolTipText = "Place a cordless phone";
			// 
			// tbbText
			// 
			this.tbbText.ImageIndex = 6;
			this.tbbText.Tag = "6";
			this.tbbText.ToolTipText = "Place text on floorplan";
			// 
			// tbbCompass
			// 
			this.tbbCompass.ImageIndex = 7;
			this.tbbCompass.Tag = "7";
			this.tbbCompass.ToolTipText = "Place a compass";
			// 
			// toolBarButton2
			// 
			this.toolBarButton2.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// tbbZoomIn
			// 
			this.tbbZoomIn.ImageIndex = 8;
			this.tbbZoomIn.Tag = "8";
			this.tbbZoomIn.ToolTipText = "Zoom in to Rectangle";
			// 
			// tbbZoomOut
			// 
			this.tbbZoomOut.ImageIndex = 9;
			this.tbbZoomOut.Tag = "9";
			this.tbbZoomOut.ToolTipText = "Zoom Out";
			// 
			// tbbWinFit
			// 
			this.tbbWinFit.Enabled = false;
			this.tbbWinFit.ImageIndex = 23;
			this.tbbWinFit.Tag = "10";
			this.tbbWinFit.ToolTipText = "Fit To Window";
			this.tbbWinFit.Visible = false;
			// 
			// tbbActualSize
			// 
			this.tbbActualSize.Enabled = false;
			this.tbbActualSize.ImageIndex = 24;
			this.tbbActualSize.Tag = "11";
			this.tbbActualSize.ToolTipText = "Show actual size";
			this.tbbActualSize.Visible = false;
			// 
			// tbbCustomImage
			// 
			this.tbbCustomImage.ImageIndex = 26;
			// 
			// toolBarButton1
			// 
			this.toolBarButton1.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// tbbWall
			// 
			this.tbbWall.ImageIndex = 27;
			// 
			// tbbDoor
			// 
			this.tbbDoor.ImageIndex = 28;
			// 
			// tbbDoubleDoor
			// 
			this.tbbDoubleDoor.ImageIndex = 30;
			// 
			// tbbWindow
			// 
			this.tbbWindow.ImageIndex = 29;
			// 
			// imageList1
			// 
			this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
			this.imageList1.ImageSize = new System.Drawing.Size(32, 32);
			this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
			this.imageList1.TransparentColor = System.Drawing.Color.Black;
			// 
			// fdNew
			// 
			this.fdNew.Filter = "Bitmap files (*.bmp)|*.bmp|JPEG files (*.jpg)|*.jpg|GIF files (*.gif)|*.gif|TIFF" +
				" files (*.tif)|*.tif|PNG files (*.png)|*.png|Icon files (*.ico)|*.ico|All file" +
				"s (*.*)|*.*";
			// 
			// statusBar1
			// 
			this.statusBar1.Location = new System.Drawing.Point(0, 451);
			this.statusBar1.Name = "statusBar1";
			this.statusBar1.Panels.AddRange(new System.Windows.Forms.StatusBarPanel[] {
																						  this.sbpAspRatX,
																						  this.sbpAspRatY});
			this.statusBar1.ShowPanels = true;
			this.statusBar1.Size = new System.Drawing.Size(768, 22);
			this.statusBar1.TabIndex = 4;
			this.statusBar1.DrawItem += new System.Windows.Forms.StatusBarDrawItemEventHandler(this.statusBar1_DrawItem);
			// 
			// sbpAspRatX
			// 
			this.sbpAspRatX.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
			this.sbpAspRatX.Style = System.Windows.Forms.StatusBarPanelStyle.OwnerDraw;
			this.sbpAspRatX.Width = 400;
			// 
			// sbpAspRatY
			// 
			this.sbpAspRatY.Style = System.Windows.Forms.StatusBarPanelStyle.OwnerDraw;
			this.sbpAspRatY.Width = 400;
			// 
			// fdSave
			// 
			this.fdSave.DefaultExt = "hss";
			this.fdSave.Filter = "Hive Site Files (*.hss)|*.hss";
			this.fdSave.FileOk += new System.ComponentModel.CancelEventHandler(this.fdSave_FileOk);
			// 
			// tb2
			// 
			this.tb2.AutoSize = false;
			this.tb2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.tb2.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
																				   this.tbbScaleBicubic,
																				   this.tbbScaleBilinear,
																				   this.tbbScaleHigh,
																				   this.tbbScaleBicubicHQ,
																				   this.tbbScaleBilinearHQ,
																				   this.tbbScaleLow,
																				   this.tbbScaleNearestNeighbor,
																				   this.tbbScalePreserveLines,
																				   this.toolBarButton3,
																				   this.tbbScale,
																				   this.toolBarButton4,
																				   this.tbbCrop});
			this.tb2.ButtonSize = new System.Drawing.Size(24, 24);
			this.tb2.DropDownArrows = true;
			this.tb2.ImageList = this.imageList2;
			this.tb2.Location = new System.Drawing.Point(0, 48);
			this.tb2.Name = "tb2";
			this.tb2.ShowToolTips = true;
			this.tb2.Size = new System.Drawing.Size(768, 40);
			this.tb2.TabIndex = 8;
			this.tb2.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.tb2_ButtonClick);
			// 
			// tbbScaleBicubic
			// 
			this.tbbScaleBicubic.ImageIndex = 0;
			this.tbbScaleBicubic.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
			this.tbbScaleBicubic.ToolTipText = "Bicubic Scaling";
			// 
			// tbbScaleBilinear
			// 
			this.tbbScaleBilinear.ImageIndex = 1;
			this.tbbScaleBilinear.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
			this.tbbScaleBilinear.ToolTipText = "Blinear Scaling";
			// 
			// tbbScaleHigh
			// 
			this.tbbScaleHigh.ImageIndex = 2;
			this.tbbScaleHigh.Pushed = true;
			this.tbbScaleHigh.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
			this.tbbScaleHigh.ToolTipText = "High Scaling";
			// 
			// tbbScaleBicubicHQ
			// 
			this.tbbScaleBicubicHQ.ImageIndex = 4;
			this.tbbScaleBicubicHQ.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
			this.tbbScaleBicubicHQ.ToolTipText = "High Quality Bicubic Scaling";
			// 
			// tbbScaleBilinearHQ
			// 
			this.tbbScaleBilinearHQ.ImageIndex = 5;
			this.tbbScaleBilinearHQ.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
			this.tbbScaleBilinearHQ.ToolTipText = "High Quality Bilinear Scaling";
			// 
			// tbbScaleLow
			// 
			this.tbbScaleLow.ImageIndex = 3;
			this.tbbScaleLow.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
			this.tbbScaleLow.ToolTipText = "Low Scaling";
			// 
			// tbbScaleNearestNeighbor
			// 
			this.tbbScaleNearestNeighbor.ImageIndex = 7;
			this.tbbScaleNearestNeighbor.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
			this.tbbScaleNearestNeighbor.ToolTipText = "Nearest Neighbor Scaling";
			// 
			// tbbScalePreserveLines
			// 
			this.tbbScalePreserveLines.Enabled = false;
			this.tbbScalePreserveLines.ImageIndex = 6;
			this.tbbScalePreserveLines.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
			this.tbbScalePreserveLines.ToolTipText = "Preserve Lines Scaling";
			this.tbbScalePreserveLines.Visible = false;
			// 
			// toolBarButton3
			// 
			this.toolBarButton3.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// tbbScale
			// 
			this.tbbScale.ImageIndex = 9;
			this.tbbScale.Text = "Scale Image";
			// 
			// toolBarButton4
			// 
			this.toolBarButton4.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// tbbCrop
			// 
			this.tbbCrop.ImageIndex = 8;
			this.tbbCrop.Text = "Crop or Enlarge Image";
			// 
			// imageList2
			// 
			this.imageList2.ImageSize = new System.Drawing.Size(20, 20);
			this.imageList2.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList2.ImageStream")));
			this.imageList2.TransparentColor = System.Drawing.Color.Black;
			// 
			// pRulerV
			// 
			this.pRulerV.BackColor = System.Drawing.Color.Yellow;
			this.pRulerV.Dock = System.Windows.Forms.DockStyle.Left;
			this.pRulerV.Location = new System.Drawing.Point(0, 88);
			this.pRulerV.Name = "pRulerV";
			this.pRulerV.Size = new System.Drawing.Size(56, 363);
			this.pRulerV.TabIndex = 9;
			this.pRulerV.Paint += new System.Windows.Forms.PaintEventHandler(this.pRulerV_Paint);
			// 
			// pRulerH
			// 
			this.pRulerH.BackColor = System.Drawing.Color.Yellow;
			this.pRulerH.Dock = System.Windows.Forms.DockStyle.Top;
			this.pRulerH.Location = new System.Drawing.Point(56, 88);
			this.pRulerH.Name = "pRulerH";
			this.pRulerH.Size = new System.Drawing.Size(712, 44);
			this.pRulerH.TabIndex = 10;
			this.pRulerH.Paint += new System.Windows.Forms.PaintEventHandler(this.pRulerH_Paint);
			// 
			// panelFloor
			// 
			this.panelFloor.AutoScroll = true;
			this.panelFloor.AutoScrollMargin = new System.Drawing.Size(5, 5);
			this.panelFloor.Controls.Add(this.pbFloor);
			this.panelFloor.Controls.Add(this.button1);
			this.panelFloor.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelFloor.Location = new System.Drawing.Point(56, 132);
			this.panelFloor.Name = "panelFloor";
			this.panelFloor.Size = new System.Drawing.Size(712, 319);
			this.panelFloor.TabIndex = 11;
			// 
			// pbFloor
			// 
			this.pbFloor.Location = new System.Drawing.Point(0, 0);
			this.pbFloor.Name = "pbFloor";
			this.pbFloor.Size = new System.Drawing.Size(700, 300);
			this.pbFloor.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.pbFloor.TabIndex = 2;
			this.pbFloor.TabStop = false;
			this.pbFloor.Visible = false;
			this.pbFloor.Resize += new System.EventHandler(this.pbFloor_Resize);
			this.pbFloor.Paint += new System.Windows.Forms.PaintEventHandler(this.pbFloor_Paint);
			this.pbFloor.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pbFloor_MouseUp);
			this.pbFloor.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pbFloor_MouseMove);
			this.pbFloor.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pbFloor_MouseDown);
			// 
			// button1
			// 
			this.button1.BackColor = System.Drawing.Color.Black;
			this.button1.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.button1.ForeColor = System.Drawing.Color.White;
			this.button1.Location = new System.Drawing.Point(0, 0);
			this.button1.Name = "button1";
			this.button1.Size = new System.Drawing.Size(712, 319);
			this.button1.TabIndex = 1;
			this.button1.Text = "PLEASE OPEN A SITE FILE OR A NEW IMAGE FILE";
			// 
			// fdOpen
			// 
			this.fdOpen.DefaultExt = "hss";
			this.fdOpen.Filter = "Hive Site Files (*.hss)|*.hss";
			this.fdOpen.Title = "Open a Site File";
			// 
			// MainForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(768, 473);
			this.Controls.Add(this.panelFloor);
			this.Controls.Add(this.pRulerH);
			this.Controls.Add(this.pRulerV);
			this.Controls.Add(this.tb2);
			this.Controls.Add(this.statusBar1);
			this.Controls.Add(this.tbMain);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Menu = this.mainMenu1;
			this.Name = "MainForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "EVRAFEN YellowJacket Hive Site Initiator";
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			((System.ComponentModel.ISupportInitialize)(this.sbpAspRatX)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.sbpAspRatY)).EndInit();
			this.panelFloor.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main() 
		{
			// Starts the message loop with this form as the main window, on the single-threaded
			// apartment that the STAThread attribute requests.
			Application.Run(new MainForm());
		}

		private void miAbout_Click(object sender, System.EventArgs e)
		{
			About aboutForm = new About();
			aboutForm.ShowDialog();
		}

		private void miShowGrid_Click(object sender, System.EventArgs e)
		{
			// Toggling does nothing until an image is shown. Removing the grid puts the grid-free
			// live image back in the box; adding it shows a dotted copy instead.
			if(pbFloor.Image != null)
			{
				if(miShowGrid.Checked) 
				{
					pbFloor_RemoveGrid();
					miShowGrid.Checked = false;
				}
				else 
				{
					pbFloor_AddGrid();
					miShowGrid.Checked = true;
				}
				pbFloor.Invalidate();
			}
		}

		private void tbMain_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			// The index counts every button, separators and hidden ones included, so the cases
			// below skip 10 and 16; the Tag strings set in the designer play no part here.
			CursorMode = tbMain.Buttons.IndexOf(e.Button);
			// Every button press leaves zoom dragging; only case 11 turns it back on.
			DrawMouseRect = false;
			switch(CursorMode)
			{
				case 0:
					panelFloor.Cursor = Cursors.Arrow;
					break;
				case 1:
					// Cursors are loaded from resources embedded with the form's type, by the
					// names given.
					panelFloor.Cursor = new System.Windows.Forms.Cursor(this.GetType(), "ruler.cur");
					// Pressing the ruler restarts calibration at step 0, dropping any half-made
					// measurement.
					MeasureMode = true;
					MeasureState = 0;
					MessageBox.Show("You will now make two distance measurements. Click OK.\n Then make measurement 1 by clicking on 2 points\n between which you know the distance.", "Distance Calibration");
					break;
				case 2:
					panelFloor.Cursor = new System.Windows.Forms.Cursor(this.GetType(), "ap_a.cur");
					break;
				case 3:
					panelFloor.Cursor = new System.Windows.Forms.Cursor(this.GetType(), "ap_b.cur");
					break;
				case 4:
					panelFloor.Cursor = new System.Windows.Forms.Cursor(this.GetType(), "ap_g.cur");
					break;
				case 5:
					panelFloor.Cursor = new System.Windows.Forms.Cursor(this.GetType(), "Microwave.cur");
					break;
				case 6:
					panelFloor.Cursor = new System.Windows.Forms.Cursor(this.GetType(), "dir.cur");
					break;
				case 7:
					panelFloor.Cursor = new System.Windows.Forms.Cursor(this.GetType(), "phone.cur");
					break;
				case 8:
					panelFloor.Cursor = Cursors.IBeam;
					break;
				case 9:
					panelFloor.Cursor = new System.Windows.Forms.Cursor(this.GetType(), "compass.cur");
					break;
				// Zoom in works by dragging a rectangle, handled by MouseDown, MouseMove and
				// MouseUp while DrawMouseRect is set.
				case 11:
					panelFloor.Cursor = new System.Windows.Forms.Cursor(this.GetType(), "ZoomIn.cur");
					DrawMouseRect = true;
					break;
				case 12:
					panelFloor.Cursor = Cursors.Arrow;
					// Zoom out shows the image at its pixel size, one box pixel per image pixel;
					// without an image there is nothing to size.
					if(pbFloor.Image == null)
					{
						break;
					}
					pbFloor.Height = pbFloor.Image.Height;
					pbFloor.Width = pbFloor.Image.Width;
					button1.Location = pbFloor.Location;
					button1.Size = pbFloor.Size;
					pbFloor.Invalidate();
					pRulerH.Invalidate();
					pRulerV.Invalidate();
					statusBar1.Invalidate();
					break;
				case 13:
					panelFloor.Cursor = Cursors.Arrow;
					// Fits the box to the panel from its origin, stretching the image to the
					// panel's size.
					pbFloor.Left = 0;
					pbFloor.Top = 0;
					pbFloor.Height = panelFloor.Height;
					pbFloor.Width = panelFloor.Width;
					button1.Location = pbFloor.Location;
					button1.Size = pbFloor.Size;
					pbFloor.Invalidate();
					pRulerH.Invalidate();
					pRulerV.Invalidate();
					statusBar1.Invalidate();
					break;
				case 15:
					panelFloor.Cursor = new System.Windows.Forms.Cursor(this.GetType(), "custom.cur");
					// The file is read once here and kept; cancelling the dialog keeps the
					// previous custom image.
					if(fdNew.ShowDialog() == DialogResult.OK)
					{
						if(CustomImage != null) CustomImage.Dispose();
						CustomImage = Image.FromFile(fdNew.FileName);
					}
					break;
				case 17:
					panelFloor.Cursor = new System.Windows.Forms.Cursor(this.GetType(), "wall.cur");
					break;
				case 18:
					panelFloor.Cursor = new System.Windows.Forms.Cursor(this.GetType(), "door.cur");
					break;
				case 19:
					panelFloor.Cursor = new System.Windows.Forms.Cursor(this.GetType(), "ddoor.cur");
					break;
				case 20:
					panelFloor.Cursor = new System.Windows.Forms.Cursor(this.GetType(), "window.cur");
					break;
				default:
					pbFloor.Cursor = Cursors.Arrow;
					break;
			}
		}
		
		private void miNew_Click(object sender, System.EventArgs e)
		{
			if(fdNew.ShowDialog() == DialogResult.OK)
			{
				// Redrawing into a new Bitmap gives an image that does not depend on the loaded
				// file's bitmap, in the default pixel format, at its pixel size whatever its dpi.
				Bitmap tempBmp = (Bitmap)Bitmap.FromFile(fdNew.FileName);
				Bitmap newFloorImage = new Bitmap(tempBmp.Width, tempBmp.Height);
				Graphics g = Graphics.FromImage(newFloorImage);
				g.DrawImage(tempBmp, 0, 0, tempBmp.Width, tempBmp.Height);
				g.Dispose();
				tempBmp.Dispose();
				pbFloor.Image = newFloorImage;
				pbFloor.Visible = true;
				// The box starts at the panel's origin at the image's pixel size, so one box pixel
				// is one image pixel until a zoom.
				pbFloor.Left = 0;
				pbFloor.Top = 0;
				pbFloor.Height = pbFloor.Image.Height;
				pbFloor.Width = pbFloor.Image.Width;
				// The new image becomes the live slot and undo is emptied, so Undo cannot return
				// to the previous picture.
				iFloorHistory[0] = pbFloor.Image;
				ImageHistoryCount = 0;
				panelFloor.Invalidate();
				pbFloor.Invalidate();
				pRulerH.Invalidate();
				pRulerV.Invalidate();
				statusBar1.Invalidate();
				// A fresh site holder goes with the new image; Save later passes it the live
				// image.
				HiveSite = new Hss();
				panelFloor.Cursor = Cursors.Arrow;
			}
		}

		private void miOpen_Click(object sender, System.EventArgs e)
		{
			if(fdOpen.ShowDialog() == DialogResult.OK)
			{
				
				HiveSite = new Hss();
				// Open loads the site file, whose SiteImage becomes the live image; the box keeps
				// its current size, so that image is stretched to it.
				HiveSite.Open(fdOpen.FileName);
				pbFloor.Image = HiveSite.SiteImage;
				iFloorHistory[0] = pbFloor.Image;
				// Undo history starts empty for the opened site.
				ImageHistoryCount = 0;
				button1.Size = pbFloor.Size;
				button1.Location = pbFloor.Location;
				pbFloor.Visible = true;
				panelFloor.Invalidate();
				pbFloor.Invalidate();
				pRulerH.Invalidate();
				pRulerV.Invalidate();
				statusBar1.Invalidate();
				panelFloor.Cursor = Cursors.Arrow;
			}
		}

		private void miSave_Click(object sender, System.EventArgs e)
		{
			// Save and Save As both need a site from New or Open, and both ask for a file name
			// every time.
			if(HiveSite != null && fdSave.ShowDialog() == DialogResult.OK)
			{
				// The grid-free live image is handed over rather than the box's image, so the grid
				// is never saved.
				HiveSite.Initialize(iFloorHistory[0]);
				// A return of 0 is reported as success and any other value as failure.
				if(0==HiveSite.Save(fdSave.FileName)){
					MessageBox.Show("Site File Has Been Saved.");
				}
				else
				{
					MessageBox.Show("Site File Could Not Be Saved.");
				}
			}
		}

		private void miSaveAs_Click(object sender, System.EventArgs e)
		{
			if(HiveSite != null && fdSave.ShowDialog() == DialogResult.OK)
			{
				HiveSite.Initialize(iFloorHistory[0]);
				if(0==HiveSite.Save(fdSave.FileName))
				{
					MessageBox.Show("Site File Has Been Saved.");
				}
				else
				{
					MessageBox.Show("Site File Could Not Be Saved.");
				}
			}
		}
		private void miExit_Click(object sender, System.EventArgs e)
		{
			// Ends the application's message loop, which closes this form.
			Application.Exit();
		}

		private void fdSave_FileOk(object sender, System.ComponentModel.CancelEventArgs e)
		{
		}

		private void pRulerH_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			Pen p = new Pen(Color.Black);
			Font drawFont = new Font("Arial", 8, FontStyle.Bold);
			int rulerHeight = pRulerH.Height;		// The height of the Horizontal Ruler
			// Numbers sit 2 pixels above the ruler's bottom edge.
			int drawY = rulerHeight - drawFont.Height-2;	// The y point for the numbers
			int spaceH=10;
			if(HiveSite != null)
			{
				// With 12 pixels per foot and a box twice the image width, the ticks are 24 pixels
				// apart.
				spaceH = (int)(HiveSite.AspectRatioX * pbFloor.Width / pbFloor.Image.Width);
			}
			// A spacing of 0 would stop the loop below from advancing, so painting ends here;
			// truncation gives 0, for example, when the ratio is 0 or one unit shows smaller than
			// a pixel.
			if(spaceH<=0)
				return;
			int textPoint;
			// Ticks run from the ruler's left edge: full height with the unit number every 10
			// units, half height every 5, a fifth every 2 and a tenth otherwise. With spaceH 24,
			// positions 0 and 240 get full ticks labelled 0 and 10, 120 a half tick, 48 a fifth
			// and 24 a tenth.
			for(int i=0; i<pRulerH.Width; i+=spaceH)
			{
				if(i%(spaceH*10) == 0)
				{
					g.DrawLine(p, i, 0, i, rulerHeight);	// Big tick
					textPoint = i/spaceH;
					g.DrawString(textPoint.ToString(), drawFont, Brushes.Black, i+2, drawY);
				}
				else if(i%(spaceH*5) == 0 && i != 0)
				{
					g.DrawLine(p, i, 0, i, rulerHeight/2);	// Medium tick
				}
				else if(i%(spaceH*2) == 0 && i != 0)
				{
					g.DrawLine(p, i, 0, i, rulerHeight/5);	// Small tick
				}
				else
				{
					g.DrawLine(p, i, 0, i, rulerHeight/10);	// Small tick
				}
			}
			// The pen and font are made on every paint and disposed here; the Graphics belongs to
			// the event and is left alone.
			p.Dispose();
			drawFont.Dispose();
		}

		private void pRulerV_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			
			Graphics g = e.Graphics;
			Pen p = new Pen(Color.Black);
			Font drawFont = new Font("Arial", 8, FontStyle.Bold);
			int rulerWidth = pRulerV.Width;		// The width of the Vertical Ruler
			int spaceV=10;
			if(HiveSite != null)
			{
				// Same spacing rule as the horizontal ruler, using the Y ratio and the heights.
				spaceV = (int)(HiveSite.AspectRatioY * pbFloor.Height / pbFloor.Image.Height);
			}
			if(spaceV<=0)
				return;
			int textPoint;
			int i, j;
			// The vertical ruler starts level with the top of the horizontal ruler, so counting
			// from pRulerH.Height puts zero at the top of the floor panel beneath it; j is the
			// distance from that zero.
			for(i=pRulerH.Height; i<pRulerV.Height; i+=spaceV)
			{
				j = i - pRulerH.Height;
				if(j%(spaceV*10) == 0)
				{
					g.DrawLine(p, 0, i, rulerWidth, i);	// Big tic
					textPoint = j/spaceV;
					// The label goes in the right half of the ruler, just below its tick.
					RectangleF rectangleF = new RectangleF(rulerWidth/2+1, i+1, pRulerV.Width-(rulerWidth/2+1),drawFont.Height);
					g.DrawString(textPoint.ToString(), drawFont, Brushes.Black, rectangleF);
				}
				else if(j%(spaceV*5) == 0 && j != 0)
				
				{
					g.DrawLine(p, 0, i, rulerWidth/2, i);	// Medium tick
				}
				else if(j%(spaceV*2) == 0 && j != 0)
				{
					g.DrawLine(p, 0, i, rulerWidth/5, i);	// Small tick
				}
				else
				{
					g.DrawLine(p, 0, i, rulerWidth/10, i);	// Small tick
				}
			}
			p.Dispose();
			drawFont.Dispose();
		}

		private void pbFloor_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			// Draws the dashed zoom rectangle over the image while dragging; it is painted on the
			// box each time and never enters the bitmap.
			if(DrawMouseRect && MouseIsDown == true)
			{
				Pen pZoomRect = new Pen(Brushes.Blue);
				pZoomRect.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
				pZoomRect.Width = 3;
				switch(CursorMode)
				{
					case 11:
						e.Graphics.DrawRectangle(pZoomRect, MouseRect);
						break;
					default: 
						e.Graphics.DrawRectangle(pZoomRect, PlaceRect);
						break;
				}
			}
			// Calibration lines and markers are painted over the box, not into the bitmap. States
			// 3 and 6 draw nothing, so a finished line stays visible only until the next repaint.
			if(MeasureMode == true)
			{
				switch(MeasureState)
				{
					case 1: 
						Pen pDottedLine = new Pen(Brushes.Black);
						pDottedLine.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
						pDottedLine.Width = 2;
						e.Graphics.DrawLine(pDottedLine, MeasurePoint[0].X, MeasurePoint[0].Y, MeasurePoint[1].X, MeasurePoint[1].Y);
						// Image 25 of imageList1 is a 32-pixel marker drawn with its bottom centre
						// on the point.
						imageList1.Draw(e.Graphics, MeasurePoint[0].X-16, MeasurePoint[0].Y-32, 32, 32, 25);
						break;
					case 2: 
						imageList1.Draw(e.Graphics, MeasurePoint[1].X-16, MeasurePoint[1].Y-32, 32, 32, 25);
						pDottedLine = new Pen(Brushes.Black);
						pDottedLine.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
						pDottedLine.Width = 2;
						e.Graphics.DrawLine(pDottedLine, MeasurePoint[0].X, MeasurePoint[0].Y, MeasurePoint[1].X, MeasurePoint[1].Y);
						imageList1.Draw(e.Graphics, MeasurePoint[0].X-16, MeasurePoint[0].Y-32, 32, 32, 25);
						// Drawing the finished first line once moves the state to 3, where the
						// next click starts the second line; the Invalidate in MouseDown requests
						// this paint.
						MeasureState = 3;
						break;
					case 4: 
						pDottedLine = new Pen(Brushes.Black);
						pDottedLine.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
						pDottedLine.Width = 2;
						e.Graphics.DrawLine(pDottedLine, MeasurePoint[2].X, MeasurePoint[2].Y, MeasurePoint[3].X, MeasurePoint[3].Y);
						imageList1.Draw(e.Graphics, MeasurePoint[2].X-16, MeasurePoint[2].Y-32, 32, 32, 25);
						break;
					case 5: 
						imageList1.Draw(e.Graphics, MeasurePoint[3].X-16, MeasurePoint[3].Y-32, 32, 32, 25);
						pDottedLine = new Pen(Brushes.Black);
						pDottedLine.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
						pDottedLine.Width = 2;
						e.Graphics.DrawLine(pDottedLine, MeasurePoint[2].X, MeasurePoint[2].Y, MeasurePoint[3].X, MeasurePoint[3].Y);
						imageList1.Draw(e.Graphics, MeasurePoint[2].X-16, MeasurePoint[2].Y-32, 32, 32, 25);
						// Likewise, drawing the finished second line ends calibration at state 6.
						MeasureState = 6;
						break;
				}
			}
			// Between the two clicks of a wall, door or double door, a black line previews the
			// object from the first anchor to the mouse; windows get no preview.
			if(ObjectState == 1)
			{
				switch(CursorMode)
				{
					case 20: 
						break;
					default: 
						e.Graphics.DrawLine(Pens.Black, AnchorPoint[0], AnchorPoint[1]);
						break;
				}
			}
		}

		private void pbFloor_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// In zoom mode a press only starts the drag rectangle at the pointer; nothing is saved
			// or drawn.
			if(DrawMouseRect)
			{
				MouseIsDown = true;
				MouseRect.X = e.X;
				MouseRect.Y = e.Y;
				MouseRect.Width = 1;
				MouseRect.Height = 1;
				PlaceRect.X = e.X+HotSpotX(CursorMode);
				PlaceRect.Y = e.Y+HotSpotY(CursorMode);
				PlaceRect.Width = 1;
				PlaceRect.Height = 1;
				return;
			}
			// Every other press first pushes an undo copy, even in modes that draw nothing into
			// the bitmap, such as the arrow or calibration clicks; g then draws into the live
			// image in image pixels.
			ImageHistorySave();
			Graphics g = Graphics.FromImage(iFloorHistory[0]);
			switch(CursorMode)
			{
				case 1: 
					switch(MeasureState)
					{
						// The first click fixes the start of the first calibration line; MouseMove
						// then moves its end.
						case 0: 
							MeasurePoint[0].X = e.X;
							MeasurePoint[0].Y = e.Y;
							MeasureState = 1;
							break;
						case 1: 
							// The second click ends the first line at the last position MouseMove
							// recorded, then asks for its real length and unit type.
							MeasureState = 2;
							pbFloor.Invalidate();
							MeasureDlg distanceDlg1 = new MeasureDlg();
							distanceDlg1.ShowDialog();
							MeasureDistance[0] = distanceDlg1.Distance;
							MeasureType = distanceDlg1.Type;
							MessageBox.Show("Now Measure a Distance in a Different Direction", "Measure 2nd Distance");
							break;
						// State 3 is reached only after Paint has drawn the finished first line.
						case 3: 
							MeasurePoint[2].X = e.X;
							MeasurePoint[2].Y = e.Y;
							MeasureState = 4;
							break;
						case 4: 
							MeasureState = 5;
							pbFloor.Invalidate();
							MeasureDlg distanceDlg2 = new MeasureDlg();
							distanceDlg2.ShowDialog();
							MeasureDistance[1] = distanceDlg2.Distance;
							// MeasureType is overwritten here, so the second dialog's type is the
							// one kept.
							MeasureType = distanceDlg2.Type;
							// The points are in box coordinates, so the image-to-box ratios go
							// along with them: a 1000-pixel-wide image shown 500 pixels wide gives
							// 2.0 across.
							int retVal = HiveSite.CalculateAspectRatio(
								MeasurePoint[0],
								MeasurePoint[1],
								MeasureDistance[0],
								MeasurePoint[2],
								MeasurePoint[3],
								MeasureDistance[1],
								(double)(pbFloor.Image.Width) / (double)(pbFloor.Width),
								(double)(pbFloor.Image.Height) / (double)(pbFloor.Height));
							if(retVal != 0)
							{
								MessageBox.Show("Second measurement was not in a sufficiently different direction.", "Invalid Measurement");
							}
							// The rulers and status bar repaint to show the new ratios.
							pbFloor.Invalidate();
							pRulerH.Invalidate();
							pRulerV.Invalidate();
							statusBar1.Invalidate();
							break;
					}
					break;
				// Icons are centred on the click in image pixels and use the same imageList1 index
				// as the pressed button's own icon, so 21 and 22 match tbbAPB and tbbAPG.
				case 2: 
					imageList1.Draw(g, NormalizeX(e.X)-16, NormalizeY(e.Y)-16, 32, 32, 2);
					break;
				case 3: 
					imageList1.Draw(g, NormalizeX(e.X)-16, NormalizeY(e.Y)-16, 32, 32, 21);
					break;
				case 4: 
					imageList1.Draw(g, NormalizeX(e.X)-16, NormalizeY(e.Y)-16, 32, 32, 22);
					break;
				case 5: 
					imageList1.Draw(g, NormalizeX(e.X)-16, NormalizeY(e.Y)-16, 32, 32, 3);
					break;
				case 6: 
					imageList1.Draw(g, NormalizeX(e.X)-16, NormalizeY(e.Y)-16, 32, 32, 4);
					break;
				case 7: 
					imageList1.Draw(g, NormalizeX(e.X)-16, NormalizeY(e.Y)-16, 32, 32, 5);
					break;
				// Asks for the label in a modal TextDlg and draws its FinalText with its top-left
				// corner at the click.
				case 8: 
					TextDlg textDlg = new TextDlg();
					textDlg.ShowDialog();
					Font textFont = new Font("Times New Roman", 12, FontStyle.Bold);
					g.DrawString(textDlg.FinalText, textFont, Brushes.Black, NormalizeX(e.X), NormalizeY(e.Y));
					break;
				case 9: 
					imageList1.Draw(g, NormalizeX(e.X)-16, NormalizeY(e.Y)-16, 32, 32, 7);
					break;
				// The custom image is drawn at its own pixel size, centred on the click; with none
				// loaded, nothing is drawn.
				case 15: 
					if(CustomImage != null)
						g.DrawImage(CustomImage, NormalizeX(e.X)-CustomImage.Width/2, NormalizeY(e.Y)-CustomImage.Height/2, CustomImage.Width, CustomImage.Height);
					break;
				case 17: 
					// Walls, doors, double doors and windows take two clicks. Each click stores
					// its point, moved 16 pixels up and left, in the anchor for the current step,
					// the same offset MouseMove uses for the preview.
					AnchorPoint[ObjectState].X = e.X-16;
					AnchorPoint[ObjectState].Y = e.Y-16;
					if(ObjectState == 1)
					{
						// The second click draws a thin black wall between the two anchors,
						// converted to image pixels.
						g.DrawLine(Pens.Black, NormalizePoint(AnchorPoint[0]), NormalizePoint(AnchorPoint[1]));
						ObjectState = 0;
					}
					else
					{
						ObjectState = 1;
					}
					break;
				case 18: 
					AnchorPoint[ObjectState].X = e.X-16;
					AnchorPoint[ObjectState].Y = e.Y-16;
					if(ObjectState == 1)
					{
						// The first anchor marks the door's free edge and the second its hinge. A
						// hinge at 100,100 and a first click at 140,100 give a width of 40 and an
						// angle of 0: the arc runs from 140,100 round to 100,60 and the leaf line
						// from the hinge to 100,60. Other angles rotate that drawing about the
						// hinge.
						Point firstAnchor = NormalizePoint(AnchorPoint[0]);
						Point secondAnchor = NormalizePoint(AnchorPoint[1]);
						double dx = firstAnchor.X-secondAnchor.X;
						double dy = firstAnchor.Y-secondAnchor.Y;
						double lengthSquared = System.Math.Pow(dx, 2)+System.Math.Pow(dy, 2);
						double doorWidth = System.Math.Sqrt(lengthSquared);
						double angle = System.Math.Atan2(dy, dx);
						double degrees = angle*180/System.Math.PI;
						// CircleRect is the square around the hinge whose radius is the door
						// width.
						CircleRect.X = secondAnchor.X-(int)(doorWidth);
						CircleRect.Y = secondAnchor.Y-(int)(doorWidth);
						CircleRect.Width = (int)(doorWidth*2);
						CircleRect.Height = (int)(doorWidth*2);
						// The translate, rotate, translate sequence rotates the drawing about the
						// hinge point secondAnchor rather than about the image origin.
						g.TranslateTransform(-secondAnchor.X, -secondAnchor.Y, MatrixOrder.Append);
						g.RotateTransform((float)(degrees), MatrixOrder.Append);
						g.TranslateTransform(secondAnchor.X, secondAnchor.Y, MatrixOrder.Append);
						g.DrawArc(Pens.Brown, CircleRect, 0, -90);
						Point dr = new Point(secondAnchor.X, secondAnchor.Y-(int)(doorWidth));
						g.DrawLine(Pens.Brown, secondAnchor, dr);
						ObjectState = 0;
					}
					else
					{
						ObjectState = 1;
					}
					break;
				case 19: 
					AnchorPoint[ObjectState].X = e.X-16;
					AnchorPoint[ObjectState].Y = e.Y-16;
					if(ObjectState == 1)
					{
						// Each leaf is half the opening wide. With the second click at 100,100 and
						// the first at 140,100, one leaf hinges at 100,100 with its arc from
						// 120,100 to 100,80, and the other hinges at 140,100 with its arc from
						// 140,80 to 120,100, so both arcs meet in the middle.
						Point firstAnchor = NormalizePoint(AnchorPoint[0]);
						Point secondAnchor = NormalizePoint(AnchorPoint[1]);
						double dx = firstAnchor.X-secondAnchor.X;
						double dy = firstAnchor.Y-secondAnchor.Y;
						double lengthSquared = System.Math.Pow(dx, 2)+System.Math.Pow(dy, 2);
						double doorWidth = System.Math.Sqrt(lengthSquared);
						double angle = System.Math.Atan2(dy, dx);
						double degrees = angle*180/System.Math.PI;
						CircleRect.X = secondAnchor.X-(int)(doorWidth/2);
						CircleRect.Y = secondAnchor.Y-(int)(doorWidth/2);
						CircleRect.Width = (int)(doorWidth);
						CircleRect.Height = (int)(doorWidth);
						g.TranslateTransform(-secondAnchor.X, -secondAnchor.Y, MatrixOrder.Append);
						g.RotateTransform((float)(degrees), MatrixOrder.Append);
						g.TranslateTransform(secondAnchor.X, secondAnchor.Y, MatrixOrder.Append);
						g.DrawArc(Pens.Brown, CircleRect, 0, -90);
						Point dr = new Point(secondAnchor.X, secondAnchor.Y-(int)(doorWidth/2));
						g.DrawLine(Pens.Brown, secondAnchor, dr);
						// Undoes the first rotation about secondAnchor before rotating about
						// firstAnchor, so the second leaf is not rotated twice.
						g.TranslateTransform(-secondAnchor.X, -secondAnchor.Y, MatrixOrder.Append);
						g.RotateTransform((float)(-degrees), MatrixOrder.Append);
						g.TranslateTransform(secondAnchor.X, secondAnchor.Y, MatrixOrder.Append);
						g.TranslateTransform(-firstAnchor.X, -firstAnchor.Y, MatrixOrder.Append);
						g.RotateTransform((float)(degrees), MatrixOrder.Append);
						g.TranslateTransform(firstAnchor.X, firstAnchor.Y, MatrixOrder.Append);
						// The second arc keeps the half-width size set above and only moves to
						// centre on the first anchor.
						CircleRect.X = firstAnchor.X-(int)(doorWidth/2);
						CircleRect.Y = firstAnchor.Y-(int)(doorWidth/2);
						g.DrawArc(Pens.Brown, CircleRect, -90, -90);
						Point dr2 = new Point(firstAnchor.X, firstAnchor.Y-(int)(doorWidth/2));
						g.DrawLine(Pens.Brown, firstAnchor, dr2);
						ObjectState = 0;
					}
					else
					{
						ObjectState = 1;
					}
					break;
				case 20: 
					AnchorPoint[ObjectState].X = e.X-16;
					AnchorPoint[ObjectState].Y = e.Y-16;
					if(ObjectState == 1)
					{
						// A window is a thin blue line with a dot at each end whose radius is a
						// tenth of the length, kept between 2 and 5: a length of 30 gives 3, 12
						// gives 2 and 100 gives 5.
						Point firstAnchor = NormalizePoint(AnchorPoint[0]);
						Point secondAnchor = NormalizePoint(AnchorPoint[1]);
						double dx = firstAnchor.X-secondAnchor.X;
						double dy = firstAnchor.Y-secondAnchor.Y;
						double lengthSquared = System.Math.Pow(dx, 2)+System.Math.Pow(dy, 2);
						double windowLength = System.Math.Sqrt(lengthSquared);
						int radius = (int)(windowLength/10);
						radius = Math.Max(radius, 2);
						radius = Math.Min(radius, 5);
						g.DrawLine(System.Drawing.Pens.Blue, firstAnchor, secondAnchor);
						g.FillEllipse(System.Drawing.Brushes.Blue, 
							firstAnchor.X-radius, 
							firstAnchor.Y-radius, 
							2*radius, 
							2*radius);
						g.FillEllipse(System.Drawing.Brushes.Blue, 
							secondAnchor.X-radius, 
							secondAnchor.Y-radius, 
							2*radius, 
							2*radius);
						ObjectState = 0;
					}
					else
					{
						ObjectState = 1;
					}
					break;
			}
			// Reassigning the image makes the picture box show the updated bitmap, with the grid
			// when it is shown.
			pbFloor.Image = iFloorHistory[0];
			// The grid goes on a fresh copy after the box gets the live image, so the grid never
			// enters the live bitmap.
			if(miShowGrid.Checked) pbFloor_AddGrid();
			pbFloor.Invalidate();
			// Disposing the Graphics here also drops any rotation set for a door, so no transform
			// outlasts this click.
			g.Dispose();
		}

		private void pbFloor_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if(DrawMouseRect)
			{
				switch(CursorMode)
				{
					case 11: 
						MouseIsDown = false;
						// Only drags of more than 10 pixels to the right and down zoom; smaller or
						// reversed drags just end.
						if(MouseRect.Height > 10 && MouseRect.Width > 10)
						{
							// The box grows by the factor that makes the dragged rectangle fill
							// the panel, each axis on its own. With a 700 by 300 panel and box and
							// a 140 by 60 drag at 50,20, both factors are 5, the box becomes 3500
							// by 1500 and the panel scrolls to 250,100.
							wFactor = (double)(panelFloor.Width)/MouseRect.Width;
							hFactor = (double)(panelFloor.Height)/MouseRect.Height;
							int pbHeight = (int)(pbFloor.Height*hFactor);
							int pbWidth = (int)(pbFloor.Width*wFactor);
							// A zoom reaching 100,000,000 box pixels or more is refused and the
							// box keeps its size; the product is taken in long so it cannot
							// overflow.
							if((long)pbHeight*(long)pbWidth >= 100000000)
							{
								return;
							}
							pbFloor.Height = pbHeight;
							pbFloor.Width = pbWidth;
							button1.Location = pbFloor.Location;
							button1.Size = pbFloor.Size;
							Point positionPoint = new Point((int)(MouseRect.Left*wFactor), (int)(MouseRect.Top*hFactor));
							panelFloor.AutoScrollPosition = positionPoint;
							pRulerH.Invalidate();
							pRulerV.Invalidate();
							statusBar1.Invalidate();
						}
						break;
					case 17: 
						MouseIsDown = false;
						ImageHistorySave();
						Graphics g = Graphics.FromImage(iFloorHistory[0]);
						g.FillRectangle(Brushes.Black, NormalizeRect(PlaceRect));
						pbFloor.Image = iFloorHistory[0];
						g.Dispose();
						pbFloor.Invalidate();
						break;
					case 18: 
						MouseIsDown = false;
						ImageHistorySave();
						g = Graphics.FromImage(iFloorHistory[0]);
						PlaceRectN = NormalizeRect(PlaceRect);
						if(MouseRect.Width>PlaceRectN.Height)
						{
							g.DrawArc(Pens.Black, (PlaceRectN.Left-PlaceRectN.Width/2), PlaceRectN.Top-PlaceRectN.Height, PlaceRectN.Width, 2*PlaceRectN.Height, 10, 80);
							g.DrawArc(Pens.Black, (PlaceRectN.Right-PlaceRectN.Width/2), PlaceRectN.Top-PlaceRectN.Height, PlaceRectN.Width, 2*PlaceRectN.Height, 90, 80);
							g.DrawLine(Pens.Black, PlaceRectN.Left, PlaceRectN.Top, PlaceRectN.Left, PlaceRectN.Bottom);
							g.DrawLine(Pens.Black, PlaceRectN.Right, PlaceRectN.Top, PlaceRectN.Right, PlaceRectN.Bottom);
						}
						else
						{
							g.DrawArc(Pens.Black, (PlaceRectN.Left-PlaceRectN.Width), PlaceRectN.Top-PlaceRectN.Height/2, 2*PlaceRectN.Width, PlaceRectN.Height, 0, 80);
							g.DrawArc(Pens.Black, (PlaceRectN.Left-PlaceRectN.Width), PlaceRectN.Bottom-PlaceRectN.Height/2, 2*PlaceRectN.Width, PlaceRectN.Height, 280, 80);
							g.DrawLine(Pens.Black, PlaceRectN.Left, PlaceRectN.Top, PlaceRectN.Right, PlaceRectN.Top);
							g.DrawLine(Pens.Black, PlaceRectN.Left, PlaceRectN.Bottom, PlaceRectN.Right, PlaceRectN.Bottom);
						}
						pbFloor.Image = iFloorHistory[0];
						g.Dispose();
						pbFloor.Invalidate();
						break;
					case 19: 
						MouseIsDown = false;
						ImageHistorySave();
						g = Graphics.FromImage(iFloorHistory[0]);
						g.FillRectangle(Brushes.Blue, NormalizeRect(PlaceRect));
						pbFloor.Image = iFloorHistory[0];
						g.Dispose();
						pbFloor.Invalidate();
						break;
				}
			}
		}

		private void pbFloor_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// The drag rectangle keeps its start and takes its size from the pointer, so dragging
			// up or left gives negative sizes.
			if(DrawMouseRect && MouseIsDown == true)
			{
				MouseRect.Width = e.X-MouseRect.X;
				MouseRect.Height = e.Y-MouseRect.Y;
				PlaceRect.Width = e.X+HotSpotX(CursorMode)-PlaceRect.X;
				PlaceRect.Height = e.Y+HotSpotY(CursorMode)-PlaceRect.Y;
				pbFloor.Invalidate();
			}
			// Between the two clicks of a wall, door or double door, the second anchor follows the
			// pointer for the Paint preview.
			switch(CursorMode)
			{
				case 17: 
				case 18: 
				case 19: 
					if(ObjectState == 1)
					{
						AnchorPoint[1].X = e.X-16;
						AnchorPoint[1].Y = e.Y-16;
						pbFloor.Invalidate();
					}
					break;
			}
			// During either calibration drag, the far end of the line follows the pointer;
			// MouseDown takes the last position as the line's end.
			if(MeasureMode == true)
			{
				switch(MeasureState)
				{
					case 1: 
						MeasurePoint[1].X = e.X;
						MeasurePoint[1].Y = e.Y;
						pbFloor.Invalidate();
						break;
					case 4: 
						MeasurePoint[3].X = e.X;
						MeasurePoint[3].Y = e.Y;
						pbFloor.Invalidate();
						break;
				}
			}
		}

		/// <summary>
		/// Builds the grid on a copy of whatever the box shows, so callers set the box to the live
		/// image first; iFloorHistory is left untouched.
		/// </summary>
		private void pbFloor_AddGrid()
		{
			int gridWidth = 20;
			Bitmap gridBmp = new Bitmap(pbFloor.Image, pbFloor.Image.Size);
			// Only one blue pixel is set every 20 pixels each way, giving a lattice of dots at
			// 0,0, 20,0, 0,20 and so on rather than lines.
			for(int i=0; i<gridBmp.Width; i+=gridWidth)
			{
				for(int j=0; j<gridBmp.Height; j+=gridWidth)
				{
					gridBmp.SetPixel(i, j, System.Drawing.Color.Blue);
				}
			}
			pbFloor.Image = gridBmp;
		}
		/// <summary>
		/// Shows the live image, which never carries the grid.
		/// </summary>
		private void pbFloor_RemoveGrid()
		{
			pbFloor.Image = iFloorHistory[0];
		}

		private void statusBar1_DrawItem(object sender, System.Windows.Forms.StatusBarDrawItemEventArgs sbdevent)
		{
			// Panel 0 shows the X ratio and panel 1 the Y ratio from HiveSite, centred on yellow
			// with two decimals, so 12.5 shows as 12.50; with no site the panels stay undrawn.
			StringFormat drawFormat = new StringFormat();
			drawFormat.Alignment = StringAlignment.Center;
			drawFormat.LineAlignment = StringAlignment.Center;
			switch(sbdevent.Index)
			{
				case 0: 
					if(HiveSite != null)
					{
						sbdevent.Graphics.FillRectangle(Brushes.Yellow, sbdevent.Bounds);
						string dataX = String.Format("{0:F}", HiveSite.AspectRatioX);
						sbdevent.Graphics.DrawString("X = " +dataX+ " pixels/feet", statusBar1.Font, Brushes.Black, sbdevent.Bounds, drawFormat);
					}
					break;
				case 1: 
					if(HiveSite != null)
					{
						sbdevent.Graphics.FillRectangle(Brushes.Yellow, sbdevent.Bounds);
						string dataY = String.Format("{0:F}", HiveSite.AspectRatioY);
						sbdevent.Graphics.DrawString("Y = " +dataY+ " pixels/feet", statusBar1.Font, Brushes.Black, sbdevent.Bounds, drawFormat);
					}
					break;
				default: 
					break;
			}
																						  
		}

		private void miUndo_Click(object sender, System.EventArgs e)
		{
			ImageHistoryRestore();
		}

		/// <summary>
		/// Pushes the live image onto the undo slots. The count rises to at most 3, older copies
		/// move up one slot, highest first so none is overwritten before it moves, and slot 1 gets
		/// a new bitmap copied from slot 0, so later drawing into slot 0 leaves it unchanged. At
		/// the cap, the copy in slot 3 is dropped.
		/// </summary>
		private void ImageHistorySave()
		{
			ImageHistoryCount++;
			if(ImageHistoryCount > 3)
			{
				ImageHistoryCount = 3;
			}
			for(int i=ImageHistoryCount; i>0; i--)
			{
				if(i == 1)
				{
					iFloorHistory[1] = new Bitmap(iFloorHistory[0], iFloorHistory[0].Size);
				}
				else
				{
					iFloorHistory[i] = iFloorHistory[i-1];
				}
			}
		}

		/// <summary>
		/// Undo makes slot 1 the live image and moves the remaining copies down one slot. With 3
		/// copies, slot 0 takes slot 1 and slots 1 and 2 take 2 and 3, leaving 2 copies; with none
		/// held, nothing happens.
		/// </summary>
		private void ImageHistoryRestore()
		{
			if(ImageHistoryCount > 0)
			{
				ImageHistoryCount--;
				iFloorHistory[0] = iFloorHistory[1];
				pbFloor.Image = iFloorHistory[0];
				// The grid is redrawn over the restored image when it is shown.
				if(miShowGrid.Checked) pbFloor_AddGrid();
				for(int i=1; i<=ImageHistoryCount; i++)
				{
					iFloorHistory[i] = iFloorHistory[i+1];
				}
			}
		}

		/// <summary>
		/// Offset added across to the drag start and end for PlaceRect: -14 for modes 17, 18 and
		/// 19, and 0 for any other mode.
		/// </summary>
		private int HotSpotX(int mode)
		{
			int retVal = 0;
			switch(mode)
			{
				case 17: 
					retVal = -16+2;
					break;
				case 18: 
					retVal = -16+2;
					break;
				case 19: 
					retVal = -16+2;
					break;
			}
			return retVal;
		}

		/// <summary>
		/// The matching downward offset: -13 for modes 17, 18 and 19, and 0 otherwise.
		/// </summary>
		private int HotSpotY(int mode)
		{
			int retVal = 0;
			switch(mode)
			{
				case 17: 
					retVal = -16+3;
					break;
				case 18: 
					retVal = -16+3;
					break;
				case 19: 
					retVal = -16+3;
					break;
			}
			return retVal;
		}

		private void hScrollBar1_ValueChanged(object sender, System.EventArgs e)
		{
		}

		private void vScrollBar1_ValueChanged(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// Keeps the placeholder button on the box's bounds after every zoom or resize.
		/// </summary>
		private void pbFloor_Resize(object sender, System.EventArgs e)
		{
			button1.Location = pbFloor.Location;
			button1.Size = pbFloor.Size;
		}

		private void tb2_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			// The index counts tb2's separators: 0 to 7 are interpolation toggles, 9 is Scale
			// Image and 11 is Crop.
			int mode = tb2.Buttons.IndexOf(e.Button);
			if(mode <= 7)
			{
				// The toggles act as radio buttons; scaling and cropping need a live image and
				// stop without one.
				RadioAdjust(e.Button);
			}
			else if(iFloorHistory[0] == null)
			{
				return;
			}
			// Scale and crop work on a copy of the live image, without the grid, so scaling reads a
			// bitmap that is separate from the one currently displayed.
			Bitmap iCopy = (mode <= 7) ? null : new Bitmap(iFloorHistory[0], iFloorHistory[0].Size);
			// Each toggle only sets the mode for the next Scale Image; index 7 sets none.
			switch(mode)
			{
				case 0: 
					im = InterpolationMode.Bicubic; 
					break;
				case 1: 
					im = InterpolationMode.Bilinear; 
					break;
				case 2: 
					im = InterpolationMode.High; 
					break;
				case 3: 
					im = InterpolationMode.HighQualityBicubic; 
					break;
				case 4: 
					im = InterpolationMode.HighQualityBilinear; 
					break;
				case 5: 
					im = InterpolationMode.Low; 
					break;
				case 6: 
					im = InterpolationMode.NearestNeighbor; 
					break;
				case 9: 
					// Scales both axes by the percent from ScaleOptions, so 50 gives 0.5. The
					// result replaces the live image; the box keeps its size and stretches the new
					// image into it.
					ScaleOptions scaleOptions = new ScaleOptions();
					if(scaleOptions.ShowDialog() != DialogResult.OK)
					{
						break;
					}
					Bitmap iScale = ScaleBitmap(iCopy, scaleOptions.percent/100.0, scaleOptions.percent/100.0, im);
					pbFloor.Image = iScale;
					iFloorHistory[0] = iScale;
					if(miShowGrid.Checked) pbFloor_AddGrid();
					pbFloor.Invalidate();
					break;
				case 11: 
					CropOptions cropOptions = new CropOptions();
					// The dialog starts with the displayed image's size, which matches the live
					// image whether or not the grid copy is shown.
					cropOptions.SetWidth(pbFloor.Image.Width);
					cropOptions.SetHeight(pbFloor.Image.Height);
					if(cropOptions.ShowDialog() != DialogResult.OK)
					{
						break;
					}
					// Cuts or extends the canvas from the top-left corner; the pixels keep their size.
					Bitmap iCrop = new Bitmap(cropOptions.CropWidth, cropOptions.CropHeight);
					Graphics gCrop = Graphics.FromImage(iCrop);
					// Where an enlarged canvas reaches past the old image, the new bitmap's pixels
					// stay transparent.
					gCrop.DrawImage(iCopy, 0, 0);
					gCrop.Dispose();
					pbFloor.Image = iCrop;
					iFloorHistory[0] = iCrop;
					if(miShowGrid.Checked) pbFloor_AddGrid();
					pbFloor.Invalidate();
					break;
				default: 
					break;
			}
		}

		/// <summary>
		/// Converts a picture-box x to an image pixel by dividing by the stretch factor and
		/// truncating: a 700-pixel image in a 1400-pixel-wide box gives a factor of 2, so x 301
		/// maps to 150.
		/// </summary>
		private int NormalizeX(int x1)
		{
			double factorX = (double)(pbFloor.Width)/(pbFloor.Image.Width);
			return (int)(x1/factorX);
		}
		/// <summary>
		/// The same conversion for y, using the heights.
		/// </summary>
		private int NormalizeY(int y1)
		{
			double factorY = (double)(pbFloor.Height)/(pbFloor.Image.Height);
			return (int)(y1/factorY);
		}
		/// <summary>
		/// Converts the two corners separately and takes the size as their difference, so both
		/// edges truncate the same way; a rectangle with negative size keeps it.
		/// </summary>
		private Rectangle NormalizeRect(Rectangle rect)
		{
			Rectangle nRect = new Rectangle();
			nRect.X = NormalizeX(rect.Left);
			nRect.Y = NormalizeY(rect.Top);
			int x = NormalizeX(rect.Right);
			int y = NormalizeY(rect.Bottom);
			nRect.Width = x - nRect.X;
			nRect.Height = y - nRect.Y;
			return nRect;
		}
		private Point NormalizePoint(Point pt)
		{
			Point npt = new Point();
			npt.X = NormalizeX(pt.X);
			npt.Y = NormalizeY(pt.Y);
			return npt;
		}
		/// <summary>
		/// The output size is truncated from the scaled size, so 801 by 600 at 0.5 gives 400 by
		/// 300. The scale transform maps the whole source rectangle, drawn in pixel units, onto the
		/// whole output with the given interpolation.
		/// </summary>
		public static Bitmap ScaleBitmap(Bitmap inputBmp, double xScaleFactor, double yScaleFactor, InterpolationMode m)
		{
			Bitmap outputBmp = new Bitmap((int)(inputBmp.Size.Width * xScaleFactor), (int)(inputBmp.Size.Height * yScaleFactor));
			Graphics graphics = Graphics.FromImage(outputBmp);
			graphics.InterpolationMode = m;
			graphics.ScaleTransform((float)xScaleFactor, (float)yScaleFactor);
			Rectangle rectangle = new Rectangle(0, 0, inputBmp.Size.Width, inputBmp.Size.Height);
			graphics.DrawImage(inputBmp, rectangle, rectangle, GraphicsUnit.Pixel);
			graphics.Dispose();
			return outputBmp;
		}

		/// <summary>
		/// Pushes only the clicked button and releases every other button in tb2, the Scale and
		/// Crop buttons included.
		/// </summary>
		private void RadioAdjust(ToolBarButton pbutton)
		{
			foreach(ToolBarButton pb in tb2.Buttons)
			{
				if(pbutton == pb) pb.Pushed = true;
				else pb.Pushed = false;
			}
		}
	}
}
